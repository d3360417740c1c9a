using System;
using System.Collections;
using Microsoft.Win32;
using System.Reflection;
using System.Windows.Forms;
using System.Data;
using System.Resources;

using System.Data.SqlClient;

namespace BelneLia.AUUnitConverter
{
    /// <summary>
    /// Converts values between unit labels using factor rows of the form y = a * x + b, loaded from
    /// the UnitConversion database. Initialize must return true before any other public method is
    /// called, because they all read m_dsUOM.
    /// </summary>
    public class AUUnitConverter
    {
        #region Constants
        /// <summary>
        /// The following are constants internaly defined used to represent 
        /// unit type in Bravilio Unit Converter.
        /// </summary>
        const string sUOM_MJ = "MJ";
        const string sUOM_Btu = "Btu";
        const string sUOM_kcal = "kcal";
        const string sUOM_Cal = "Cal";
        const string sUOM_kJ = "kJ";
        const string sUOM_J = "J";
        const string sUOM_GJ = "GJ";
        const string sUOM_MMBtu = "MMBtu";

        const string sUOM_kg = "kg";
        const string sUOM_tonne = "tonne";
        const string sUOM_lb = "lb";
        const string sUOM_Mlb = "Mlb";

        const string sUOM_MWh = "MWh";
        const string sUOM_KWh = "KWh";

        const string sUOMType_Mass = "Mass";
        const string sUOMType_Energy = "Energy";
        const string sUOMType_Elec = "Electric Energy";
        #endregion

        string m_UOMdbLocation;
        SqlConnection m_oUOMConnection = null;

        //db adapters
        SqlDataAdapter oDBAUnitGroups = null;
        SqlDataAdapter oDBAUnitTypes = null;
        SqlDataAdapter oDBAUnitFactors = null;

        //Data Sets
        DataSet m_dsUOM = null;

        // Constructor for PRO/II
        public AUUnitConverter()
        {
            // initialize values
            m_UOMdbLocation = "";
            m_dsUOM = null;
        }

        // Constructor for External Products
        public AUUnitConverter(string dataBasePath, string sProductVersion)
        {
            m_UOMdbLocation = dataBasePath;
            m_dsUOM = null;
        }

        #region Private methods

        // read the Bravilio Unit Conversion database into a dataset
        bool ReadUOMDatabase()
        {
            Version ver = Assembly.GetExecutingAssembly().GetName().Version;

            // open registry
            string sProductVersion = String.Join(".", ver.Major.ToString(), ver.Minor.ToString());
            // The key path uses the executing assembly's Major.Minor version, not the
            // sProductVersion argument. For example, version 38.0.x reads "...\38.0\Dir".
            RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\BelneLia\\Bravilio Utilities\\" + sProductVersion + "\\Dir");

            if (m_UOMdbLocation.Length == 0)
            {
                // The registry is consulted only when the constructor was given no path. The "Bin"
                // value is concatenated directly, so it must end with a path separator.
                m_UOMdbLocation = key.GetValue("Bin").ToString() + "UnitConversion.mdf";
            }

            // check for empty db location or path
            if (m_UOMdbLocation.Length == 0)
            {
                return false;
            }

            // The LocalDB instance name uses only the major version; major 38 gives
            // (localdb)\AUPInstance38.
            string server = "(localdb)\\AUPInstance" + ver.Major.ToString();
            SqlConnectionStringBuilder connectionBuilder = new SqlConnectionStringBuilder();
            connectionBuilder.DataSource = server;
            connectionBuilder.AttachDBFilename = m_UOMdbLocation;
            connectionBuilder.IntegratedSecurity = true;
            connectionBuilder.InitialCatalog = "UnitConversion";
            // ConnectTimeout is in seconds, so Open below may block for up to five minutes.
            connectionBuilder.ConnectTimeout = 300;
            m_oUOMConnection = new SqlConnection(connectionBuilder.ConnectionString);

            if (m_oUOMConnection == null)
            {
                throw new AUUOMException("Cannot open database UnitConvert", AUUOMException.ATEseverity.Critical);
            }

            // open the database
            m_oUOMConnection.Open();

            // ready the data adapters
            oDBAUnitGroups = new SqlDataAdapter("SELECT * FROM UnitGroups", m_oUOMConnection);
            oDBAUnitTypes = new SqlDataAdapter("SELECT * FROM UnitTypes", m_oUOMConnection);
            oDBAUnitFactors = new SqlDataAdapter("SELECT * FROM Factors", m_oUOMConnection);

            // read the tables
            m_dsUOM = new DataSet("UnitConversion");

            try
            {
                oDBAUnitGroups.Fill(m_dsUOM, "UnitGroups");

                oDBAUnitTypes.Fill(m_dsUOM, "UnitTypes");

                oDBAUnitFactors.Fill(m_dsUOM, "Factors");
            }
            catch (Exception ex)
            {
                throw new AUUOMException("UpdateForecastValuePset Error: " + ex.Message, AUUOMException.ATEseverity.Critical);
            }

            // Tables are renamed by position, so the Fill order above must stay UnitGroups,
            // UnitTypes, Factors. Every lookup below uses these names.
            m_dsUOM.Tables[0].TableName = "UnitGroups";
            m_dsUOM.Tables[1].TableName = "UnitTypes";
            m_dsUOM.Tables[2].TableName = "Factors";

            // close the database
            m_oUOMConnection.Close();

            return true;
        }

