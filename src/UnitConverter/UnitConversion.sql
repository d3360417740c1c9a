-- The unit conversion database read by AUUnitConverter.
-- A value in a unit = a * the value in its type's internal unit + b; the internal unit is the one with a = 1 and b = 0.
CREATE TABLE UnitGroups (ID int PRIMARY KEY, [Unit Group] nvarchar(50) NOT NULL);
CREATE TABLE UnitTypes (ID int PRIMARY KEY, [Unit Type] nvarchar(50) NOT NULL);
CREATE TABLE Factors (ID int PRIMARY KEY, [Unit Name] nvarchar(50) NOT NULL, [Unit Type] int NOT NULL REFERENCES UnitTypes (ID), a float NOT NULL, b float NOT NULL);

INSERT INTO UnitGroups VALUES (1, 'Metric');
INSERT INTO UnitGroups VALUES (2, 'English');
INSERT INTO UnitGroups VALUES (3, 'SI');

INSERT INTO UnitTypes VALUES (1, 'Temperature');
INSERT INTO UnitTypes VALUES (2, 'Mass');
INSERT INTO UnitTypes VALUES (3, 'Mass Flow Rate');
INSERT INTO UnitTypes VALUES (4, 'Energy');
INSERT INTO UnitTypes VALUES (5, 'Electric Energy');
INSERT INTO UnitTypes VALUES (6, 'Power');
INSERT INTO UnitTypes VALUES (7, 'Enthalpy Flow');
INSERT INTO UnitTypes VALUES (8, 'Unitless');

INSERT INTO Factors VALUES (1, '°C', 1, 1, 0);
INSERT INTO Factors VALUES (2, 'K', 1, 1, 273.15);
INSERT INTO Factors VALUES (3, '°F', 1, 1.8, 32);
INSERT INTO Factors VALUES (4, '°R', 1, 1.8, 491.67);
INSERT INTO Factors VALUES (5, 'tonne', 2, 1, 0);
INSERT INTO Factors VALUES (6, 'kg', 2, 1000, 0);
INSERT INTO Factors VALUES (7, 'lb', 2, 2204.62262, 0);
INSERT INTO Factors VALUES (8, 'Mlb', 2, 2.20462262, 0);
INSERT INTO Factors VALUES (9, 'tonnes/hr', 3, 1, 0);
INSERT INTO Factors VALUES (10, 'kg/hr', 3, 1000, 0);
INSERT INTO Factors VALUES (11, 'kg/s', 3, 0.2777777777777778, 0);
INSERT INTO Factors VALUES (12, 'lb/hr', 3, 2204.62262, 0);
INSERT INTO Factors VALUES (13, 'GJ', 4, 1, 0);
INSERT INTO Factors VALUES (14, 'MJ', 4, 1000, 0);
INSERT INTO Factors VALUES (15, 'kJ', 4, 1e6, 0);
INSERT INTO Factors VALUES (16, 'J', 4, 1e9, 0);
INSERT INTO Factors VALUES (17, 'Btu', 4, 947817.12, 0);
INSERT INTO Factors VALUES (18, 'MMBtu', 4, 0.94781712, 0);
INSERT INTO Factors VALUES (19, 'kcal', 4, 238845.897, 0);
INSERT INTO Factors VALUES (20, 'Cal', 4, 238845897, 0);
INSERT INTO Factors VALUES (21, 'MWh', 5, 1, 0);
INSERT INTO Factors VALUES (22, 'KWh', 5, 1000, 0);
INSERT INTO Factors VALUES (23, 'MW(e)', 6, 1, 0);
INSERT INTO Factors VALUES (24, 'kW(e)', 6, 1000, 0);
INSERT INTO Factors VALUES (25, 'GJ/hr', 7, 1, 0);
INSERT INTO Factors VALUES (26, 'MJ/hr', 7, 1000, 0);
INSERT INTO Factors VALUES (27, 'MMBtu/hr', 7, 0.94781712, 0);
INSERT INTO Factors VALUES (28, 'kW', 7, 277.7777777777778, 0);
INSERT INTO Factors VALUES (29, 'none', 8, 1, 0);
INSERT INTO Factors VALUES (30, '%', 8, 100, 0);
