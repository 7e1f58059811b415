using System;
using System.Globalization;
using System.Xml;

namespace Microsoft.DVP.Configuration.Common
{
    /// <summary>
    /// Evaluates classification rules against the system configuration.
    /// </summary>
    public class RuleEvaluator
    {
        private SystemConfiguration sysConfig;

        public RuleEvaluator(SystemConfiguration SystemConfig)
        {
            this.sysConfig = SystemConfig;
        }

        /// <summary>
        /// Compare a value with a rule's comparison value, ignoring case.
        /// </summary>
        /// <param name="Value">Value being tested; null compares as an empty string.</param>
        /// <param name="ComparisonValue">Value to compare with.</param>
        /// <param name="ComparisonOperator">Equals, NotEquals, Contains, StartsWith or EndsWith.</param>
        /// <returns>The result, or null when the rule can't be evaluated (unknown operator or empty comparison value).</returns>
        public bool? StringCompare(string Value, string ComparisonValue, string ComparisonOperator)
        {
            string s = Value ?? "";

            if (String.IsNullOrEmpty(ComparisonValue))
                return null;

            switch (Utilities.StringToUpper(ComparisonOperator))
            {
                case ("EQUALS"):
                    return String.Equals(s, ComparisonValue, StringComparison.InvariantCultureIgnoreCase);

                case ("NOTEQUALS"):
                    return !String.Equals(s, ComparisonValue, StringComparison.InvariantCultureIgnoreCase);

                case ("CONTAINS"):
                    return s.IndexOf(ComparisonValue, StringComparison.InvariantCultureIgnoreCase) >= 0;

                case ("STARTSWITH"):
                    return s.StartsWith(ComparisonValue, StringComparison.InvariantCultureIgnoreCase);

                case ("ENDSWITH"):
                    return s.EndsWith(ComparisonValue, StringComparison.InvariantCultureIgnoreCase);

                default:
                    return null;
            }

        } //StringCompare()

        /// <summary>
        /// Evaluate a rule on the system rather than on an application.
        /// </summary>
        /// <param name="Rule">Rule element with FieldName, ComparisonOperator and ComparisonValue attributes.</param>
        /// <returns>The result, or null when the field is unknown or the rule can't be evaluated.</returns>
        public bool? EvaluateRule(XmlElement Rule)
        {
            string FieldValue;

            switch (Rule.GetAttribute("FieldName").ToUpperInvariant())
            {
                case ("OSLANGUAGE"):
                    FieldValue = sysConfig.OSInfo.OSLanguage.Name;
                    break;

                case ("OSPRODUCTTYPE"):
                    FieldValue = sysConfig.OSInfo.OperatingSystemSKU.OSProductType;
                    break;

                case ("DEVICECONFIGPROGRAMYEAR"):
                    FieldValue = sysConfig.CSUPFile.DeviceConfigProgramYear.ToString(CultureInfo.InvariantCulture);
                    break;

                default:
                    return null;
            }

            return StringCompare(FieldValue, Rule.GetAttribute("ComparisonValue"), Rule.GetAttribute("ComparisonOperator"));

        } //EvaluateRule()

    } //class RuleEvaluator
}
