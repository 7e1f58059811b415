// Stand-in for the host program's runtime configuration API (Microsoft.DVP.DCVT), which can't be had here.
// It reads the test settings from TestConfig.xml in the source data directory and the flags from the command line.

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

namespace Microsoft.DVP.DCVT
{
    /// <summary>
    /// The runtime configuration that the host loads before it runs the test items.
    /// </summary>
    public static class RuntimeConfig
    {
        private static string sourceDataDirectory;
        private static Dictionary<string, string> testSettings = new Dictionary<string, string>();
        private static List<string> commandLineFlags = new List<string>();

        /// <summary>
        /// Load the test settings from TestConfig.xml in the source data directory, and keep the command-line flags.
        /// </summary>
        /// <param name="SourceDataDirectory">Directory that holds TestConfig.xml and the files it names.</param>
        /// <param name="CommandLineFlags">Flags as given on the command line, e.g. /IsCSUPSourceFromChina.</param>
        public static void Load(string SourceDataDirectory, IEnumerable<string> CommandLineFlags)
        {
            XmlDocument xDoc = new XmlDocument();

            xDoc.Load(Path.Combine(SourceDataDirectory, "TestConfig.xml"));

            sourceDataDirectory = SourceDataDirectory;
            testSettings = new Dictionary<string, string>();
            foreach (XmlElement xe in xDoc.SelectNodes("TestConfig/Setting"))
            {
                testSettings[xe.GetAttribute("Name")] = xe.GetAttribute("Value");
            }
            commandLineFlags = CommandLineFlags.ToList();

        } //Load()

        public static string GetGlobalConfigSettingAsString(GlobalConfigSetting Setting)
        {
            switch (Setting)
            {
                case GlobalConfigSetting.SourceDataDirectory:
                    return sourceDataDirectory;
                default:
                    throw new ArgumentOutOfRangeException("Setting");
            }

        } //GetGlobalConfigSettingAsString()

        public static string GetTestConfigSettingAsString(string SettingName)
        {
            string value;

            if (!testSettings.TryGetValue(SettingName, out value))
                throw new KeyNotFoundException(String.Format(CultureInfo.InvariantCulture, "The test setting [{0}] is missing from TestConfig.xml.", SettingName));

            return value;

        } //GetTestConfigSettingAsString()

        public static int GetTestConfigSettingAsInt32(string SettingName)
        {
            return Int32.Parse(GetTestConfigSettingAsString(SettingName), CultureInfo.InvariantCulture);
        }

        public static float GetTestConfigSettingAsSingle(string SettingName)
        {
            return Single.Parse(GetTestConfigSettingAsString(SettingName), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// True when the flag was given on the command line as /Name, in any case.
        /// </summary>
        public static bool IsCommandLineFlagSet(CommandLineFlag Flag)
        {
            return commandLineFlags.Any(x => String.Equals(x, "/" + Flag, StringComparison.OrdinalIgnoreCase));
        }

    } //class RuntimeConfig
}
