/*
 * Records one log test that checks the CSUP file data held in the system configuration: that the
 * file exists, that its raw text is not blank, and that the text matches the configuration's date
 * regex. All results go into a single test case as messages, passes, failures and warnings. The
 * first two checks end the method when they fail, so each later check only runs on a file that
 * exists and has content.
 */
using Microsoft.DVP.Configuration;
using System.Text.RegularExpressions;

namespace Microsoft.DVP.DeviceConfiguration.Tests
{
    public class TestItem
    {
        #region Public Methods

        /// <summary>
        /// The file is never read here; SysConfig.CSUPFile must already supply FileExists,
        /// FilePath, RawCSUPText and ValidCSUPRegexPattern.
        /// </summary>
        public void ExecuteTest(SystemConfiguration SysConfig, Logwriter Logfile)
        {
            // The test is added to the log before any case, so it is logged even when the method
            // returns early.
            Test SingleTest = Logfile.AddTest(new Test("CSUP File Verification", "This test will check to see if the CSUP file is in the expected format.  This file is used by the incentive programs to determine when an image was created, and therefore the program rules that should be applied by the test.  It is important that this file be properly formatted in the form of MM-DD-YYYY, with no extra characters (including spaces or line feeds)."));

            // ********************************************
            // Test Case: Make sure that the CSUP file exists, and has valid contents
            // ********************************************
            {
                Testcase testcase = SingleTest.AddTestCase(new Testcase(null, "CSUP File Testcases", "Validate the existence and format of the CSUP file in the Windows directory."));
                testcase.AddMessage(new Message("Validating that the CSUP.txt file exists:"));

                if (!SysConfig.CSUPFile.FileExists)
                {
                    testcase.AddFailure(new Failure("Unable to find CSUP.txt in the Windows directory."));
                    testcase.AddWarning(new Warning("Since the CSUP file does not exist, additional CSUP validation test cases will be skipped."));
                    // This return leaves the whole method, and the warning above records in the
                    // log why the later checks are missing.
                    return;
                }

                testcase.AddPass(new Pass("CSUP files exists under path [{0}]", new MessageParameter("CSUPFilePath", SysConfig.CSUPFile.FilePath)));

                // Verify the CSUP file format
                testcase.AddMessage(new Message("Verifying the format of the content in the CSUP file:"));
                // Null text becomes empty, so an unread file takes the blank-content failure below
                // instead of throwing.
                string RawContent = SysConfig.CSUPFile.RawCSUPText ?? string.Empty;
                testcase.AddMessage(new Message("Raw CSUP file content: [{0}]", new MessageParameter("RawCSUPContent", RawContent)));

                // Content such as a lone "\r\n" fails here.
                if (string.IsNullOrWhiteSpace(RawContent))
                {
                    testcase.AddFailure(new Failure("CSUP file is empty, or consists of only white space."));
                    testcase.AddWarning(new Warning("Previous failure means that additional CSUP test cases will be skipped."));
                    return;
                }

                testcase.AddPass(new Pass("CSUP file is not empty or consist of only white space."));

                // Verify that the CSUP file is in the correct date format
                testcase.AddMessage(new Message("Verifying that the CSUP file content is in the form of \"MM-dd-yyyy\""));

                // IsMatch succeeds on a match anywhere in the string, so whether extra characters
                // fail depends on the pattern's anchors; culture-invariant matching keeps the
                // result independent of system culture.
                if (Regex.IsMatch(RawContent, SysConfig.CSUPFile.ValidCSUPRegexPattern, RegexOptions.CultureInvariant))
                {
                    testcase.AddPass(new Pass("CSUP content is in the expected date format."));
                }
                else
                {
                    testcase.AddFailure(new Failure("CSUP file content does not match the expected pattern.  Please ensure that the date format is \"MM-dd-yyyy\", and that there are no additional characters in the file (including spaces)."));
                }
            }
        }

        #endregion
    }
}
