/*
 * Runs test items against a SystemConfiguration, saves what each writes to a Logwriter as XML, and
 * checks the Test, Testcase, Pass, Failure, Warning, Message and Item elements in the result. The
 * installed-applications tests build a system from a CSUP text and find testcases by name. The
 * CSUP tests go through RunCsupVerification, which points the configuration at a CSUP file, runs
 * the TestItem from the Part002 alias and returns its single testcase.
 */
extern alias Part002;

using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Microsoft.DVP.Configuration;
using Microsoft.DVP.Configuration.Applications;
using Xunit;
using static Microsoft.DVP.UnitTests.TestHelpers;

namespace Microsoft.DVP.UnitTests
{
    /// <summary>
    /// Both test items, run as the runner runs them, read from the saved results.
    /// </summary>
    public class TestItemTests
    {
        [Fact]
        public void InstalledApplications_CompliantSystem_PassesEveryTestcase()
        {
            XDocument results = RunInstalledApplications(NewSystem("06-15-2019"));
            XElement test = results.Descendants("Test").Single();

            Assert.Equal("Installed Applications", (string)test.Element("Name"));
            // Order matters here: Assert.Equal compares the sequences element by element, so a
            // reordered testcase fails too.
            Assert.Equal(new[] { "Win32/UWP App Ratio in All Apps", "LinkedIn is Installed", "Office is Installed", "Applications pinned to Start", "Taskbar pinned items", "Desktop items" },
                         test.Elements("Testcase").Select(x => (string)x.Element("Name")));
            Assert.Empty(results.Descendants("Failure"));
            Assert.All(test.Elements("Testcase"), x => Assert.NotEmpty(x.Elements("Pass")));
        }

        [Theory]
        [InlineData(null, true)]
        [InlineData("01-02-2020", false)]
        public void InstalledApplications_ProgramYear_ChoosesTheRules(string CsupText, bool Before2020)
        {
            XDocument results = RunInstalledApplications(NewSystem(CsupText));
            List<string> names = results.Descendants("Testcase").Select(x => (string)x.Element("Name")).ToList();

            Assert.Equal(Before2020, names.Contains("Win32/UWP App Ratio in All Apps"));
            Assert.Equal(Before2020, names.Contains("LinkedIn is Installed"));
            Assert.Equal(!Before2020, Entries(FindTestcase(results, "Office is Installed"), "Message").Contains("Checking to see if Office Click to Run is installed:"));
            // Four testcases run under either rule set: Office, "Applications pinned to Start",
            // "Taskbar pinned items" (the two names with "pinned") and "Desktop items", so 1 + 2 +
            // 1 = 4.
            Assert.Equal(4, names.Count(x => x == "Office is Installed" || x.Contains("pinned") || x == "Desktop items"));
        }

        [Fact]
        public void DesktopAndTaskbar_ListUncountedCategoriesUnderTheirOwnCountNames()
        {
            SystemConfiguration s = NewSystem("06-15-2019");
            // Only the desktop gets an extra entry, a single content file, so exactly one desktop
            // count should become 1.
            s.AppInventory.Desktop.UserDesktopApps.Add(new ContentFileApplication { AppID = "Guide.pdf", ApplicationName = "Guide" });

            XDocument results = RunInstalledApplications(s);
            XElement desktop = FindTestcase(results, "Desktop items");
            XElement taskbar = FindTestcase(results, "Taskbar pinned items");

            // Expects four DesktopItemsCount entries in this order, with the added file counted
            // only in the first.
            Assert.Equal(new[] { "1", "0", "0", "0" }, desktop.Descendants("Item").Where(x => (string)x.Attribute("Key") == "DesktopItemsCount").Select(x => (string)x.Attribute("Value")));
            Assert.DoesNotContain(desktop.Descendants("Item"), x => (string)x.Attribute("Key") == "TaskItemsCount");
            // The taskbar keeps its own five TaskItemsCount entries, and none of them leak into
            // the desktop testcase.
            Assert.Equal(5, taskbar.Descendants("Item").Count(x => (string)x.Attribute("Key") == "TaskItemsCount"));
        }

        private static XElement RunCsupVerification(string CsupText)
        {
            // A fresh configuration with only the CSUP path set keeps any other setting from
            // affecting the result.
            SystemConfiguration s = new SystemConfiguration();
            Logwriter log = new Logwriter();

            s.CSUPFile.FilePath = CsupFile(CsupText);
            new Part002::Microsoft.DVP.DeviceConfiguration.Tests.TestItem().ExecuteTest(s, log);

            XDocument results = Save(log);
            // Single() also fails the test if the run logs more or fewer than one Test element.
            Assert.Equal("CSUP File Verification", (string)results.Descendants("Test").Single().Element("Name"));
            return FindTestcase(results, "CSUP File Testcases");
        }

        [Fact]
        public void CsupVerification_WellFormedFile_Passes()
        {
            XElement tc = RunCsupVerification("06-15-2021");

            Assert.Equal(3, Entries(tc, "Pass").Count);
            Assert.Empty(tc.Elements("Failure"));
            // The raw content is echoed inside brackets, so stray whitespace is visible in the
            // log.
            Assert.Contains("Raw CSUP file content: [06-15-2021]", Entries(tc, "Message"));
        }

        [Theory]
        [InlineData(null, "Unable to find CSUP.txt in the Windows directory.")]
        [InlineData(" \r\n", "CSUP file is empty, or consists of only white space.")]
        public void CsupVerification_MissingOrBlankFile_FailsOnceAndSkipsTheRest(string CsupText, string Failure)
        {
            XElement tc = RunCsupVerification(CsupText);

            Assert.Equal(new[] { Failure }, Entries(tc, "Failure"));
            Assert.Single(tc.Elements("Warning"));
            // The missing pattern-check message shows that the run stops after the first failure.
            Assert.DoesNotContain(Entries(tc, "Message"), x => x.StartsWith("Verifying that the CSUP file content", System.StringComparison.Ordinal));
        }

        [Fact]
        public void CsupVerification_TrailingLineFeed_FailsThePattern()
        {
            // The trailing line feed is expected to reach the pattern match, so it fails.
            XElement tc = RunCsupVerification("06-15-2021\n");

            Assert.Single(tc.Elements("Failure"));
            // StartsWith leaves room for any detail appended after the fixed sentence.
            Assert.StartsWith("CSUP file content does not match the expected pattern.", Entries(tc, "Failure")[0]);
        }

    } //class TestItemTests
}
