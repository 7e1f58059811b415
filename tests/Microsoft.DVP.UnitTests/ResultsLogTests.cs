/*
 * Checks the two outputs of the reporting code: the results XML from Logwriter.Save and the trace
 * file from Logger. The first test adds requirements, a test and two testcases, fills one testcase
 * with one entry of each kind under a de-DE thread culture, saves through TestHelpers.Save and
 * reads the document back. The second test routes Logger to a temporary file, writes an entry and
 * an exception, stops the writers, writes once more and reads the file.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Microsoft.DVP.Configuration.Applications;
using Xunit;
using static Microsoft.DVP.UnitTests.TestHelpers;

namespace Microsoft.DVP.UnitTests
{
    /// <summary>
    /// The saved results file and the trace log.
    /// </summary>
    public class ResultsLogTests
    {
        [Fact]
        public void Save_WritesRequirementsThenTestsWithTheirEntriesInOrder()
        {
            Logwriter log = new Logwriter();
            log.AddRequirement("Office", "Preinstall Office");
            // Requirements are expected to get Ids 1 and 2 in the order added, and a testcase
            // built with a requirement saves that requirement's Id.
            Requirement pinning = log.AddRequirement("Pinning", "Pin Store apps");
            Test test = log.AddTest(new Test("Installed Applications", "Checks apps"));
            Testcase tc = test.AddTestCase(new Testcase(pinning, "Taskbar", "Checks the taskbar"));
            // A testcase built with a null requirement is expected to save with an empty
            // RequirementId.
            test.AddTestCase(new Testcase(null, "CSUP", "Checks CSUP.txt"));
            // The culture is kept so the finally block can restore it; otherwise later tests on
            // this thread would format with de-DE.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            XDocument results;

            // The results are written with the reporting format provider, whatever the thread's culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // Under de-DE, 10.5 would print as 10,5, so the expected 10.5 shows the reporting
                // provider is used. The IsMobile parameter has no placeholder in the format, yet
                // it is still saved as an Item.
                tc.AddMessage(new Message("Screen {0} in, disk {1} bytes", new MessageParameter("ScreenSize", 10.5), new MessageParameter("DiskSize", 32000000000UL), new MessageParameter("IsMobile", true)));
                // A pass with empty text is still saved, as an entry whose Text is empty.
                tc.AddPass(new Pass(""));
                // An enum parameter is written by its member name, Professional.
                tc.AddFailure(new Failure("Found {0}", new MessageParameter("OfficeAppName", OfficeApplication.Professional)));
                // The percentage is formatted before it becomes a parameter, with the reporting
                // provider: 0.5 gives 50.00 %.
                tc.AddWarning(new Warning("Check {0}", new MessageParameter("Percentage", 0.5f.ToString("P", Utilities.GetFormatProvider()))));
                results = Save(log);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }

            Assert.Equal(new[] { "1 Office Preinstall Office", "2 Pinning Pin Store apps" },
                         results.Root.Element("Requirements").Elements("Requirement").Select(x => (string)x.Attribute("Id") + " " + (string)x.Element("Name") + " " + (string)x.Element("Description")));
            XElement xTest = results.Root.Element("Tests").Elements("Test").Single();
            Assert.Equal("Installed Applications Checks apps", (string)xTest.Element("Name") + " " + (string)xTest.Element("Description"));
            Assert.Equal(new[] { "2 Taskbar Checks the taskbar", " CSUP Checks CSUP.txt" },
                         xTest.Elements("Testcase").Select(x => (string)x.Attribute("RequirementId") + " " + (string)x.Element("Name") + " " + (string)x.Element("Description")));
            XElement xTestcase = xTest.Elements("Testcase").First();
            // Skip(2) passes over Name and Description, leaving the entries in the order they were
            // added, whatever their kind.
            Assert.Equal(new[] { "Message", "Pass", "Failure", "Warning" }, xTestcase.Elements().Skip(2).Select(x => x.Name.LocalName));
            Assert.Equal(new[] { "Screen 10.5 in, disk 32000000000 bytes", "", "Found Professional", "Check 50.00 %" }, xTestcase.Elements().Skip(2).Select(x => (string)x.Element("Text")));
            // The bool parameter is expected to read True.
            Assert.Equal(new[] { "ScreenSize=10.5", "DiskSize=32000000000", "IsMobile=True" },
                         xTestcase.Element("Message").Elements("Item").Select(x => (string)x.Attribute("Key") + "=" + (string)x.Attribute("Value")));
        }

        [Fact]
        public void Logger_WritesEntriesAndExceptionsToTheLogFileUntilStopped()
        {
            // A fresh file name per run keeps text from earlier runs from satisfying the checks.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".log");

            Logger.AddLogfileWriter(path);
            try
            {
                Logger.WriteEntry("Classifying ownership", LogLevel.Warning);
                Logger.WriteException(new Exception("Snapshot unreadable", new InvalidOperationException("Bad element")));
            }
            finally
            {
                // Stopping in finally keeps the file writer from outliving the test even if a
                // write throws.
                Logger.StopLogWriters();
            }
            // Written after the writers stop, this entry must not reach the file.
            Logger.WriteEntry("After stopping", LogLevel.Info);

            string text = File.ReadAllText(path);
            // Each entry is expected to carry the calling source file's name.
            Assert.Contains("[ResultsLogTests.cs:", text);
            Assert.Contains("[Warning]: Classifying ownership", text);
            Assert.Contains("Message:  Snapshot unreadable", text);
            // The inner exception's message is expected in the file as well as the outer one's.
            Assert.Contains("Message:  Bad element", text);
            Assert.DoesNotContain("After stopping", text);
        }

    } //class ResultsLogTests
}
