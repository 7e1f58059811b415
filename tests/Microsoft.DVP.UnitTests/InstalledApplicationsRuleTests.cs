/*
 * Runs the Installed Applications test item on systems started from the NewSystem baseline,
 * changing one thing per test to drive a single testcase to its pass, failure or warning. Run
 * executes the item with the shipped source data and optional runtime flags, then picks one
 * testcase out of the saved results by name. AssertResult and Entries compare the texts of that
 * testcase's entries. OfficeSystem removes the baseline's Click-to-Run install, so the Office
 * cases hold exactly the install kinds they name.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Microsoft.DVP.Configuration;
using Microsoft.DVP.Configuration.Applications;
using Microsoft.DVP.Configuration.Applications.Start;
using Xunit;
using static Microsoft.DVP.UnitTests.TestHelpers;

namespace Microsoft.DVP.UnitTests
{
    /// <summary>
    /// The rules of the Installed Applications testcases, run through the test item with the shipped source data.
    /// </summary>
    public class InstalledApplicationsRuleTests
    {
        /// <summary>
        /// Flags reach RuntimeConfig.Load as command-line style switches, such as the China-source
        /// switch in the Office cases. FindTestcase uses Single, so a missing or repeated testcase
        /// name throws.
        /// </summary>
        private static XElement Run(SystemConfiguration System, string Testcase, params string[] Flags)
        {
            return FindTestcase(RunInstalledApplications(System, Flags), Testcase);
        }

        /// <summary>
        /// Asserts that the testcase's one result is the pass expected, or else the one failure given.
        /// </summary>
        private static void AssertResult(XElement Testcase, string ExpectedPass, string FailureOtherwise)
        {
            // Comparing whole lists rather than using Contains also fails the test on any extra
            // pass or failure entry.
            Assert.Equal(ExpectedPass == null ? new string[0] : new[] { ExpectedPass }, Entries(Testcase, "Pass"));
            Assert.Equal(ExpectedPass == null ? new[] { FailureOtherwise } : new string[0], Entries(Testcase, "Failure"));
        }

        [Theory]
        [InlineData(5, 0, "The are [5] 3rd party Win32 applications that count in the ratio.  This is less than or equal to the current bypass limit of [5].")]
        [InlineData(6, 5, "The installed UWP app percentage of 50.00 % is greater than or equal to the required percentage of [50.00 %].")]
        [InlineData(6, 4, null)]
        public void AllApps_BypassOrThirdPartyUwpRatio(int Win32Count, int UwpCount, string ExpectedPass)
        {
            SystemConfiguration s = NewSystem("06-15-2019");
            for (int i = 0; i < Win32Count; i++)
                s.AppInventory.StartMenu.AllApps.Win32Applications.Add(Win32App("Contoso App " + i));
            for (int i = 0; i < UwpCount; i++)
                s.AppInventory.StartMenu.AllApps.UWPApplications.Add(Uwp("Contoso.Store" + i));
            s.AppInventory.StartMenu.AllApps.Win32Applications.Add(Win32App("Word", "© Microsoft Corporation"));

            XElement tc = Run(s, "Win32/UWP App Ratio in All Apps");

            AssertResult(tc, ExpectedPass, "The installed UWP app percentage of [45.45 %] is less than the required percentage of [50.00 %].");
        }

        [Fact]
        public void AllApps_DuplicateWin32Entries_CountOnce()
        {
            SystemConfiguration s = NewSystem("06-15-2019");
            for (int i = 0; i < 5; i++)
                s.AppInventory.StartMenu.AllApps.Win32Applications.Add(Win32App("Contoso App " + i));
            Win32Application dup = Win32App("Contoso App 0 (Safe Mode)");
            // After the suffix is removed and the path upper-cased, the duplicate's target differs
            // from Contoso App 0's only in case. It is expected to be reported but not counted, so
            // the pass still says 5.
            dup.AppShortcut.TargetLocation = dup.AppShortcut.TargetLocation.Replace(" (Safe Mode)", "").ToUpperInvariant();
            s.AppInventory.StartMenu.AllApps.Win32Applications.Add(dup);

            XElement tc = Run(s, "Win32/UWP App Ratio in All Apps");

            // The duplicate's name is expected in a message entry indented by three tabs.
            Assert.Contains("\t\t\tContoso App 0 (Safe Mode)", Entries(tc, "Message"));
            Assert.StartsWith("The are [5] 3rd party Win32 applications", Entries(tc, "Pass").Single());
        }

        /// <summary>
        /// Besides the tiles each case varies, every system pins a large Win32 tile in the
        /// Microsoft group and a small weblink tile. One medium Win32 tile stays within the bypass
        /// limit of 2, and two medium ones fail with no Store tile area at all. With one large
        /// Win32 tile, six wide Store tiles reach the 75.00 % requirement exactly.
        /// </summary>
        [Theory]
        [InlineData(AppTile.PinnedTileSize.Medium, 1, 0, "The number of non-Store applications is less than or equal to the bypass limit of 2")]
        [InlineData(AppTile.PinnedTileSize.Large, 1, 6, "The calculated tile area is [75.00 %], which is greater than or equal to the requirement of [75.00 %]")]
        [InlineData(AppTile.PinnedTileSize.Medium, 2, 0, null)]
        public void StartPins_BypassOrStoreTileAreaRatio(AppTile.PinnedTileSize Win32Size, int Win32Count, int WideStoreTiles, string ExpectedPass)
        {
            SystemConfiguration s = NewSystem("06-15-2019");
            List<AppTile> tiles = s.AppInventory.StartMenu.PinnedApps.AllAppTiles;
            tiles.Add(Tile(Win32App("Fabrikam Backup"), AppTile.PinnedTileSize.Large, true));
            for (int i = 0; i < Win32Count; i++)
                tiles.Add(Tile(Win32App("Contoso App " + i), Win32Size));
            for (int i = 0; i < WideStoreTiles; i++)
                tiles.Add(Tile(Uwp("Contoso.Store" + i), AppTile.PinnedTileSize.Wide));
            tiles.Add(Tile(new WeblinkApplication { AppID = "https://contoso.example/", ApplicationName = "Contoso" }, AppTile.PinnedTileSize.Small, false));

            XElement tc = Run(s, "Applications pinned to Start");

            AssertResult(tc, ExpectedPass, "The calculated tile area is [0.00 %], which is less than the requirement of [75.00 %]");
        }

        [Fact]
        public void TaskbarCountsWin32Only_DesktopCountsWin32AndWebLinks()
        {
            SystemConfiguration s = NewSystem("06-15-2019");
            // Both lists are List<Application>, so one loop gives them the same four items.
            foreach (List<Application> items in new[] { s.AppInventory.TaskBar.PinnedApplications, s.AppInventory.Desktop.UserDesktopApps })
            {
                items.Add(Win32App("Contoso Photo"));
                items.Add(Win32App("Word", "© Microsoft Corporation"));
                items.Add(new WeblinkApplication { AppID = "https://contoso.example/", ApplicationName = "Contoso" });
                items.Add(Uwp("Contoso.Weather"));
            }

            XDocument results = RunInstalledApplications(s);

            // Of the two Win32 apps, only one is counted on the taskbar, which meets the limit of
            // 1.
            Assert.Equal(new[] { "There are [1] Win32 items pinned to the taskbar, which is less than or equal to the limit of [1]." }, Entries(FindTestcase(results, "Taskbar pinned items"), "Pass"));
            // On the desktop the weblink also counts, giving 2 against the limit of 1.
            Assert.Equal(new[] { "There are [2] Win32 or website items on the desktop, which exceeds the limit of [1]" }, Entries(FindTestcase(results, "Desktop items"), "Failure"));
        }

        [Theory]
        [InlineData("04-01-2019", "en-US", true, false, "LinkedIn pre-install is no longer required as of May 1st, 2019.")]
        [InlineData("03-31-2019", "de-DE", true, false, "LinkedIn is not supported on this locale, and therefore is not required to be installed.")]
        [InlineData("03-31-2019", "en-GB", false, true, "This Windows SKU does not require LinkedIn to be installed.")]
        [InlineData("03-31-2019", "en-AU", true, false, null)]
        public void LinkedIn_RequiredOnHomeAndProInEligibleLocalesBeforeTheCutoff(string CsupText, string Locale, bool Home, bool Workstation, string ExpectedPass)
        {
            SystemConfiguration s = NewSystem(CsupText);
            // Clearing the UWP list removes the app NewSystem added for this testcase, so each
            // case can pass only through an exemption. The exemptions are the later CSUP date, a
            // locale that doesn't need the app, or a workstation SKU. en-AU on a Home SKU with the
            // earlier date fails.
            s.AppInventory.StartMenu.AllApps.UWPApplications.Clear();
            s.OSInfo.OSLanguage = new CultureInfo(Locale);
            // IsProfessionalSKU is always the opposite of Home here, so Workstation alone
            // separates the SKU exemption case.
            s.OSInfo.OperatingSystemSKU = new OperatingSystemSKU { IsHomeSKU = Home, IsProfessionalSKU = !Home, IsWorkstationSKU = Workstation };

            XElement tc = Run(s, "LinkedIn is Installed");

            AssertResult(tc, ExpectedPass, "LinkedIn is not installed on a Windows SKU that requires it.");
        }

        /// <summary>
        /// A pre-2020 system without Office, to which the cases add their Office installs: C2R, Win32, UWP, Mobile.
        /// </summary>
        private static SystemConfiguration OfficeSystem(string Installs, string CsupText = "06-15-2019")
        {
            SystemConfiguration s = NewSystem(CsupText);
            OfficeApps office = s.AppInventory.OfficeApps;
            // Without this, NewSystem's Click-to-Run install would remain, and an empty Installs
            // string could never leave a system with no Office.
            office.Win32C2ROfficeApps.Clear();
            foreach (string install in Installs.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                // Any name other than C2R, Win32 or UWP lands in the Mobile list, including a
                // misspelled one.
                List<OfficeApp> list = install == "C2R" ? office.Win32C2ROfficeApps : install == "Win32" ? office.Win32OfficeApps : install == "UWP" ? office.UWPOfficeApps : office.MobileOfficeApps;
                // Each install is a single Home and Business app; the cases vary only which lists
                // hold one.
                list.Add(new OfficeApp { AppKind = OfficeApplication.HomeAndBusiness });
            }
            return s;
        }

        /// <summary>
        /// The system is flagged mobile, and its only monitor, the one from NewSystem, is replaced.
        /// At 20 by 12, Win32 Office without Mobile fails and Mobile passes; at 22 by 14 a Mobile
        /// install gets the general Office pass. A zero width is expected to add exactly one
        /// warning, and then Win32 passes while Mobile alone fails.
        /// </summary>
        [Theory]
        [InlineData(20, 12, "Win32", "No Office Mobile applications detected.")]
        [InlineData(20, 12, "Mobile", "Office Mobile installation found.")]
        [InlineData(22, 14, "Mobile", "Office installation found.")]
        [InlineData(0, 14, "Mobile", "No UWP or Win32 Office installations found.")]
        [InlineData(0, 14, "Win32", "Office installation found.")]
        public void OfficePre2020_MobileSystemScreenSize(int Width, int Height, string Installs, string Expected)
        {
            SystemConfiguration s = OfficeSystem(Installs);
            s.MachineInformation.SystemEnclosure.IsMobileSystem = true;
            s.MachineInformation.Monitors[0] = new WmiMonitorBasicDisplayParams { MaxHorizontalImageSize = Width, MaxVerticalImageSize = Height };

            XElement tc = Run(s, "Office is Installed");

            // An expected text starting with No is looked for among the failures, any other among
            // the passes.
            Assert.Contains(Expected, Entries(tc, Expected.StartsWith("No") ? "Failure" : "Pass"));
            Assert.Equal(Width == 0 ? 1 : 0, tc.Elements("Warning").Count());
        }

        /// <summary>
        /// After NewSystem's disk is cleared, one disk of exactly 32000000000 bytes is expected to
        /// allow Office Mobile with no failure, and one byte more gives a failure. Two disks of
        /// half that size also fail, so the allowance holds only for a single disk.
        /// </summary>
        [Theory]
        [InlineData(32000000000UL, 1, 0)]
        [InlineData(32000000001UL, 1, 1)]
        [InlineData(16000000000UL, 2, 1)]
        public void OfficePre2020_SingleSmallDiskAllowsMobileOffice(ulong DiskSize, int DiskCount, int Failures)
        {
            SystemConfiguration s = OfficeSystem("Mobile");
            s.MachineInformation.SystemStorageDevices.FixedDisks.Clear();
            for (int i = 0; i < DiskCount; i++)
                s.MachineInformation.SystemStorageDevices.FixedDisks.Add(new FixedDisk { Size = DiskSize });

            Assert.Equal(Failures, Run(s, "Office is Installed").Elements("Failure").Count());
        }

        /// <summary>
        /// C2R and Win32 together count as one install type, while Win32 with UWP counts as two and
        /// fails. With no install at all, en-US fails and fa-IR is expected to be exempt.
        /// </summary>
        [Theory]
        [InlineData("C2R,Win32", "en-US", null)]
        [InlineData("Win32,UWP", "en-US", "More than one type of Office (UWP, Win32, Mobile) installation has been detected.  This is not allowed.")]
        [InlineData("", "en-US", "There were no Office installations detected on this system.")]
        [InlineData("", "fa-IR", null)]
        public void OfficePre2020_OneInstallTypeAndExemptLocales(string Installs, string Locale, string ExpectedFailure)
        {
            SystemConfiguration s = OfficeSystem(Installs);
            s.OSInfo.OSLanguage = new CultureInfo(Locale);

            XElement tc = Run(s, "Office is Installed");

            Assert.Equal(ExpectedFailure == null ? new string[0] : new[] { ExpectedFailure }, Entries(tc, "Failure"));
        }

        /// <summary>
        /// The system has Win32 and UWP installs and no Click-to-Run. With the later CSUP date
        /// three failures are expected, or none with the China-source flag, which turns them into
        /// three passes naming the People's Republic of China. With the earlier date the pre-2020
        /// rule applies even with the flag, leaving its single mixed-types failure and no China
        /// passes.
        /// </summary>
        [Theory]
        [InlineData("01-15-2020", true, 0)]
        [InlineData("01-15-2020", false, 3)]
        [InlineData("12-15-2019", true, 1)]
        public void Office2020_RequiresClickToRunUnlessFromChina(string CsupText, bool FromChina, int Failures)
        {
            SystemConfiguration s = OfficeSystem("Win32,UWP", CsupText);

            // An empty array runs the item without the China-source switch.
            XElement tc = Run(s, "Office is Installed", FromChina ? new[] { "/iscsupsourcefromchina" } : new string[0]);

            Assert.Equal(Failures, tc.Elements("Failure").Count());
            Assert.Equal(FromChina && Failures == 0 ? 3 : 0, Entries(tc, "Pass").Count(x => x.Contains("People's Republic of China")));
        }

    } //class InstalledApplicationsRuleTests
}
