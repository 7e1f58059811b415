using System;
using System.IO;

namespace Microsoft.DVP.Configuration
{
    /// <summary>
    /// The CSUP.txt file, whose MM-dd-yyyy date tells when the image was created and so which program rules apply.
    /// </summary>
    public class CSUPFile
    {
        /// <summary>
        /// Path of the CSUP.txt file.
        /// </summary>
        public string FilePath { get; set; }

        public bool FileExists
        {
            get { return File.Exists(FilePath); }
        }

        /// <summary>
        /// The file's whole text, or null when there is no file.
        /// </summary>
        public string RawCSUPText
        {
            get { return FileExists ? File.ReadAllText(FilePath) : null; }
        }

        /// <summary>
        /// MM-dd-yyyy anchored at both ends, so that a trailing space or line feed fails.
        /// </summary>
        public string ValidCSUPRegexPattern
        {
            get { return @"^(0[1-9]|1[0-2])-(0[1-9]|[12][0-9]|3[01])-[0-9]{4}\z"; }
        }

        /// <summary>
        /// The date in the file, or DateTime.MinValue when the file is missing or its text can't be parsed.
        /// </summary>
        public DateTime CSUPDate
        {
            get
            {
                string s = RawCSUPText;

                return Utilities.ParseDateString(s == null ? null : s.Trim()) ?? DateTime.MinValue;
            }
        }

        public int DeviceConfigProgramYear
        {
            get { return CSUPDate.Year; }
        }

    } //class CSUPFile
}