        /// <summary>
        /// Looks up a unit type's ID as a string, ignoring case, and returns "" when nothing
        /// matches. The loop does not break, so if several rows match, the last one wins.
        /// </summary>
        string GetUnitNumber(string unitType)
        {
            string unitNum = "";
            string rowUnitType = "";

            string upcaseUnitType = unitType.ToUpper();

            foreach (DataRow UnitRow in m_dsUOM.Tables["UnitTypes"].Rows)
            {
                rowUnitType = UnitRow["Unit Type"].ToString().ToUpper();

                if (rowUnitType.Equals(upcaseUnitType))
                {
                    unitNum = UnitRow["ID"].ToString();
                }
            }
            return unitNum;
        }

        #endregion Private methods

        #region Public methods

        public bool Initialize()
        {
            return ReadUOMDatabase();
        }
        public ArrayList GetUnitGroups()
        {
            ArrayList unitGroups = new ArrayList();

            foreach (DataRow UGroupRow in m_dsUOM.Tables["UnitGroups"].Rows)
            {
                unitGroups.Add(UGroupRow["Unit Group"]);
            }

            return unitGroups;
        }

        public ArrayList GetUnitTypes()
        {
            ArrayList unitTypes = new ArrayList();

            foreach (DataRow UTypeRow in m_dsUOM.Tables["UnitTypes"].Rows)
            {
                unitTypes.Add(UTypeRow["Unit Type"]);
            }

            return unitTypes;
        }

        public string GetUnitType(string UnitLabel)
        {
            // Single quotes are doubled so that a label containing ' can be placed inside the
            // DataTable.Select filter literal.
            string unitNameFilter = "[Unit Name]='" + UnitLabel.Replace("'", "''") + "'";

            DataRow[] IdRow = m_dsUOM.Tables["Factors"].Select(unitNameFilter);

            // A label must appear exactly once in Factors across all unit types. No match or
            // several matches both raise Severe.
            if (IdRow.Length > 1)
            {
                throw new AUUOMException("More than one type returned for label", AUUOMException.ATEseverity.Severe);
            }
            else if (IdRow.Length == 0)
            {
                throw new AUUOMException("No type returned for label", AUUOMException.ATEseverity.Severe);
            }

            // The "Unit Type" column in Factors holds the ID of a UnitTypes row, not its name.
            DataRow[] TypeRow = m_dsUOM.Tables["UnitTypes"].Select("ID='" + IdRow[0]["Unit Type"] + "'");

            return (string)TypeRow[0]["Unit Type"];
        }

        /// <summary>
        /// Returns null, not an empty list, for an empty or unknown type. A known type with no
        /// factor rows gives an empty list.
        /// </summary>
        public ArrayList GetUnitLabels(string unitType)
        {
            if (unitType.Length == 0) return null;

            string unitNum = GetUnitNumber(unitType);

            if (unitNum.Length == 0) return null;

            ArrayList unitLabels = new ArrayList();
            string unitTypeNum = "";

            foreach (DataRow UFactorRow in m_dsUOM.Tables["Factors"].Rows)
            {
                unitTypeNum = UFactorRow["Unit Type"].ToString();

                if (unitTypeNum.Equals(unitNum))
                {
                    unitLabels.Add(UFactorRow["Unit Name"]);
                }
            }

            return unitLabels;
        }

