/*
 * Checks RuleEvaluator on its own, built over a NewSystem configuration. One test calls
 * StringCompare with each operator; the other calls EvaluateRule on single Rule elements that name
 * system fields rather than app fields.
 */
using System.Xml;
using Microsoft.DVP.Configuration.Common;
using Xunit;
using static Microsoft.DVP.UnitTests.TestHelpers;

namespace Microsoft.DVP.UnitTests
{
    public class RuleEvaluatorTests
    {
        /// <summary>
        /// Comparisons ignore case, and contains is accepted in lower case. A null value counts as
        /// not equal. An empty comparison value or an unknown operator gives null instead of true
        /// or false.
        /// </summary>
        [Theory]
        [InlineData("Contoso Photo", "contoso PHOTO", "Equals", true)]
        [InlineData("Contoso Photo", "Contoso", "Equals", false)]
        [InlineData("Contoso Photo", "contoso photo", "NotEquals", false)]
        [InlineData("Contoso Photo", "SO PH", "contains", true)]
        [InlineData("Contoso Photo", "CONTOSO", "StartsWith", true)]
        [InlineData("Contoso Photo", "Contoso", "EndsWith", false)]
        [InlineData(null, "Contoso", "NotEquals", true)]
        [InlineData("Contoso Photo", "", "Contains", null)]
        [InlineData("Contoso Photo", "Contoso", "Matches", null)]
        public void StringCompare_Operators(string Value, string ComparisonValue, string ComparisonOperator, bool? Expected)
        {
            Assert.Equal(Expected, new RuleEvaluator(NewSystem("06-15-2021")).StringCompare(Value, ComparisonValue, ComparisonOperator));
        }

        /// <summary>
        /// NewSystem supplies the en-US language, the Professional product type and a CSUP file
        /// whose program year is 2021. The en-us value matches because the comparison ignores case.
        /// AppVersion is an app field, which a rule evaluated without an app is expected not to
        /// read, so the result is null.
        /// </summary>
        [Theory]
        [InlineData("OSLanguage", "en-us", true)]
        [InlineData("OSProductType", "Professional", true)]
        [InlineData("DeviceConfigProgramYear", "2021", true)]
        [InlineData("AppVersion", "2021", null)]
        public void EvaluateRule_ReadsTheSystemFields(string FieldName, string ComparisonValue, bool? Expected)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(string.Format("<Rule FieldName=\"{0}\" ComparisonOperator=\"Equals\" ComparisonValue=\"{1}\" />", FieldName, ComparisonValue));

            Assert.Equal(Expected, new RuleEvaluator(NewSystem("06-15-2021")).EvaluateRule(doc.DocumentElement));
        }

    } //class RuleEvaluatorTests
}
