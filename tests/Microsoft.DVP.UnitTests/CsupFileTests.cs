/*
 * Checks how CSUPFile reads its text file. A month-day-year date with a trailing line break is
 * trimmed and parsed, and its year becomes the program year. A date in another layout, or a
 * missing file, gives DateTime.MinValue and program year 1.
 */
using System;
using Microsoft.DVP.Configuration;
using Xunit;
using static Microsoft.DVP.UnitTests.TestHelpers;

namespace Microsoft.DVP.UnitTests
{
    public class CsupFileTests
    {
        [Theory]
        [InlineData("06-15-2021\r\n", true, 2021)]
        [InlineData("2021-06-15", true, 1)]
        [InlineData(null, false, 1)]
        public void CsupDate_IsTheTrimmedFileDate_OrMinValue(string CsupText, bool Exists, int ProgramYear)
        {
            // A null CsupText makes the helper return a path with no file behind it, so FileExists
            // is false and RawCSUPText is null.
            CSUPFile csup = new CSUPFile { FilePath = CsupFile(CsupText) };

            Assert.Equal(Exists, csup.FileExists);
            Assert.Equal(CsupText, csup.RawCSUPText);
            Assert.Equal(ProgramYear == 1 ? DateTime.MinValue : new DateTime(2021, 6, 15), csup.CSUPDate);
            Assert.Equal(ProgramYear, csup.DeviceConfigProgramYear);
        }

    } //class CsupFileTests
}