        /// <summary>
        /// Obtains the factors for converting values to and from the internal. 
        /// The following equation should be use to convert a value of a specific
        /// unit type to from one unit to OTHER units in the same unit type.
        /// 
        /// y = a * x + b
        /// 
        /// Where x is the original value in the internal unit and 
        /// y is its value in any of the other allowable units (i.e. C, K, F, R ...).
        /// 
        /// </summary>
        /// <param name="unitType">Unit type of the unit label.</param>
        /// <param name="unitLabel">Unit label to be checked. If the unit label is not found
        /// ,the factors will be (0.0, 0.0).</param>
        /// <returns>True if the factors used to convert to and from the
        /// internal unit vales of the same unit type were found.</returns>
        public bool GetConversionFactors
            (string unitType, string unitLabel, out double a, out double b)
        {
            bool ok = false;

            a = 0.0;
            b = 0.0;

            // The type name and the label are both matched ignoring case. The first matching
            // factor row wins. On any failure, a and b are left at 0.0.
            string unitNum = GetUnitNumber(unitType);

            if (unitNum.Length == 0) return false;

            string unitTypeNum = "", unitname = "", upcaseUnitLabel = unitLabel.ToUpper();

            foreach (DataRow UFactorRow in m_dsUOM.Tables["Factors"].Rows)
            {
                unitTypeNum = UFactorRow["Unit Type"].ToString();

                if (unitTypeNum.Equals(unitNum))
                {
                    unitname = UFactorRow["Unit Name"].ToString().ToUpper();

                    if (unitname.Equals(upcaseUnitLabel))
                    {
                        // The a and b columns must come back as double. A boxed value of any other
                        // type throws InvalidCastException.
                        a = (double)UFactorRow["a"];
                        b = (double)UFactorRow["b"];
                        ok = true;
                        break;
                    }
                }
            }

            return ok;
        }

        /// <summary>
        /// Called to retrieve the Internal Unit for a given unit type.
        /// </summary>
        /// <param name="unitType">String describing the unit type.</param>
        public string GetInternalUnit(string unitType)
        {
            string internalUnit = "";
            string unitNum = GetUnitNumber(unitType);

            if (unitNum.Length == 0) return "";

            string unitTypeNum = "";
            double a, b;

            foreach (DataRow UFactorRow in m_dsUOM.Tables["Factors"].Rows)
            {
                unitTypeNum = UFactorRow["Unit Type"].ToString();

                if (unitTypeNum.Equals(unitNum))
                {
                    // to get the Base Unit, one can solve a value of x so that y = x for any
                    // relation y = ax + b, provided that a is not 0
                    a = (double)UFactorRow["a"];
                    b = (double)UFactorRow["b"];

                    // The internal unit is the first row of the type with identity factors a = 1
                    // and b = 0. If no such row exists, the method returns "".
                    if ((a == 1) && (b == 0))
                    {
                        internalUnit = UFactorRow["Unit Name"].ToString();
                        break;
                    }
                }
            }

            return internalUnit;
        }

        /// <summary>
        /// The result is expressed in the type's reference label chosen below (for example, tonne
        /// for Mass). Types with no reference label stay in the internal unit.
        /// </summary>
        public double ConvertValueToInternalUnits(double inValue, string inUnitLabel)
        {
            double outValue;
            outValue = inValue;
            string unitType;
            double aint = 1.0, bint = 0.0;
            bool ok = true;

            // This match is case-sensitive. Labels listed here skip the database lookup. Any other
            // label goes through GetUnitType, which throws unless the label occurs exactly once in
            // Factors.
            switch (inUnitLabel)
            {
                case sUOM_MWh:
                case sUOM_KWh:
                    unitType = sUOMType_Elec;
                    break;
                case sUOM_kg:
                case sUOM_tonne:
                case sUOM_lb:
                case sUOM_Mlb:
                    unitType = sUOMType_Mass;
                    break;
                case sUOM_MJ:
                case sUOM_Btu:
                case sUOM_kcal:
                case sUOM_Cal:
                case sUOM_kJ:
                case sUOM_J:
                case sUOM_GJ:
                case sUOM_MMBtu:
                    unitType = sUOMType_Energy;
                    break;
                case "none":
                    unitType = "Unitless";    
                    break;
                default:
                    unitType = GetUnitType(inUnitLabel);
                    break;
            }

            ////////////////////////////////////////////////
            // normalize the value to "real units"
            if (unitType == "Mass Flow Rate")
            {
                ok = GetConversionFactors(unitType, "tonnes/hr", out aint, out bint);
            }
            else if (unitType == "Power")
            {
                // Power: electrical energy : internal = MW
                ok = GetConversionFactors(unitType, "MW(e)", out aint, out bint);
            }
            else if (unitType == "Enthalpy Flow")
            {
                ok = GetConversionFactors(unitType, "GJ/hr", out aint, out bint);
            }
            else if (unitType == sUOMType_Mass)
            {
                ok = GetConversionFactors(unitType, sUOM_tonne, out aint, out bint);
            }
            else if (unitType == "Temperature")
            {
                ok = GetConversionFactors(unitType, "°C", out aint, out bint);
            }
            else
            {
                aint = 1.0; bint = 0.0;
            }

            double a, b;
            ok = GetConversionFactors(unitType, inUnitLabel, out a, out b);

            // guard against divide by 0 
            if (ok && (a != 0) && (inUnitLabel != GetInternalUnit(unitType)))
            {
                // Inverts the input factors, then applies the reference factors. For example, with
                // a = 1.8, b = 32, aint = 1 and bint = 0, an input of 212 gives (212 - 32) / 1.8 =
                // 100.
                outValue = ((inValue - b) / a) * aint + bint;
            }

            return outValue;
        }

