/*
 * Tests the unit converter against a database file in the test binaries' directory. It loads that
 * file from an explicit path and from a directory stored in the registry, and checks that a file
 * without the expected tables fails. The remaining tests load through Loaded and check the listed
 * groups, types and labels, label lookup, conversion factors, and conversions to, from and between
 * units. The static constructor points Mono's file-based registry at a fresh temporary directory
 * before any test uses Registry.
 */
using System;
using System.Collections;
using System.IO;
using Microsoft.Win32;
using Xunit;
using BelneLia.AUUnitConverter;

namespace UnitConverter.Tests
{
    public class UnitConverterTests
    {
        /// <summary>
        /// ExternalProductsLoadTheDatabaseFromItsPath and every test that goes through Loaded read
        /// this file.
        /// </summary>
        static readonly string database = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UnitConversion.mdf");

        // Mono keeps the registry in files: a store of the tests' own, before the first Registry call
        static UnitConverterTests()
        {
            // A random directory name gives each run an empty registry store, so the key written
            // by the registry test cannot come from an earlier run.
            string store = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(store);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", store);
        }

        [Fact]
        public void ExternalProductsLoadTheDatabaseFromItsPath()
        {
            AUUnitConverter converter = new AUUnitConverter(database, "38.0");

            Assert.True(converter.Initialize());
            // This is the same eight-type list that ListsGroupsTypesAndLabels checks element by
            // element.
            Assert.Equal(8, converter.GetUnitTypes().Count);
        }

        [Fact]
        public void ProIILoadsTheDatabaseFoundInTheRegistry()
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\BelneLia\\Bravilio Utilities\\38.0\\Dir"))
            {
                // TrimEnd removes any trailing slashes before one is appended, so the stored
                // directory ends with exactly one.
                key.SetValue("Bin", AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + "/");
            }

            // No path is passed here, so the converter must reach the database through the
            // directory written above.
            Assert.True(new AUUnitConverter().Initialize());
        }

        [Fact]
        public void ADatabaseWithoutTheTablesIsCritical()
        {
            // GetTempFileName creates a zero-length file, so the path exists but holds no tables.
            string empty = Path.GetTempFileName();

            AUUOMException ex = Assert.Throws<AUUOMException>(() => new AUUnitConverter(empty, "38.0").Initialize());
            Assert.Equal(AUUOMException.ATEseverity.Critical, ex.Severity);
        }

        /// <summary>
        /// The result of Initialize is ignored here, because
        /// ExternalProductsLoadTheDatabaseFromItsPath asserts it separately.
        /// </summary>
        static AUUnitConverter Loaded()
        {
            AUUnitConverter converter = new AUUnitConverter(database, "38.0");
            converter.Initialize();
            return converter;
        }

        [Fact]
        public void ListsGroupsTypesAndLabels()
        {
            AUUnitConverter converter = Loaded();

            // The arrays are compared element by element, so these assertions also fix the order
            // the converter returns.
            Assert.Equal(new object[] { "Metric", "English", "SI" }, converter.GetUnitGroups().ToArray());
            Assert.Equal(new object[] { "Temperature", "Mass", "Mass Flow Rate", "Energy", "Electric Energy", "Power", "Enthalpy Flow", "Unitless" },
                converter.GetUnitTypes().ToArray());
            Assert.Equal(new object[] { "tonne", "kg", "lb", "Mlb" }, converter.GetUnitLabels("Mass").ToArray());
            // An empty or unknown type yields null rather than an empty list.
            Assert.Null(converter.GetUnitLabels(""));
            Assert.Null(converter.GetUnitLabels("Length"));
        }

        [Fact]
        public void FindsTheTypeOfALabel()
        {
            AUUnitConverter converter = Loaded();

            Assert.Equal("Mass Flow Rate", converter.GetUnitType("lb/hr"));
            AUUOMException ex = Assert.Throws<AUUOMException>(() => converter.GetUnitType("furlong"));
            // An unknown label is Severe, unlike the Critical failure for a database without
            // tables.
            Assert.Equal(AUUOMException.ATEseverity.Severe, ex.Severity);
        }

        [Fact]
        public void FindsConversionFactorsAndInternalUnits()
        {
            AUUnitConverter converter = Loaded();
            double a, b;

            Assert.True(converter.GetConversionFactors("Temperature", "°F", out a, out b));
            Assert.Equal(1.8, a, 9);
            Assert.Equal(32, b, 9);
            // A label of another type returns false and sets both out values to zero.
            Assert.False(converter.GetConversionFactors("Temperature", "kg", out a, out b));
            Assert.Equal(0, a);
            Assert.Equal(0, b);

            Assert.Equal("tonne", converter.GetInternalUnit("Mass"));
            // An unknown type yields an empty string here, unlike the null from GetUnitLabels.
            Assert.Equal("", converter.GetInternalUnit("Length"));
        }

        [Fact]
        public void ConvertsToInternalUnits()
        {
            AUUnitConverter converter = Loaded();

            // Only the label is given, so the type comes from it: 2500 kg gives 2.5 tonnes, and
            // 212 °F gives (212 − 32) / 1.8 = 100.
            Assert.Equal(2.5, converter.ConvertValueToInternalUnits(2500, "kg"), 9);
            Assert.Equal(100, converter.ConvertValueToInternalUnits(212, "°F"), 9);
            Assert.Equal(3, converter.ConvertValueToInternalUnits(3000, "KWh"), 9);

            ArrayList values = converter.ConvertValuesToInternalUnits("Mass", new ArrayList { 1000.0, 500.0 }, "kg");
            Assert.Equal(1, (double)values[0], 9);
            Assert.Equal(0.5, (double)values[1], 9);
            // Converting from the internal unit itself returns the value unchanged.
            Assert.Equal(new object[] { 2.0 }, converter.ConvertValuesToInternalUnits("Mass", new ArrayList { 2.0 }, "tonne").ToArray());
        }

        [Fact]
        public void ConvertsFromInternalUnits()
        {
            AUUnitConverter converter = Loaded();

            Assert.Equal(373.15, converter.ConvertValueFromInternalUnits(100, "K"), 9);
            Assert.Equal(2000, converter.ConvertValueFromInternalUnits(2, "MJ"), 9);

            ArrayList values = converter.ConvertValuesFromInternalUnits("Temperature", new ArrayList { 0.0, 100.0 }, "°F");
            Assert.Equal(32, (double)values[0], 9);
            Assert.Equal(212, (double)values[1], 9);
            Assert.Equal(new object[] { 100.0 }, converter.ConvertValuesFromInternalUnits("Temperature", new ArrayList { 100.0 }, "°C").ToArray());
        }

        [Fact]
        public void ConvertsBetweenUnits()
        {
            AUUnitConverter converter = Loaded();

            // With the °F factors 1.8 and 32, 100 °C gives 100 × 1.8 + 32 = 212 °F.
            Assert.Equal(212, converter.ConvertValue("Temperature", 100, "°C", "°F"), 9);

            ArrayList values = converter.ConvertValues("Energy", new ArrayList { 1.0, 2.5 }, "MJ", "kJ");
            Assert.Equal(1000, (double)values[0], 9);
            Assert.Equal(2500, (double)values[1], 9);
            // Going from MJ to GJ divides by 1000, so 2500 gives 2.5.
            Assert.Equal(new object[] { 2.5 }, converter.ConvertValues("Energy", new ArrayList { 2500.0 }, "MJ", "GJ").ToArray());
        }
    }
}
