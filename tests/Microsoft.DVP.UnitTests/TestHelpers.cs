using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.DVP.Configuration;
using Microsoft.DVP.Configuration.Applications;
using Microsoft.DVP.Configuration.Applications.Start;
using Microsoft.DVP.DCVT;
using Xunit;

// RuntimeConfig is static: tests that load it must not run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Microsoft.DVP.UnitTests
{
    /// <summary>
    /// Builds systems, runs test items as the runner does, and reads the saved results.
    /// </summary>
    internal static class TestHelpers
    {
        internal static readonly string SourceDataDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SourceData");

        /// <summary>
        /// Path of a new CSUP.txt holding Text, or of no file when Text is null.
        /// </summary>
        internal static string CsupFile(string Text)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + "-CSUP.txt");

            if (Text != null)
                File.WriteAllText(path, Text);
            return path;
        }

        /// <summary>
        /// A Professional en-US desktop with Click-to-Run Office and LinkedIn, that passes every Installed Applications testcase.
        /// </summary>
        internal static SystemConfiguration NewSystem(string CsupText)
        {
            SystemConfiguration s = new SystemConfiguration();

            s.CSUPFile.FilePath = CsupFile(CsupText);
            s.OSInfo.OSLanguageName = "en-US";
            s.OSInfo.OperatingSystemSKU = new OperatingSystemSKU { OSProductType = "Professional", IsHomeSKU = false, IsProfessionalSKU = true, IsWorkstationSKU = false };
            s.MachineInformation.Monitors.Add(new WmiMonitorBasicDisplayParams { MaxHorizontalImageSize = 53, MaxVerticalImageSize = 30 });
            s.MachineInformation.SystemStorageDevices.FixedDisks.Add(new FixedDisk { Size = 512000000000 });
            s.AppInventory.OfficeApps.Win32C2ROfficeApps.Add(new OfficeApp { AppKind = OfficeApplication.HomeAndStudent });
            s.AppInventory.StartMenu.AllApps.UWPApplications.Add(Uwp("7EE7776C.LinkedInforWindows_w1wdnht996qgy!App"));
            return s;
        }

        internal static Win32Application Win32App(string Name, string Copyright = "Contoso Ltd.")
        {
            return new Win32Application { AppID = Name, ApplicationName = Name, Copyright = Copyright, AppShortcut = new Shortcut { TargetLocation = @"C:\Program Files\" + Name + ".exe", Arguments = "/quiet", FileSystemPath = @"C:\Links\" + Name + ".lnk" } };
        }

        internal static UWPApplication Uwp(string AppID)
        {
            return new UWPApplication { AppID = AppID, ApplicationName = AppID };
        }

        internal static AppTile Tile(Application App, AppTile.PinnedTileSize Size, bool MicrosoftGroup = false)
        {
            return new AppTile { TileApplication = App, TileSize = Size, IsMicrosoftGroup = MicrosoftGroup };
        }

        /// <summary>
        /// Runs part 001's Installed Applications test item with the shipped source data, and returns the saved results.
        /// </summary>
        internal static XDocument RunInstalledApplications(SystemConfiguration System, params string[] Flags)
        {
            Logwriter log = new Logwriter();

            RuntimeConfig.Load(SourceDataDirectory, Flags);
            new DeviceConfiguration.Tests.TestItem().ExecuteTest(System, log);
            return Save(log);
        }

        internal static XDocument Save(Logwriter Log)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + "-Results.xml");

            Log.Save(path);
            return XDocument.Load(path);
        }

        internal static XElement FindTestcase(XDocument Results, string Name)
        {
            return Results.Descendants("Testcase").Single(x => (string)x.Element("Name") == Name);
        }

        /// <summary>
        /// Texts of a testcase's entries of one kind: Message, Pass, Failure or Warning.
        /// </summary>
        internal static List<string> Entries(XElement Testcase, string Kind)
        {
            return Testcase.Elements(Kind).Select(x => (string)x.Element("Text")).ToList();
        }

    } //class TestHelpers
}