        /// <summary>
        /// Called to convert an array of values in a user selected label to the corresponding
        /// value based on the "internal unit" of the same unit type.
        /// </summary>
        /// <param name="unitType">String containing the Unit type of the values.</param>
        /// <param name="inValue">An array of values to be converted.</param>
        /// <param name="inUnitLabel">UnitLabel of the values to be converted.</param>
        public ArrayList ConvertValuesToInternalUnits
            (string unitType, ArrayList inValue, string inUnitLabel)
        {
            ArrayList outValue = new ArrayList();

            double a, b;
            bool ok = GetConversionFactors(unitType, inUnitLabel, out a, out b);

            // guard against divide by 0 
            if (ok && (a != 0))
            {
                double inVal, outVal;

                for (int i = 0; i < inValue.Count; i++)
                {
                    inVal = Convert.ToDouble(inValue[i]);

                    // Solves y = a * x + b for x; with a = 2 and b = 1, an input of 9 gives 4.
                    outVal = (inVal - b) / a;

                    outValue.Add(outVal);
                }

                return outValue;
            }

            return null;
        }

        /// <summary>
        /// Called to convert a value in the "internal unit" of a given unit type
        /// to the correspoding value in a user selected unit
        /// </summary>
        /// <param name="inValue">A values to be converted.</param>
        /// <param name="outUnitLabel">UnitLabel to which the values are to be converted.</param>
        public double ConvertValueFromInternalUnits(double inValue, string outUnitLabel)
        {
            // The mirror of ConvertValueToInternalUnits: inValue is taken to be in the type's
            // reference label. It is first mapped back with aint and bint, then forward with the
            // output label's factors.
            double outValue;
            outValue = inValue;
            string unitType;
            double aint = 1.0, bint = 0.0;
            bool ok = true;

            switch (outUnitLabel)
            {
                case sUOM_MWh:
                case sUOM_KWh:
                    unitType = sUOMType_Elec;
                    break;
                case sUOM_kg:
                case sUOM_tonne:
                case sUOM_lb:
                case sUOM_Mlb:
                    unitType = sUOMType_Mass;
                    break;
                case sUOM_MJ:
                case sUOM_Btu:
                case sUOM_kcal:
                case sUOM_Cal:
                case sUOM_kJ:
                case sUOM_J:
                case sUOM_GJ:
                case sUOM_MMBtu:
                    unitType = sUOMType_Energy;
                    break;
                case "none":
                    unitType = "Unitless";
                    break;
                default:
                    unitType = GetUnitType(outUnitLabel);
                    break;
            }

            ////////////////////////////////////////////////
            // normalize the value to "real units"
            if (unitType == "Mass Flow Rate")
            {
                ok = GetConversionFactors(unitType, "tonnes/hr", out aint, out bint);
            }
            else if (unitType == "Power")
            {
                // Power: electrical energy : internal = MW
                ok = GetConversionFactors(unitType, "MW(e)", out aint, out bint);
            }
            else if (unitType == "Enthalpy Flow")
            {
                ok = GetConversionFactors(unitType, "GJ/hr", out aint, out bint);
            }
            else if (unitType ==sUOMType_Mass)
            {
                ok = GetConversionFactors(unitType, sUOM_tonne, out aint, out bint);
            }
            else if (unitType == "Temperature")
            {
                ok = GetConversionFactors(unitType, "°C", out aint, out bint);
            }
            else
            {
                aint = 1.0; bint = 0.0;
            }

            ////////////////////////////////////////////////
            // convert from real units to outunits
            double a, b;
            ok = GetConversionFactors(unitType, outUnitLabel, out a, out b);

            // guard against converting into the internal unit
            if (ok && (outUnitLabel != GetInternalUnit(unitType)))
            {
                // For example, with aint = 1, bint = 0, a = 1.8 and b = 32, an input of 100 gives
                // 100 * 1.8 + 32 = 212.
                outValue = ((inValue - bint) / aint) * a + b;
            }

            return outValue;
        }

