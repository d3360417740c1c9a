/*
 * Reads a database path, a value and two unit labels from the command line, then loads the
 * database, finds the unit type of the source label and converts the value to the target label. It
 * prints either the result or the converter's error. It returns 2 for a wrong argument count, 1
 * for a converter error and 0 on success.
 */
using System;
using BelneLia.AUUnitConverter;

namespace ConvertUnits
{
    // Converts a value between two units as an external product does:
    // ConvertUnits.exe <database> <value> <from label> <to label>
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 4)
            {
                Console.WriteLine("Usage: ConvertUnits.exe <database> <value> <from label> <to label>");
                return 2;
            }

            // The value is parsed outside the try block, so a malformed number surfaces as a
            // FormatException instead of the converter's error output.
            double inValue = Double.Parse(args[1]);
            string inUnitLabel = args[2], outUnitLabel = args[3];

            try
            {
                AUUnitConverter converter = new AUUnitConverter(args[0], "38.0");
                converter.Initialize();

                // ConvertValue needs the unit type as well as both labels, and the type is taken
                // from the source label alone.
                string unitType = converter.GetUnitType(inUnitLabel);
                double outValue = converter.ConvertValue(unitType, inValue, inUnitLabel, outUnitLabel);

                Console.WriteLine("{0} {1} = {2} {3} ({4})", inValue, inUnitLabel, outValue, outUnitLabel, unitType);
            }
            catch (AUUOMException ex)
            {
                Console.WriteLine("{0} ({1})", ex.Message, ex.Severity);
                return 1;
            }

            return 0;
        }
    }
}
