using Microsoft.DVP.Configuration;

namespace Microsoft.DVP.DeviceConfiguration.Tests
{
    /// <summary>
    /// This class is designed to contain the implementation of
    /// a given test item that reports to a client requirement.
    /// </summary>
    public class TestItem
    {
        /// <summary>
        /// Builds TestCases from the given configuration and log writer; nothing is returned.
        /// </summary>
        public void ExecuteTest(SystemConfiguration SysConfig, Logwriter Logfile)
        {
            TestCases tc = new TestCases(SysConfig, Logfile);
        }
    }
}
