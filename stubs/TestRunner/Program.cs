// Stand-in for the host program: it does the host's part for the test items, and no more.
// Usage: TestRunner.exe Snapshot.xml SourceDataDirectory Results.xml TestItem.dll [TestItem.dll ...] [/Flag ...]

using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Microsoft.DVP.Configuration;
using Microsoft.DVP.DCVT;

namespace Microsoft.DVP.TestRunner
{
    internal static class Program
    {
        private const string TestItemTypeName = "Microsoft.DVP.DeviceConfiguration.Tests.TestItem";

        /// <summary>
        /// Run each test item assembly on the snapshot, and save the results and the trace log.
        /// </summary>
        /// <returns>0 when every test item ran, 1 when one threw, 2 on a wrong command line.</returns>
        internal static int Main(string[] args)
        {
            // An argument that starts with / is a command-line flag; the rest are paths.
            string[] flags = args.Where(x => x.StartsWith("/", StringComparison.Ordinal)).ToArray();
            string[] paths = args.Where(x => !x.StartsWith("/", StringComparison.Ordinal)).ToArray();

            if (paths.Length < 4)
            {
                Console.Error.WriteLine("Usage: TestRunner.exe Snapshot.xml SourceDataDirectory Results.xml TestItem.dll [TestItem.dll ...] [/Flag ...]");
                return 2;
            }

            try
            {
                Logger.AddLogfileWriter(Path.ChangeExtension(paths[2], ".log"));
                RuntimeConfig.Load(paths[1], flags);

                SystemConfiguration SysConfig;
                using (Stream s = File.OpenRead(paths[0]))
                {
                    SysConfig = (SystemConfiguration)new XmlSerializer(typeof(SystemConfiguration)).Deserialize(s);
                }

                Logwriter Logfile = new Logwriter();
                foreach (string AssemblyPath in paths.Skip(3))
                {
                    Type t = Assembly.LoadFrom(AssemblyPath).GetType(TestItemTypeName, true);

                    Logger.WriteEntry(String.Format(Utilities.GetFormatProvider(), "Running test item from [{0}]", AssemblyPath), LogLevel.Info);
                    t.GetMethod("ExecuteTest").Invoke(Activator.CreateInstance(t), new object[] { SysConfig, Logfile });
                }

                Logfile.Save(paths[2]);
                return 0;
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
                Console.Error.WriteLine(ex.GetBaseException().Message);
                return 1;
            }
            finally
            {
                Logger.StopLogWriters();
            }

        } //Main()

    } //class Program
}