        /// <summary>
        /// Called to convert an array of values in an "internal unit" to the corresponding
        /// value in a label based on the "user selected units" of the same unit type.
        /// </summary>
        /// <param name="unitType">String containing the Unit type of the values.</param>
        /// <param name="inValue">An array of values to be converted.</param>
        /// <param name="outUnitLabel">UnitLabel to which the values are to be converted.</param>
        public ArrayList ConvertValuesFromInternalUnits
            (string unitType, ArrayList inValue, string outUnitLabel)
        {
            // Unlike the single-value version, this applies a and b directly to internal-unit
            // values, with no reference-label step. It returns null when the label is not in the
            // type.
            ArrayList outValue = new ArrayList();

            double a, b;
            bool ok = GetConversionFactors(unitType, outUnitLabel, out a, out b);

            // guard against a label not found in the unit type
            if (ok)
            {
                double inVal, outVal;

                for (int i = 0; i < inValue.Count; i++)
                {
                    inVal = Convert.ToDouble(inValue[i]);

                    outVal = b + (inVal * a);

                    outValue.Add(outVal);
                }

                return outValue;
            }

            return null;
        }

        /// <summary>
        /// Called to convert a value from one label to another. The conversion converts from 
        /// the input label to the "internal unit" then to the "user selected unit.
        /// </summary>
        ///<param name="unitType">Unit type of the value to be converted.</param>
        ///<param name="inValue">Value to be converted.</param>
        ///<param name="inUnitLabel">Label of the inValue.</param>
        ///<param name="outUnitLabel">Label of the outValue.</param>
        public double ConvertValue(string unitType, double inValue, string inUnitLabel, string outUnitLabel)
        {
            // Both labels must belong to unitType. If either label is missing, or the input
            // label's a is 0, the input is returned unchanged.
            double outValue = inValue;

            double aInt, bInt, aExt, bExt;

            bool ok = GetConversionFactors(unitType, inUnitLabel, out aInt, out bInt);
            bool ok2 = GetConversionFactors(unitType, outUnitLabel, out aExt, out bExt);

            // guard against divide by 0 
            if ((ok && ok2) && (aInt != 0))
            {
                // Combines x = (in - bInt) / aInt with y = aExt * x + bExt. For example, with aInt
                // = 1, bInt = 0, aExt = 1.8 and bExt = 32, an input of 100 gives 212.
                outValue = ((inValue - bInt) * aExt / aInt) + bExt;
            }

            return outValue;
        }

        /// <summary>
        /// Array form of ConvertValue. Instead of passing the inputs through, it returns null when
        /// a factor is missing or aInt is 0.
        /// </summary>
        public ArrayList ConvertValues
            (string unitType, ArrayList inValue, string inUnitLabel, string outUnitLabel)
        {
            ArrayList outValue = new ArrayList();

            double aInt, bInt, aExt, bExt;

            bool ok = GetConversionFactors(unitType, inUnitLabel, out aInt, out bInt);

            bool ok2 = GetConversionFactors(unitType, outUnitLabel, out aExt, out bExt);

            // guard against divide by 0 
            if (ok && ok2 && (aInt != 0))
            {
                double inVal, outVal;

                for (int i = 0; i < inValue.Count; i++)
                {
                    inVal = Convert.ToDouble(inValue[i]);

                    outVal = ((inVal - bInt) * aExt / aInt) + bExt;

                    outValue.Add(outVal);
                }

                return outValue;
            }

            return null;
        }

        #endregion Public Methods
    }
}
