/*
 * Runs the installed-applications checks for one system configuration and records each result in a
 * shared log. The constructor creates a single Test and then calls the check methods in a fixed
 * order; each check adds its own Requirement and Testcase under that Test. Data flows from
 * SystemConfig's application inventory, OS and machine information through one shared
 * AppClassificationEngine, which sorts each item into Microsoft, ThirdParty or Exempt. Each check
 * lists those groups as messages and ends with pass, failure or warning entries. The program year
 * read in the constructor decides which checks run, and the isChinaExemptSystem flag computed
 * there is read later by the click-to-run checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.IO;

using Microsoft.DVP.Configuration;
using Microsoft.DVP.Configuration.Applications;
using Microsoft.DVP.Configuration.Applications.Start;
using Microsoft.DVP.Configuration.Common;
using Microsoft.DVP.DCVT;


namespace Microsoft.DVP.DeviceConfiguration.Tests
{
    /// <summary>
    /// All work happens in the constructor, and the constructor is the only public member, so
    /// creating an instance runs every selected check once against the given configuration and log.
    /// </summary>
    public class TestCases
    {
        /// <summary>
        /// The Test returned by the log in the constructor. Every check method attaches its
        /// Testcase to it, so it must be set before the first check is called.
        /// </summary>
        private Test CurrentTest;
        /// <summary>
        /// Source of every inventory, OS, machine and CSUP value the checks read; this class only
        /// reads from it.
        /// </summary>
        private Configuration.SystemConfiguration SystemConfig;
        /// <summary>
        /// Log that receives one Requirement per check through AddRequirement; test cases are
        /// attached through CurrentTest rather than directly to the log.
        /// </summary>
        private Logwriter logfile;
        /// <summary>
        /// Built once in the constructor and shared by every check. Its
        /// ClassifyApplicationOwnership result, together with the out Exemption, decides which list
        /// or dictionary each item is placed in.
        /// </summary>
        private AppClassificationEngine appClassifier;

        /// <summary>
        /// Read by OfficeInstalled_2020 and LogFailureOnWrongOfficeInstallType, where it turns a
        /// missing click-to-run install or a disallowed install family from a failure into a pass.
        /// </summary>
        bool isChinaExemptSystem;
        /// <summary>
        /// Copied from the CSUP file once; only the constructor reads it, to choose between the two
        /// groups of checks.
        /// </summary>
        int ProgramYear;

        public TestCases(Configuration.SystemConfiguration SystemConfig, Logwriter logfile)
        {
            this.SystemConfig = SystemConfig;
            this.logfile = logfile;

            // The exclusion file path is the SourceDataDirectory global setting joined with the
            // ExclusionFilename test setting. The engine receives both the loaded document and
            // SystemConfig, and every later classification in this class goes through this one
            // instance.
            appClassifier = new AppClassificationEngine(EncryptedResource.LoadEncryptedXmlDocument(Path.Combine(RuntimeConfig.GetGlobalConfigSettingAsString(GlobalConfigSetting.SourceDataDirectory), RuntimeConfig.GetTestConfigSettingAsString("ExclusionFilename"))), this.SystemConfig);
            // Both conditions must hold, and the year test uses the same threshold that selects
            // OfficeInstalled_2020, so the flag can only be true on the path where it is read.
            isChinaExemptSystem = RuntimeConfig.IsCommandLineFlagSet(CommandLineFlag.IsCSUPSourceFromChina) && SystemConfig.CSUPFile.DeviceConfigProgramYear >= 2020;

            // Set the program year for use in this test class.
            ProgramYear = SystemConfig.CSUPFile.DeviceConfigProgramYear;


            // The value returned by AddTest, not the locally created Test, is stored, and every
            // check adds its test case to that returned object.
            CurrentTest = logfile.AddTest(new Test("Installed Applications", "This test validates the requirements for preinstalled applications."));

            // Older program years run the All Apps ratio, the required-app check and the older
            // office rule; later years run only the click-to-run office rule. The pinning, taskbar
            // and desktop checks below run in both cases.
            if (ProgramYear < 2020)
            {
                AllAppsCheck();

                LinkedInInstalled();
                OfficeInstalled_Pre2020();

            }
            else
            {
                OfficeInstalled_2020();
            }



            // All three are called with their default parameters, so the Start tile ratio of 0.75
            // with a bypass of 2, the taskbar limit of 1 and the desktop limit of 1 come from here
            // rather than from runtime settings.
            PinnedAppsCheck_v1();
            TaskbarCheck();
            DesktopCheck();
        }

        /// <summary>
        /// Sorts every All Apps Win32 and UWP entry by ownership, writes each group to the test
        /// case, and then judges the share of third-party UWP apps among the third-party apps that
        /// count. Third-party Win32 entries with the same shortcut target are merged so one program
        /// with several entries counts once. Content files, shell links, web links and unknown
        /// items are only listed; unknown items add warnings, and none of them enter the ratio. The
        /// method ends with exactly one pass or one failure.
        /// </summary>
        private void AllAppsCheck()
        {
            // This test iterates over all Win32 applications on the system, and checks the publisher string to see if it was published by Microsoft.  
            //     Any item published by Microsoft will not count towards the ratio
            // To compute the ratio, we'll use the number of 3rd party UWP apps, divided by the total number of 3rd party applications

            float reqUWPPercentage, UWPPercentage;

            // Starts at zero but is always replaced from the Win32BypassLimit test setting before
            // it is used.
            int Win32BypassLimit = 0;

            Requirement req = logfile.AddRequirement("Preinstalled Applications.", "The preinstalled Microsoft Store Applications on the Start Menu All Applications list must be equal to or higher than the requirements defined in program agreement.");
            Testcase tc = CurrentTest.AddTestCase(new Testcase(req, "Win32/UWP App Ratio in All Apps", "Verifies that the number of modern and legacy applications contained in the All Apps section of the Start Menu meet the program requirements."));

            Exemption exemption;            // transient variable used toindicate exemption reason

            int appCount;                   // transient app count

            List<UWPApplication> MicrosoftAppsUWP = new List<UWPApplication>();     // Microsoft UWP apps that don't count in the ratio
            List<UWPApplication> ThirdPartyUWP = new List<UWPApplication>();        // 3rd party UWP apps that count in the ratio

            List<Win32Application> MicrosoftAppsWin32 = new List<Win32Application>();  // Microsoft Win32 apps that don't count in the ratio
            List<Win32Application> ThirdPartyWin32 = new List<Win32Application>();     // 3rd party Win32 apps that count in the ratio

            Win32Application dupApp;  // This is used to average out the duplicate uninstall entries created by the installers
                                        // This program keeps track of the unique applicaitons and then a list of the duplicates
            Dictionary<Win32Application, List<Win32Application>> ThirdPartyWin32Dups = new Dictionary<Win32Application, List<Win32Application>>(); // Key is the unique record
                                                                                                                                                   // Value is a list of all duplicates
            Dictionary<Win32Application, Exemption> ThirdPartyWin32exempt = new Dictionary<Win32Application, Exemption>();   //Win32 applications that are exempt from the ratio



            // A counted third-party Win32 total at or under this value passes without computing
            // the ratio. Example: with a limit of 5, five counted Win32 apps pass even when no
            // third-party UWP app exists.
            Win32BypassLimit = RuntimeConfig.GetTestConfigSettingAsInt32("Win32BypassLimit");

            // Read as a fraction; the P format shows it as a percentage through the shared format
            // provider, so a setting of 0.5 is printed as fifty percent.
            reqUWPPercentage = RuntimeConfig.GetTestConfigSettingAsSingle("ReqUWPPercentage");
            tc.AddMessage(new Message("The minimum percentage of 3rd party UWP apps for this period is {0}.", new MessageParameter("ReqUWPPercentage", reqUWPPercentage.ToString("P", Utilities.GetFormatProvider()))));
            tc.AddMessage(new Message("If there are fewer than {0} Win32 apps, then the UWP app percentage does not apply.", new MessageParameter("Win32BypassLimit", Win32BypassLimit)));


            // Loop through all the Win32 apps, and add the apps to 1 of 3 lists
            // If the app is a 3rd party app that we want to count in the ratio, add it to 'ThirdPartyWin32' (duplicates go to 'ThirdPartyWin32Dups')
            // If the app is exempt and does not count in the ratio, add it to 'ThirdPartyWin32exempt'
            // If the app is a Microsoft app, add it to 'MicrosoftAppsWin32'
            foreach (Win32Application win32app in SystemConfig.AppInventory.StartMenu.AllApps.Win32Applications)
            {
                // The out exemption is only kept when the result is Exempt; for the other outcomes
                // it is overwritten on the next call without being read.
                AppClassificationEngine.ApplicationOwnershipType ownership = appClassifier.ClassifyApplicationOwnership(win32app, AppClassificationEngine.ApplicationLocation.AllApps, out exemption);

                switch (ownership)
                {
                    case AppClassificationEngine.ApplicationOwnershipType.Microsoft:
                        MicrosoftAppsWin32.Add(win32app);
                        break;
                    // Third-party entries are merged by shortcut TargetLocation, compared
                    // case-insensitively with the invariant culture. The first entry seen for a
                    // target stays in ThirdPartyWin32, and each later one is appended to the list
                    // keyed by that first entry. Example: three entries whose targets differ only
                    // in letter case give one counted app and two listed duplicates.
                    case AppClassificationEngine.ApplicationOwnershipType.ThirdParty:
                        // first see if this exists in the dup dictionary
                        if ((dupApp = ThirdPartyWin32.Where(x => string.Equals(x.AppShortcut.TargetLocation, win32app.AppShortcut.TargetLocation, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault()) != null)
                        {
                            // see if the key record has been entered into the dup dictionary

                            if (!ThirdPartyWin32Dups.ContainsKey(dupApp))
                            {
                                // The key list is created on the first duplicate only, so
                                // ContainsKey later tells exactly which counted apps had
                                // duplicates merged into them.
                                ThirdPartyWin32Dups.Add(dupApp, new List<Win32Application>());
                            }

                            // dupApp is the object already stored in ThirdPartyWin32, so the
                            // dictionary key and the counted entry are the same instance, which
                            // the report loop relies on.
                            ThirdPartyWin32Dups[dupApp].Add(win32app);
                        }
                        else
                        {
                            // Only the first entry for each target reaches this list, so its Count
                            // is the Win32 figure used both in the bypass test and in the ratio.
                            ThirdPartyWin32.Add(win32app);
                        }
                        break;
                    case AppClassificationEngine.ApplicationOwnershipType.Exempt:
                        // Exempt entries skip the target merge, so each exempt entry is listed
                        // separately with its own exemption.
                        ThirdPartyWin32exempt.Add(win32app, exemption);
                        break;
                }
            }

            // Empty messages act as blank separator lines between report sections throughout this
            // class.
            tc.AddMessage(new Message(""));
            tc.AddMessage(new Message("\n " +
                                      "                   WIN32 Applications  \n "));

            // - now deal with the Microsoft Win32 applications that don't count    
            tc.AddMessage(new Message("The following [{0}] Win32 applications were identified as belonging to Microsoft, and do not count in the ratio", new MessageParameter("MicrosoftWin32AppCount", MicrosoftAppsWin32.Count)));
            // Numbering restarts at 1 for every list, and the index is padded to two characters so
            // entries up to 99 line up.
            appCount = 1;
            foreach (Win32Application app in MicrosoftAppsWin32)
            {
                tc.AddMessage(new Message("\t{0}: {1}",
                                               new MessageParameter("AppIndex", appCount.ToString(Utilities.GetFormatProvider()).PadLeft(2, ' ')),
                                               new MessageParameter("MicrosoftWin32AppName", app.ApplicationName),
                                               new MessageParameter("MicrosoftWin32AppID", app.AppID)));
                appCount += 1;
            }

            tc.AddMessage(new Message(""));
            tc.AddMessage(new Message("The following {0} Win32 applications were identified as being 3rd party, and count in the ratio:", new MessageParameter("ThirdPartyWin32AppCount", ThirdPartyWin32.Count)));
            // An empty counted list does not end the method; the exempt, UWP and other sections
            // are still written, and with a bypass limit of zero or more the final step takes the
            // bypass pass.
            if (ThirdPartyWin32.Count == 0)
            {
                tc.AddMessage(new Message("\tThere were no third party Win32 applications detected (there may still be exempt 3rd party applications)."));
            }
            else
            {
                appCount = 1;
                foreach (Win32Application app in ThirdPartyWin32)
                {
                    tc.AddMessage(new Message("\t{0}: {1}",
                                              new MessageParameter("AppIndex", appCount.ToString(Utilities.GetFormatProvider()).PadLeft(2, ' ')),
                                              new MessageParameter("ThirdPartyWin32AppName", app.ApplicationName),
                                              new MessageParameter("ThirdPartyWin32AppID", app.AppID)));
                    // The lookup uses the same object stored in ThirdPartyWin32, so it finds the
                    // duplicates merged into this entry; entries without duplicates print no note.
                    if (ThirdPartyWin32Dups.ContainsKey(app))
                    {
                        tc.AddMessage(new Message("\t\tNote:  The folowing duplicate applications were detected (and do not count):"));
                        foreach (Win32Application duplicateApp in ThirdPartyWin32Dups[app])
                        {
                            tc.AddMessage(new Message("\t\t\t{0}", new MessageParameter("ThirdPartyDuplicateAppName", duplicateApp.ApplicationName)));
                        }
                    }

                    appCount += 1;
                }
            }

            tc.AddMessage(new Message(""));
            tc.AddMessage(new Message("The following {0} Win32 applications were identified as being 3rd party, but are on an exemption list.  These items do not count in the ratio:", new MessageParameter("ThirdPartyExemptWin32AppCount", ThirdPartyWin32exempt.Count)));
            if (ThirdPartyWin32exempt.Count == 0)
            {
                tc.AddMessage(new Message("\tThere were no exempt third party Win32 applications detected"));
            }
            else
            {
                appCount = 1;
                foreach (Win32Application app in ThirdPartyWin32exempt.Keys)
                {
                    tc.AddMessage(new Message("\t{0}: {1}",
                                              new MessageParameter("AppIndex", appCount.ToString(Utilities.GetFormatProvider()).PadLeft(2, ' ')),
                                              new MessageParameter("ThirdPartyExemptWin32AppName", app.ApplicationName),
                                              new MessageParameter("ThirdPartyExemptWin32AppID", app.AppID)));
                    // The stored exemption is checked for null next; when it is null only the name
                    // line is written for that app.
                    exemption = ThirdPartyWin32exempt[app];
                    if (exemption != null)
                    {
                        tc.AddMessage(new Message("\t\tExemptionID: {0}", new MessageParameter("ExemptionID", exemption.ExemptionID.ToString(Utilities.GetFormatProvider()))));
                        tc.AddMessage(new Message("\t\tExemption Message: {0}", new MessageParameter("ExemptionMessage", exemption.ExemptionMessage ?? "")));
                        // A missing expiration prints [None]; otherwise the date uses a
                        // month-day-year pattern with the shared format provider.
                        tc.AddMessage(new Message("\t\tExemption Expiration: {0}", new MessageParameter("ExemptionExpiration", exemption.ExpirationDate.HasValue ? exemption.ExpirationDate.Value.ToString("MM-dd-yyyy", Utilities.GetFormatProvider()) : "[None]")));
                    }
                    appCount += 1;
                }
            }

            // - now deal with 3rd party and Microsoft UWP apps that don't count
            // Iterate over all UWP apps, and add them to the list
            foreach (UWPApplication app in SystemConfig.AppInventory.StartMenu.AllApps.UWPApplications)
            {
                // UWP apps are classified at the same All Apps location as the Win32 apps, but
                // they are not merged by target, so every third-party UWP entry counts.
                AppClassificationEngine.ApplicationOwnershipType ownership = appClassifier.ClassifyApplicationOwnership(app, AppClassificationEngine.ApplicationLocation.AllApps, out exemption);

                switch (ownership)
                {
                    case AppClassificationEngine.ApplicationOwnershipType.Microsoft:
                        MicrosoftAppsUWP.Add(app);
                        break;
                    case AppClassificationEngine.ApplicationOwnershipType.ThirdParty:
                        ThirdPartyUWP.Add(app);
                        break;
                    // Exempt UWP apps are dropped from both the ratio and the report, whereas
                    // exempt Win32 apps above are listed with their exemption details.
                    case AppClassificationEngine.ApplicationOwnershipType.Exempt:
                        // Do nothing with exempt applications
                        break;
                }
            }

            tc.AddMessage(new Message(""));
            tc.AddMessage(new Message("\n " +
                                      "                   UWP Applications  \n "));
            // - now deal with the Microsoft UWP applications that don't count    
            tc.AddMessage(new Message("The following {0} UWP applications were identified as belonging to Microsoft, and do not count in the ratio:", new MessageParameter("MicrosoftUWPAppCount", MicrosoftAppsUWP.Count)));
            appCount = 1;
            foreach (UWPApplication app in MicrosoftAppsUWP)
            {
                tc.AddMessage(new Message("\t{0}: {1}",
                                              new MessageParameter("AppIndex", appCount.ToString(Utilities.GetFormatProvider()).PadLeft(2, ' ')),
                                              new MessageParameter("MicrosoftUWPAppName", app.ApplicationName),
                                              new MessageParameter("MicrosoftUWPAppID", app.AppID)));
                appCount += 1;
            }

            tc.AddMessage(new Message(""));

            tc.AddMessage(new Message("The following [{0}] UWP applications were identified as being 3rd party, and count in the ratio:", new MessageParameter("ThirdPartyUWPAppCount", ThirdPartyUWP.Count)));
            if (ThirdPartyUWP.Count == 0)
            {
                tc.AddMessage(new Message("\tThere were no third party UWP applications detected."));
            }
            else
            {
                appCount = 1;
                foreach (UWPApplication app in ThirdPartyUWP)
                {
                    tc.AddMessage(new Message("\t{0}: {1}",
                                              new MessageParameter("AppIndex", appCount.ToString(Utilities.GetFormatProvider()).PadLeft(2, ' ')),
                                              new MessageParameter("ThirdPartyUWPAppName", app.ApplicationName),
                                              new MessageParameter("ThirdPartyUWPAppID", app.AppID)));
                    appCount += 1;
                }
            }

            tc.AddMessage(new Message(""));
            tc.AddMessage(new Message("\n " +
                                      "                   Content Files  \n "));
            tc.AddMessage(new Message("The following items were identified as content files, and do not count in the ratio:"));
            // Each of these four category lists may be null; a null or empty list prints a single
            // none-detected line instead of items.
            List<ContentFileApplication> iContentFiles = SystemConfig.AppInventory.StartMenu.AllApps.ContentFileApplications;
            if (iContentFiles == null || iContentFiles.Count == 0)
            {
                tc.AddMessage(new Message("\tThere were no content files detected"));
            }
            else
            {
                foreach (ContentFileApplication item in iContentFiles)
                {
                    tc.AddMessage(new Message("\tItem Name:  {0}",
                                  new MessageParameter("ContentFileName", item.ApplicationName)));
                }
            }

            tc.AddMessage(new Message(""));
            tc.AddMessage(new Message("\n " +
                                      "                   Shell Links  \n "));
            tc.AddMessage(new Message("The following items were identified as shell links, and do not count in the ratio:"));
            List<ShellLinkApplication> iShellLinks = SystemConfig.AppInventory.StartMenu.AllApps.ShellLinkApplications;
            if (iShellLinks == null || iShellLinks.Count == 0)
            {
                tc.AddMessage(new Message("\tThere were no shell links detected"));
            }
            else
            {
                foreach (ShellLinkApplication item in iShellLinks)
                {
                    tc.AddMessage(new Message("\tItem Name:  {0}",
                                  new MessageParameter("ShellLinkName", item.ApplicationName)));
                }
            }

            tc.AddMessage(new Message(""));
            tc.AddMessage(new Message("\n " +
                                      "                   Web Links  \n "));
            tc.AddMessage(new Message("The following items were identified as web links, and do not count in the ratio:"));
            List<WeblinkApplication> iWebLinks = SystemConfig.AppInventory.StartMenu.AllApps.WeblinkApplications;
            if (iWebLinks == null || iWebLinks.Count == 0)
            {
                tc.AddMessage(new Message("\tThere were no web links detected"));
            }
            else
            {
                foreach (WeblinkApplication item in iWebLinks)
                {
                    tc.AddMessage(new Message("\tItem Name:  {0}",
                                  new MessageParameter("WebLinkName", item.ApplicationName)));
                }
            }

            tc.AddMessage(new Message(""));
            tc.AddMessage(new Message("\n " +
                                      "                   Unknown Items  \n "));
            tc.AddMessage(new Message("The following items were identified as unknown links, and do not count in the ratio:"));
            tc.AddMessage(new Message("Note:  Any item on this list will show up as a warning, as they are unexpected."));
            List<UnknownApplication> iUnknownLinks = SystemConfig.AppInventory.StartMenu.AllApps.UnknownApplications;
            if (iUnknownLinks == null || iUnknownLinks.Count == 0)
            {
                tc.AddMessage(new Message("\tThere were no unknown items detected"));
            }
            else
            {
                foreach (UnknownApplication item in iUnknownLinks)
                {
                    // Each unknown item adds a Warning rather than a Message, so the test case can
                    // pass the ratio and still carry warnings.
                    tc.AddWarning(new Warning("\tItem Name:  {0}",
                                  new MessageParameter("UnknownItem", item.ApplicationName)));
                }
            }

            tc.AddMessage(new Message(""));
            //Win32Bypass is the limit of Win32 applications on the system that we'll ignore and not include it in the test
            if (ThirdPartyWin32.Count <= Win32BypassLimit)
            {
                // Reaching this pass skips the percentage entirely: it is neither computed nor
                // printed, and the UWP count plays no part.
                tc.AddPass(new Pass("The are [{0}] 3rd party Win32 applications that count in the ratio.  This is less than or equal to the current bypass limit of [{1}].",
                                  new MessageParameter("ThirdPartyWin32AppCount", ThirdPartyWin32.Count),
                                  new MessageParameter("Win32BypassLimit", Win32BypassLimit)));
            }
            else
            {
                // Share of counted third-party UWP apps among all counted third-party apps.
                // Example: 3 UWP and 5 Win32 give 3 / 8 = 0.375. This branch runs only when the
                // Win32 count exceeds the limit, so with a limit of zero or more the denominator
                // is at least 1.
                UWPPercentage = Convert.ToSingle(ThirdPartyUWP.Count) / (Convert.ToSingle(ThirdPartyUWP.Count) + ThirdPartyWin32.Count);

                tc.AddMessage(new Message("Found [{0}] 3rd party Win32 applications, and [{1}] 3rd party UWP applications.  The calculated UWP percentage is [{2}].",
                                          new MessageParameter("ThirdPartyWin32AppCount", ThirdPartyWin32.Count.ToString(Utilities.GetFormatProvider())),
                                          new MessageParameter("ThirdPartyUWPAppCount", ThirdPartyUWP.Count.ToString(Utilities.GetFormatProvider())),
                                          new MessageParameter("ThirdPartyUWPPercentage", UWPPercentage.ToString("P", Utilities.GetFormatProvider()))));
                // Equality passes: with a required value of 0.375, the example above passes, and 2
                // UWP with 5 Win32, about 0.286, fails.
                if (UWPPercentage >= reqUWPPercentage)
                {
                    tc.AddPass(new Pass("The installed UWP app percentage of {0} is greater than or equal to the required percentage of [{1}].",
                                              new MessageParameter("ThirdPartyUWPPercentage", UWPPercentage.ToString("P", Utilities.GetFormatProvider())),
                                              new MessageParameter("ReqUWPPercentage", reqUWPPercentage.ToString("P", Utilities.GetFormatProvider()))));
                }
                else
                {
                    tc.AddFailure(new Failure("The installed UWP app percentage of [{0}] is less than the required percentage of [{1}].",
                                              new MessageParameter("ThirdPartyUWPPercentage", UWPPercentage.ToString("P", Utilities.GetFormatProvider())),
                                              new MessageParameter("ReqUWPPercentage", reqUWPPercentage.ToString("P", Utilities.GetFormatProvider()))));
                }

            }


        }


        /// <summary>
        /// Lists desktop items by ownership and fails when third-party Win32NonPersistedApp and
        /// WebLink items together exceed win32OrWebsiteLimit, which the constructor leaves at its
        /// default of 1. Content files, shell links, unknown items, UWP apps and exempt items are
        /// reported but never counted, so the method ends with exactly one pass or one failure.
        /// </summary>
        private void DesktopCheck(int win32OrWebsiteLimit = 1)
        {
            Requirement req = logfile.AddRequirement("Application Pinning",
                                                     "Aside from the placement of One (1) Non-Microsoft Store Application or web shortcut on the desktop, Company may only pin Microsoft Store Applications to taskbar, desktop and Start Menu Company Group. ");
            Testcase tc = CurrentTest.AddTestCase(new Testcase(req, "Desktop items", "Verifies that the items placed on the desktop meet the program requirements."));

            List<Configuration.Applications.Application> ThirdPartyDeskItems = new List<Configuration.Applications.Application>();
            List<Configuration.Applications.Application> MicrosoftDeskItems = new List<Configuration.Applications.Application>();

            // Exempt desktop items only feed the third-party total printed below; they are never
            // listed one by one in this check.
            Dictionary<Configuration.Applications.Application, Configuration.Common.Exemption> ThirdPartyDeskItemsExempt = new Dictionary<Configuration.Applications.Application, Configuration.Common.Exemption>();
            Configuration.Common.Exemption exemption;

            List<Configuration.Applications.Application> Win32OrWebsite;


            // Get a list of all of the desktop items
            foreach (Configuration.Applications.Application app in SystemConfig.AppInventory.Desktop.UserDesktopApps)
            {
                // The Desktop location is passed to the engine here, while the other checks pass
                // AllApps, PinnedApps or Taskbar for their own items.
                AppClassificationEngine.ApplicationOwnershipType ownership = appClassifier.ClassifyApplicationOwnership(app, AppClassificationEngine.ApplicationLocation.Desktop, out exemption);

                switch (ownership)
                {
                    case AppClassificationEngine.ApplicationOwnershipType.Microsoft:
                        MicrosoftDeskItems.Add(app);
                        break;
                    case AppClassificationEngine.ApplicationOwnershipType.ThirdParty:
                        ThirdPartyDeskItems.Add(app);
                        break;
                    case AppClassificationEngine.ApplicationOwnershipType.Exempt:
                        ThirdPartyDeskItemsExempt.Add(app, exemption);
                        break;
                }
            }

            // The limit is printed before any list so the report states it even when the desktop
            // holds no items.
            tc.AddMessage(new Message("The limit of Win32 applications or website shortcuts on the desktop for this period is [{0}].", new MessageParameter("DesktopLimit", win32OrWebsiteLimit)));

            tc.AddMessage(new Message(""));
            tc.AddMessage(new Message("The following [{0}] desktop items were identified as belonging to Microsoft, and do not count against the limit:", new MessageParameter("MicrosoftDesktopCount", MicrosoftDeskItems.Count)));
            if (MicrosoftDeskItems.Count == 0)
            {
                tc.AddMessage(new Message("\tThere were no Microsoft items on the desktop."));
            }
            else
            {
                foreach (Configuration.Applications.Application app in MicrosoftDeskItems)
                {
                    tc.AddMessage(new Message("\t{0}", new MessageParameter("MicrosoftDesktopItem", app.ApplicationName)));
                }
            }

            // Print a summary of the 3rd party app inventory
            tc.AddMessage(new Message(""));
            // The total includes exempt items, so it can exceed the sum of the category lists that
            // follow.
            tc.AddMessage(new Message("There were a total of [{0}] 3rd party items on the desktop", new MessageParameter("Desktop3rdPartyCount", ThirdPartyDeskItems.Count + ThirdPartyDeskItemsExempt.Count)));

            // Get a list of each app state
            // For each of these, we can deal or ignore as they don't count
            WriteDesktopAppCategoryThatDoesntCount(tc, ThirdPartyDeskItems.Where(x => x.AppType == ApplicationType.ContentFile).ToList(), "content file");
            WriteDesktopAppCategoryThatDoesntCount(tc, ThirdPartyDeskItems.Where(x => x.AppType == ApplicationType.ShellLink).ToList(), "shell link");
            WriteDesktopAppCategoryThatDoesntCount(tc, ThirdPartyDeskItems.Where(x => x.AppType == ApplicationType.UnknownLink).ToList(), "unknown");
            // Win32NonPersistedApp and WebLink are left out of these not-counted lists because
            // they form the counted set collected next.
            WriteDesktopAppCategoryThatDoesntCount(tc, ThirdPartyDeskItems.Where(x => x.AppType == ApplicationType.UWPApp).ToList(), "UWP");

            tc.AddMessage(new Message(""));
            // Only third-party Win32NonPersistedApp and WebLink items count toward the limit.
            // Example: one web link and one Win32 shortcut give a count of 2, which fails against
            // the default limit of 1.
            Win32OrWebsite = ThirdPartyDeskItems.Where(x => x.AppType == ApplicationType.Win32NonPersistedApp || x.AppType == ApplicationType.WebLink).ToList();
            tc.AddMessage(new Message("\tThe following [{0}] desktop items were identified as Win32 or website shortcuts, and count against the limit:", new MessageParameter("ThirdPartyCount", Win32OrWebsite.Count)));
            if (Win32OrWebsite.Count == 0)
            {
                tc.AddMessage(new Message("\t\tThere were no 3rd party Win32 or website items on the desktop."));
            }
            else
            {
                // Counted items are numbered from 1 with two-character padding, while the category
                // lists above print names only.
                int appCount = 1;
                foreach (Configuration.Applications.Application item in Win32OrWebsite)
                {
                    tc.AddMessage(new Message("\t\t{0}: {1}", new MessageParameter("AppIndex", appCount.ToString(Utilities.GetFormatProvider()).PadLeft(2, ' ')),
                                              new MessageParameter("AppName", item.ApplicationName)));
                    appCount += 1;
                }
            }


            //Win32OrWebsiteLimit is the limit of Win32 items or web shortcuts on the desktop that we'll ignore and not include it in the test
            if (Win32OrWebsite.Count > win32OrWebsiteLimit)
            {
                // The limit is inclusive: a count equal to it takes the pass branch below, so one
                // item passes against the default limit of 1.
                tc.AddFailure(new Failure("There are [{0}] Win32 or website items on the desktop, which exceeds the limit of [{1}]",
                                  new MessageParameter("DesktopCount", Win32OrWebsite.Count),
                                  new MessageParameter("DesktopLimit", win32OrWebsiteLimit)));
            }
            else
            {
                tc.AddPass(new Pass("There are [{0}] Win32 or website items on the desktop, which is less than or equal to the limit of [{1}].",
                                  new MessageParameter("DesktopCount", Win32OrWebsite.Count),
                                  new MessageParameter("DesktopLimit", win32OrWebsiteLimit)));
            }



        }

        /// <summary>
        /// Writes a header with the item count and the friendly type name for one category of
        /// third-party desktop items, then either a none-found line or one line per item name. It
        /// only adds messages and never a pass or failure, so these categories cannot change the
        /// desktop result.
        /// </summary>
        private void WriteDesktopAppCategoryThatDoesntCount(Testcase testCase, List<Configuration.Applications.Application> deskItems, string AppTypeFriendly)
        {
            // Print a summary of the application possibilites
            testCase.AddMessage(new Message(""));

            testCase.AddMessage(new Message("\tThe following [{0}] items were identified as third party {1}, and do not count against the limit:",
                     new MessageParameter("DesktopItemsCount", deskItems.Count),
                     new MessageParameter("AppType", AppTypeFriendly)));
            if (deskItems.Count == 0)
            {
                testCase.AddMessage(new Message("\t\tThere were no pinned {0} items found.", new MessageParameter("AppType", AppTypeFriendly)));
            }
            else
            {
                foreach (Configuration.Applications.Application app in deskItems)
                {
                    testCase.AddMessage(new Message("\t\t{0}", new MessageParameter("AppName", app.ApplicationName)));
                }
            }
        }

        /// <summary>
        /// Passes at once when the CSUP date is on or after the cutoff. Otherwise it logs the SKU
        /// flags and locale, passes for an ineligible locale and for SKUs that are neither Home nor
        /// Pro or that report Workstation, and fails only a Home or Pro non-Workstation system
        /// where IsLinkedInInstalled is false. Each path adds exactly one pass or failure.
        /// </summary>
        private void LinkedInInstalled()
        {
            Testcase tc;

            Requirement req = logfile.AddRequirement("LinkedIn",
                                                     "2.6.(a): (a)\tPreinstall the LinkedIn Microsoft Store Application and maintain its tile pinning within the Microsoft Group on the Start menu on Windows 10 Home, Windows 10 Home S, Windows 10 Pro and Windows 10 Pro S in the LinkedIn Eligible Locale. The LinkedIn Microsoft Store Application is not required to be preinstalled on Windows 10 Pro for Workstations. For clarity, Company must maintain the tile location in the Microsoft Group of the Start menu, only if the application is pinned to the Start Menu by the application installation. If the LinkedIn tile is not pinned to the Microsoft Group of the Start menu during application installation, Company is not required to add it to the pinned tiles ");
            tc = CurrentTest.AddTestCase(new Testcase(req, "LinkedIn is Installed", "Verify that LinkedIn is installed"));

            //LinkedIn is no longer required after the cutoff date
            DateTime CSUPDate = SystemConfig.CSUPFile.CSUPDate;
            // ParseDateString returns a nullable DateTime; the lifted >= comparison below is false
            // when the value is null, in which case the check goes on to the SKU and locale tests.
            DateTime? CutoffDate = Utilities.ParseDateString("04/01/2019");
            if (CSUPDate >= CutoffDate)
            {
                tc.AddPass(new Pass("LinkedIn pre-install is no longer required as of May 1st, 2019."));
                return;
            }
            tc.AddMessage(new Message("LinkedIn is required for Windows 10 Home and Professional (except Workstation) editions"));

            tc.AddMessage(new Message("Current edition of Windows is {0}", new MessageParameter("OSSku", SystemConfig.OSInfo.OperatingSystemSKU.OSProductType)));


            // The casts assume each nullable SKU flag has a value. All three are read and logged
            // before the locale test, so they appear in the report even when the locale ends the
            // check.
            bool IsHomeSKU = (bool)SystemConfig.OSInfo.OperatingSystemSKU.IsHomeSKU;
            bool IsProSKU = (bool)SystemConfig.OSInfo.OperatingSystemSKU.IsProfessionalSKU;
            bool IsWorkstationSKU = (bool)SystemConfig.OSInfo.OperatingSystemSKU.IsWorkstationSKU;


            // Both helpers run before any early return, but the installed result is only written
            // once the locale is found eligible.
            bool isLinkedinstalled = IsLinkedInInstalled();
            bool isLinkedInLocale = IsLinkedInEligibleLocale();

            tc.AddMessage(new Message("\tIs Home SKU: {0}", new MessageParameter("IsHomeSKU", IsHomeSKU)));
            tc.AddMessage(new Message("\tIs Professional SKU: {0}", new MessageParameter("IsProSKU", IsProSKU)));
            tc.AddMessage(new Message("\tIs Workstation SKU: {0}", new MessageParameter("IsWorkstationSKU", IsWorkstationSKU)));
            tc.AddMessage(new Message(""));
            tc.AddMessage(new Message("\tIs LinkedIn supported on this locale: {0}", new MessageParameter("IsSupportedLocale", isLinkedInLocale)));
            // An ineligible locale passes regardless of SKU or whether the app is present.
            if (!isLinkedInLocale)
            {
                tc.AddPass(new Pass("LinkedIn is not supported on this locale, and therefore is not required to be installed."));
                return;
            }


            tc.AddMessage(new Message("\tIs LinkedIn installed: {0}", new MessageParameter("IsLinkedInstalled", isLinkedinstalled)));

            // Required only when the SKU is Home or Pro and not Workstation. Example: a Pro system
            // that also reports Workstation takes the else branch and passes without the app.
            if ((IsHomeSKU || IsProSKU) && !IsWorkstationSKU)
            {
                if (isLinkedinstalled)
                {
                    tc.AddPass(new Pass("LinkedIn is installed on a Windows SKU that requires it."));
                }
                else
                {
                    tc.AddFailure(new Failure("LinkedIn is not installed on a Windows SKU that requires it."));
                }
            }
            else
            {
                tc.AddPass(new Pass("This Windows SKU does not require LinkedIn to be installed."));
            }
        }

        /// <summary>
        /// Returns true when any All Apps UWP AppID matches the pattern as a regular expression,
        /// which here means containing that text. The match is case-sensitive by default, and Win32
        /// entries are not searched.
        /// </summary>
        private bool IsLinkedInInstalled()
        {
            // If "LinkedIn is found, return true"
            return SystemConfig.AppInventory.StartMenu.AllApps.UWPApplications.Where(x => Regex.IsMatch(x.AppID, "LinkedIn")).Count() > 0;

        }

        /// <summary>
        /// Upper-cases the OS language name and its parent's name and returns true when either
        /// equals an entry of the comma-separated LinkedInEligibleLocales setting. Entries are
        /// compared exactly as split, with no trimming or case change, so they only match when
        /// stored in upper case without spaces around the commas. A listed parent name is enough
        /// even when the full name is not listed.
        /// </summary>
        private bool IsLinkedInEligibleLocale()
        {
            // This ToUpper uses the current culture, unlike IsOfficeExemptLocale, which passes the
            // shared format provider.
            string OSLanguageName = SystemConfig.OSInfo.OSLanguage.Name.ToUpper();
            //"Parent" language may be nil
            string OSLanguageParentName = (SystemConfig.OSInfo.OSLanguage.Parent == null) ? OSLanguageName : SystemConfig.OSInfo.OSLanguage.Parent.Name.ToUpper();
            //Check for these in the LinkedInEligibleLocales list
            foreach (string LinkedInLanguage in RuntimeConfig.GetTestConfigSettingAsString("LinkedInEligibleLocales").Split(','))
            {
                // Either name matching returns true at once; only when no entry matches either
                // name does the loop fall through to false.
                if (LinkedInLanguage == OSLanguageName)
                {
                    return true;
                }

                if (LinkedInLanguage == OSLanguageParentName)
                {
                    return true;
                }
            }
            return false;

        }

        /// <summary>
        /// Older office rule. A click-to-run install passes; without one, mobile systems are judged
        /// by screen size, then a single small fixed disk allows any install, and otherwise a Win32
        /// or UWP install passes. A second result follows that fails when more than one install
        /// family is present, so apart from the two early returns the test case ends with two
        /// results.
        /// </summary>
        private void OfficeInstalled_Pre2020()
        {
            Testcase tc;

            // Get a list of all the office instances on the system
            List<OfficeApp> OfficeInstancesWin32, OfficeInstancesUWP, OfficeInstancesMobile, OfficeInstancesWin32C2R;
            int OfficeInstanceCount = 0;

            // HomeAndMore and Office365 kinds are filtered out of the Win32, UWP and click-to-run
            // lists, so they neither satisfy the requirement nor count as an install family; the
            // mobile list is used as it comes.
            OfficeInstancesWin32 = SystemConfig.AppInventory.OfficeApps.Win32OfficeApps.Where(x => x.AppKind != OfficeApplication.HomeAndMore && x.AppKind != OfficeApplication.Office365).ToList();
            OfficeInstancesUWP = SystemConfig.AppInventory.OfficeApps.UWPOfficeApps.Where(x => x.AppKind != OfficeApplication.HomeAndMore && x.AppKind != OfficeApplication.Office365).ToList();
            OfficeInstancesMobile = SystemConfig.AppInventory.OfficeApps.MobileOfficeApps;
            OfficeInstancesWin32C2R = SystemConfig.AppInventory.OfficeApps.Win32C2ROfficeApps.Where(x => x.AppKind != OfficeApplication.HomeAndMore && x.AppKind != OfficeApplication.Office365).ToList();

            // Bounds for the mobile screen rule: a diagonal under 9.9 needs a mobile install, 9.9
            // up to but not including 10.3 accepts any install, and 10.3 or more falls through to
            // the disk and Win32/UWP rules.
            double MobileMinimumScreenSize = 9.9;
            double MobileMaximumScreenSize = 10.3;
            double? ScreenSizeInInches = null;
            // Compared with <= against the Size of the only fixed disk; the message below reports
            // both values as bytes, so a disk exactly at the limit still qualifies.
            ulong SingleDiskBypassLimit = 32000000000;       //if a system has 1 fixed disk equal to or smaller than this, then allow Mobile Office installations

            bool IsMobile;

            Requirement req = logfile.AddRequirement("Office",
                                                     "Preinstall Office Product either with or without an Office perpetual or Office 365 subscription license");
            tc = CurrentTest.AddTestCase(new Testcase(req, "Office is Installed", "Verify that the required version of Office is installed"));

            // The mobile flag and screen size are gathered before the locale exemption, although
            // only the path without a click-to-run install reads them.
            IsMobile = SystemConfig.MachineInformation.SystemEnclosure.IsMobileSystem;

            // Get display info
            WmiMonitorBasicDisplayParams disp = SystemConfig.MachineInformation.Monitors
                                                .Where(x => x.MonitorDiagonalSizeIn.HasValue)
                                                .OrderByDescending(x => x.MonitorDiagonalSizeIn)
                                                .FirstOrDefault();
            // The largest monitor with a known diagonal is chosen; when no monitor reports one,
            // the size stays null, which later leads to a warning on mobile systems.
            if (disp != null)
            {
                ScreenSizeInInches = disp.MonitorDiagonalSizeIn;
            }

            // An exempt locale passes and returns before any install is listed, counted or checked
            // for mixed families.
            if (IsOfficeExemptLocale())
            {
                tc.AddPass(new Pass("System is running a locale that is exempt from the Office installation requirement."));
                return;
            }

            // All four lists empty fails and returns, so neither the listing nor the
            // install-family check runs; later branches can therefore assume at least one install
            // exists.
            if ( (OfficeInstancesWin32.Count + OfficeInstancesUWP.Count + OfficeInstancesMobile.Count + OfficeInstancesWin32C2R.Count) == 0)
            {
                // No Office instances found,  fail and return
                tc.AddFailure(new Failure("There were no Office installations detected on this system."));
                return;
            }

            tc.AddMessage(new Message("\nInstalled Office Applications:\n "));


            // Each non-empty list is printed under its own heading with numbering restarting at 1;
            // empty lists print nothing.
            if (OfficeInstancesWin32C2R.Count > 0)
            {
                tc.AddMessage(new Message(""));
                tc.AddMessage(new Message("\tOffice Win32 Click to Run Applications:"));
                OfficeInstanceCount = 1;
                foreach (OfficeApp office in OfficeInstancesWin32C2R)
                {
                    tc.AddMessage(new Message("\t\t{0}: {1}",
                                  new MessageParameter("OfficeAppIndex", OfficeInstanceCount),
                                  new MessageParameter("OfficeAppName", office.AppKind.ToString())));
                    OfficeInstanceCount += 1;
                }
            }
            if (OfficeInstancesWin32.Count > 0)
            {
                tc.AddMessage(new Message(""));
                tc.AddMessage(new Message("\tOffice Win32 Applications:"));
                OfficeInstanceCount = 1;
                foreach (OfficeApp office in OfficeInstancesWin32)
                {
                    tc.AddMessage(new Message("\t\t{0}: {1}",
                                  new MessageParameter("OfficeAppIndex", OfficeInstanceCount),
                                  new MessageParameter("OfficeAppName", office.AppKind.ToString())));
                    OfficeInstanceCount += 1;
                }
            }
            if (OfficeInstancesUWP.Count > 0)
            {
                tc.AddMessage(new Message(""));
                tc.AddMessage(new Message("\tOffice UWP Applications:"));
                OfficeInstanceCount = 1;
                foreach (OfficeApp office in OfficeInstancesUWP)
                {
                    tc.AddMessage(new Message("\t\t{0}: {1}",
                                  new MessageParameter("OfficeAppIndex", OfficeInstanceCount),
                                  new MessageParameter("OfficeAppName", office.AppKind.ToString())));
                    OfficeInstanceCount += 1;
                }
            }
            if (OfficeInstancesMobile.Count > 0)
            {
                tc.AddMessage(new Message(""));
                tc.AddMessage(new Message("\tOffice Mobile Applications:"));
                OfficeInstanceCount = 1;
                foreach (OfficeApp office in OfficeInstancesMobile)
                {
                    tc.AddMessage(new Message("\t\t{0}: {1}",
                                  new MessageParameter("OfficeAppIndex", OfficeInstanceCount),
                                  new MessageParameter("OfficeAppName", office.AppKind.ToString())));
                    OfficeInstanceCount += 1;
                }
            }

            tc.AddMessage(new Message(""));
            // A click-to-run install passes outright and skips the screen-size and disk rules, but
            // the install-family check further down still runs.
            if (OfficeInstancesWin32C2R.Count > 0)
            {
                tc.AddPass(new Pass("Office Click to Run installation found."));
            }
            else
            {
                // Set as soon as the screen or disk rule writes a result, so only the first rule
                // that applies decides and the final Win32/UWP rule is skipped.
                bool officeResultLogged = false;

                // If the device is mobile, and the display size is between 9.9 and 10.3 inches, then don't require Office C2R.  C2R, Win32 or Mobile is allowed
                if (IsMobile)
                {
                    // A null or zero diagonal only adds a warning and leaves officeResultLogged
                    // false, so the disk rule and then the Win32/UWP rule decide, as they would
                    // for a large screen.
                    if (!ScreenSizeInInches.HasValue || ScreenSizeInInches.Value == 0)
                    {
                        // There was a problem determining the display size
                        tc.AddWarning(new Warning("This is a mobile system, but the test is unable to determine the screen size.  Assuming that the size is greater than 10.1 inches."));
                    }
                    else
                    {
                        // This is a mobile system
                        if (ScreenSizeInInches.Value < MobileMinimumScreenSize)
                        {
                            // Example: a mobile system measuring 8.0 inches lands here and fails
                            // unless a mobile install exists, even when Win32 or UWP installs are
                            // present.
                            tc.AddMessage(new Message("System is a mobile system, and screen size is calculated at {0} inches.  Office Mobile is required.", new MessageParameter("ScreenSize", ScreenSizeInInches.Value)));
                            // It's a display size that is less than 9.9 inches,  Check to see if Office Mobile is installed
                            if (OfficeInstancesMobile.Count == 0)
                            {
                                tc.AddFailure(new Failure("No Office Mobile applications detected."));
                            }
                            else
                            {
                                tc.AddPass(new Pass("Office Mobile installation found."));
                            }

                            officeResultLogged = true;

                        }
                        else if (ScreenSizeInInches.Value < MobileMaximumScreenSize)
                        {
                            // Example: 10.1 inches falls in this band and passes directly; the
                            // empty-inventory return earlier guarantees that at least one install
                            // of some family exists.
                            tc.AddMessage(new Message("System is a mobile system, and screen size is calculated at {0} inches.  Per policy, systems with a screen size of 10.1 inches can use any Office style (UWP, Mobile, Win32).  Due to rounding, this tool will consider any diagonal screen size calcuated between 9.9 inches and 10.3 to be 10.1 inches.", new MessageParameter("ScreenSize", ScreenSizeInInches.Value)));
                            tc.AddPass(new Pass("Office installation found."));
                            officeResultLogged = true;

                        }

                        // Fall through to the single disk check below
                    }
                }

                // If this system has 1 fixed disk in the system, and the size of the disk is <= EXACTLY 32GB in size, ignore this check (true for any system)
                if (!officeResultLogged && SystemConfig.MachineInformation.SystemStorageDevices.FixedDisks.Count == 1 && SystemConfig.MachineInformation.SystemStorageDevices.FixedDisks[0].Size <= SingleDiskBypassLimit)
                {
                    // Reached only when no earlier rule decided and the system has exactly one
                    // fixed disk no larger than SingleDiskBypassLimit; two disks, or one larger
                    // disk, skip it.
                    tc.AddMessage(new Message("System has a single fixed storage device of [{0}] bytes in size.  This is less than or equal to the limit of [{1}] bytes where a system can optionally install Office mobile.",
                                              new MessageParameter("SingleFixedDiskSize", SystemConfig.MachineInformation.SystemStorageDevices.FixedDisks[0].Size),
                                              new MessageParameter("SingleDiskBypassLimit", SingleDiskBypassLimit)));
                    tc.AddPass(new Pass("Office installation found."));
                    officeResultLogged = true;
                }


                //Fall through
                if (!officeResultLogged)
                {
                    // Final rule: any Win32 or UWP install passes, so a system with only mobile
                    // installs fails here. Example: a large-screen mobile system with two fixed
                    // disks and only mobile installs fails.
                    if (OfficeInstancesWin32.Count > 0 || OfficeInstancesUWP.Count > 0)
                    {
                        tc.AddPass(new Pass("Office installation found."));
                    }
                    else
                    {
                        tc.AddFailure(new Failure("No UWP or Win32 Office installations found."));
                    }
                }
            }

            //Need to have just one Office installation type.
            //Count up the number of different Win32/UWP/Mobile installations and if more than one type, throw a failure
            int OfficeInstances = 0;
            // Count Win32 and C2R Win32 These are treated as the same for purposes of this test
            if (OfficeInstancesWin32.Count + OfficeInstancesWin32C2R.Count > 0) OfficeInstances += 1;
            // Example: Win32 plus click-to-run counts as one family and passes the check below,
            // while click-to-run plus a mobile install gives two families and fails.
            if (OfficeInstancesMobile.Count > 0) OfficeInstances += 1;
            if (OfficeInstancesUWP.Count > 0) OfficeInstances += 1;

            // This result is written even after a pass above, so one test case can hold a pass for
            // presence and a failure for mixed families.
            if (OfficeInstances > 1)
            {
                tc.AddFailure(new Failure("More than one type of Office (UWP, Win32, Mobile) installation has been detected.  This is not allowed."));
            }
            else
            {
                tc.AddPass(new Pass("Only one type of Office (UWP, Win32, Mobile) installation has been detected."));
            }


            return;
        }


        /// <summary>
        /// Later office rule: a click-to-run install is required unless isChinaExemptSystem is set,
        /// and each other install family present is reported separately through
        /// LogFailureOnWrongOfficeInstallType. There is no empty-inventory return, no screen or
        /// disk rule and no combined family count. With nothing installed and no exemption, the
        /// result is one failure for click-to-run and one pass for finding no other families.
        /// </summary>
        private void OfficeInstalled_2020()
        {

            Testcase tc;

            // Get a list of all the office instances on the system
            List<OfficeApp> OfficeInstancesWin32, OfficeInstancesUWP, OfficeInstancesMobile, OfficeInstancesWin32C2R;
            int OfficeInstanceCount = 0;

            // The same filters as the older rule apply: HomeAndMore and Office365 kinds are
            // dropped from three lists, while the mobile list is not filtered.
            OfficeInstancesWin32 = SystemConfig.AppInventory.OfficeApps.Win32OfficeApps.Where(x => x.AppKind != OfficeApplication.HomeAndMore && x.AppKind != OfficeApplication.Office365).ToList();
            OfficeInstancesUWP = SystemConfig.AppInventory.OfficeApps.UWPOfficeApps.Where(x => x.AppKind != OfficeApplication.HomeAndMore && x.AppKind != OfficeApplication.Office365).ToList();
            OfficeInstancesMobile = SystemConfig.AppInventory.OfficeApps.MobileOfficeApps;

            OfficeInstancesWin32C2R = SystemConfig.AppInventory.OfficeApps.Win32C2ROfficeApps.Where(x => x.AppKind != OfficeApplication.HomeAndMore && x.AppKind != OfficeApplication.Office365).ToList();

            Requirement req = logfile.AddRequirement("Office",
                                                     "(a)\tPreinstall Office Product, that corresponds to the appropriate Windows release, either with or without an Office perpetual or Office 365 subscription license.");
            tc = CurrentTest.AddTestCase(new Testcase(req, "Office is Installed", "Verify that the required version of Office is installed"));


            // An exempt locale passes and returns before any listing, so the China flag plays no
            // part in that case.
            if (IsOfficeExemptLocale())
            {
                tc.AddPass(new Pass("System is running a locale that is exempt from the Office installation requirement."));
                return;
            }

            tc.AddMessage(new Message("\nInstalled Office Applications:\n "));


            if (OfficeInstancesWin32C2R.Count > 0)
            {
                tc.AddMessage(new Message(""));
                tc.AddMessage(new Message("\tOffice Win32 Click to Run Applications:"));
                OfficeInstanceCount = 1;
                foreach (OfficeApp office in OfficeInstancesWin32C2R)
                {
                    tc.AddMessage(new Message("\t\t{0}: {1}",
                                  new MessageParameter("OfficeAppIndex", OfficeInstanceCount),
                                  new MessageParameter("OfficeAppName", office.AppKind.ToString())));
                    OfficeInstanceCount += 1;
                }
            }
            if (OfficeInstancesWin32.Count > 0)
            {
                tc.AddMessage(new Message(""));
                tc.AddMessage(new Message("\tOffice Win32 Applications:"));
                OfficeInstanceCount = 1;
                foreach (OfficeApp office in OfficeInstancesWin32)
                {
                    tc.AddMessage(new Message("\t\t{0}: {1}",
                                  new MessageParameter("OfficeAppIndex", OfficeInstanceCount),
                                  new MessageParameter("OfficeAppName", office.AppKind.ToString())));
                    OfficeInstanceCount += 1;
                }
            }
            if (OfficeInstancesUWP.Count > 0)
            {
                tc.AddMessage(new Message(""));
                tc.AddMessage(new Message("\tOffice UWP Applications:"));
                OfficeInstanceCount = 1;
                foreach (OfficeApp office in OfficeInstancesUWP)
                {
                    tc.AddMessage(new Message("\t\t{0}: {1}",
                                  new MessageParameter("OfficeAppIndex", OfficeInstanceCount),
                                  new MessageParameter("OfficeAppName", office.AppKind.ToString())));
                    OfficeInstanceCount += 1;
                }
            }
            if (OfficeInstancesMobile.Count > 0)
            {
                tc.AddMessage(new Message(""));
                tc.AddMessage(new Message("\tOffice Mobile Applications:"));
                OfficeInstanceCount = 1;
                foreach (OfficeApp office in OfficeInstancesMobile)
                {
                    tc.AddMessage(new Message("\t\t{0}: {1}",
                                  new MessageParameter("OfficeAppIndex", OfficeInstanceCount),
                                  new MessageParameter("OfficeAppName", office.AppKind.ToString())));
                    OfficeInstanceCount += 1;
                }
            }

            tc.AddMessage(new Message(""));
            tc.AddMessage(new Message("Checking to see if Office Click to Run is installed:"));
            // The China exemption only turns a missing click-to-run install from a failure into a
            // pass; the install listing above is written either way.
            if (OfficeInstancesWin32C2R.Count > 0)
            {
                tc.AddPass(new Pass("Office Click to Run installation found."));
            }
            else if (isChinaExemptSystem)
            {
                tc.AddPass(new Pass("No Office Click to Run installations were found. Systems distributed in the People's Republic of China (excluding Hong Kong and Macau) are exempt from this requirement."));
            }
            else
            {
                tc.AddFailure(new Failure("No Office Click to Run installations were found."));
            }

            tc.AddMessage(new Message("Checking for any Office installations other than Click to Run:"));
            // When any non-click-to-run install exists, each non-empty family adds its own result
            // through the helper, and empty families add nothing.
            if (OfficeInstancesWin32.Count + OfficeInstancesMobile.Count + OfficeInstancesUWP.Count == 0)
            {
                tc.AddPass(new Pass("No other Office installation types were found."));
            }
            else
            {
                LogFailureOnWrongOfficeInstallType(OfficeInstancesWin32, "Win32", tc);
                LogFailureOnWrongOfficeInstallType(OfficeInstancesMobile, "Mobile", tc);
                LogFailureOnWrongOfficeInstallType(OfficeInstancesUWP, "UWP", tc);
            }
        }

        /// <summary>
        /// Adds one result for a non-empty list of a disallowed install family: a pass naming the
        /// exemption when isChinaExemptSystem is set, otherwise a failure naming the family. An
        /// empty list adds nothing, so the caller gets one result per family actually present.
        /// </summary>
        private void LogFailureOnWrongOfficeInstallType(List<OfficeApp> OfficeApps, string OfficeInstallType, Testcase testCase)
        {
            if (OfficeApps.Count > 0)
            {
                if (isChinaExemptSystem)
                {
                    testCase.AddPass(new Pass("Found Office {0} installation.  Only Click to Run Office installations are allowed. Systems distributed in the People's Republic of China (excluding Hong Kong and Macau) are exempt from this requirement.", new MessageParameter("OfficeInstallType", OfficeInstallType)));
                }
                else
                {
                    testCase.AddFailure(new Failure("Found Office {0} installation.  Only Click to Run Office installations are allowed. ", new MessageParameter("OfficeInstallType", OfficeInstallType)));
                }

            }
            return;
        }

        /// <summary>
        /// Same matching as IsLinkedInEligibleLocale, against the comma-separated
        /// OfficeExemptLocales setting: the upper-cased OS language name or its parent's name must
        /// equal an entry exactly.
        /// </summary>
        private bool IsOfficeExemptLocale()
        {
            // Upper-casing uses the shared format provider, so entries in the setting only match
            // when written in upper case without surrounding spaces.
            string OSLanguageName = SystemConfig.OSInfo.OSLanguage.Name.ToUpper(Utilities.GetFormatProvider());
            //"Parent" language may be nil
            string OSLanguageParentName = (SystemConfig.OSInfo.OSLanguage.Parent == null) ? OSLanguageName : SystemConfig.OSInfo.OSLanguage.Parent.Name.ToUpper(Utilities.GetFormatProvider());
            //Check for these in the OfficeExemptLocales list
            foreach (string OfficeExemptLanguage in RuntimeConfig.GetTestConfigSettingAsString("OfficeExemptLocales").Split(','))
            {
                if (OfficeExemptLanguage == OSLanguageName)
                {
                    return true;
                }

                if (OfficeExemptLanguage == OSLanguageParentName)
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Judges third-party Start tiles by area: Store tile units over Store plus Win32 tile
        /// units must reach requiredUWPAppPercentage. Tiles in the Microsoft group are placed with
        /// Microsoft without classification. An early bypass passes when no counted non-Store tile
        /// is larger than 4 units and those tiles number at most bypassLimit. Shell links, content
        /// files, unknown items and exempt tiles are listed only, and the method ends with exactly
        /// one pass or one failure.
        /// </summary>
        private void PinnedAppsCheck_v1(float requiredUWPAppPercentage = .75f, int bypassLimit = 2)
        {
            List<AppTile> MicrosoftApps = new List<AppTile>();
            List<AppTile> ThirdPartyApps = new List<AppTile>();
            List<AppTile> tempAppList;
            Dictionary<AppTile, Exemption> ThirdPartyAppsExempt = new Dictionary<AppTile, Exemption>();
            Exemption exemption;

            // Running sums of TileSizeUnits, added while the Store and Win32 lists are printed;
            // the final ratio depends on those printing loops having run first.
            int ThirdPartyWin32TileSurfaceArea = 0;
            int ThirdPartyStoreTileSurfaceArea = 0;

            int AppCount;

            float UWPAppPercentage;

            Requirement req = logfile.AddRequirement("Application Pinning",
                                                     "2.7.(a).(i)\tNon-Microsoft Store Applications on up to twenty-five (25) percent of the Start Menu Company Group.");
            Testcase tc = CurrentTest.AddTestCase(new Testcase(req, "Applications pinned to Start", "This testcase verifies the ratio of non-Microsoft Store Applications pinned to the Start Menu."));



            // Assign 'Microsoft' if the tile is in the Microsoft group
            // If the tile is not in the Microsoft Group, then we need to classify the application with our engine
            foreach (AppTile tile in SystemConfig.AppInventory.StartMenu.PinnedApps.AllAppTiles)
            {
                // A tile in the Microsoft group is added to MicrosoftApps without asking the
                // engine, whatever application it holds.
                if (tile.IsMicrosoftGroup)
                {
                    MicrosoftApps.Add(tile);
                    continue;
                }
                else
                {
                    // Tiles outside that group are classified by their TileApplication at the
                    // PinnedApps location.
                    AppClassificationEngine.ApplicationOwnershipType ownership = appClassifier.ClassifyApplicationOwnership(tile.TileApplication, AppClassificationEngine.ApplicationLocation.PinnedApps, out exemption);

                    switch (ownership)
                    {
                        case AppClassificationEngine.ApplicationOwnershipType.Microsoft:
                            MicrosoftApps.Add(tile);
                            break;
                        case AppClassificationEngine.ApplicationOwnershipType.ThirdParty:
                            ThirdPartyApps.Add(tile);
                            break;
                        case AppClassificationEngine.ApplicationOwnershipType.Exempt:
                            ThirdPartyAppsExempt.Add(tile, exemption);
                            break;
                    }
                }
            }



            tc.AddMessage(new Message("The minimum percentage of 3rd party UWP apps for this period is {0}.", new MessageParameter("ReqUWPPercentage", requiredUWPAppPercentage.ToString("P", Utilities.GetFormatProvider()))));
            tc.AddMessage(new Message("If there are fewer than {0} Win32 items on medium or smaller tiles, then the UWP app percentage does not apply.", new MessageParameter("Win32BypassLimit", bypassLimit)));

            tc.AddMessage(new Message(""));
            tc.AddMessage(new Message("There were a total of {0} tiles identified as 3rd party pinned to Start.", new MessageParameter("ThirdPartyTileCount", ThirdPartyApps.Count + ThirdPartyAppsExempt.Count)));


            // Filtering by TileAppType splits ThirdPartyApps into the Store, Win32 and not-counted
            // categories; exempt tiles sit in a separate dictionary and never reach these lists.
            tempAppList = ThirdPartyApps.Where(x => x.TileAppType == ApplicationType.UWPApp).ToList();
            tc.AddMessage(new Message(""));
            tc.AddMessage(new Message("\n " +
                                      "                   UWP Applications  \n "));
            tc.AddMessage(new Message("The following {0} tiles were identifed as 3rd party Store Applications:", new MessageParameter("ThirdPartyUWPTileCount", tempAppList.Count)));
            if (tempAppList.Count == 0)
            {
                tc.AddMessage(new Message("\tThere were no third party UWP applications detected."));
            }
            else
            {
                AppCount = 1;
                foreach (AppTile tile in tempAppList)
                {
                    tc.AddMessage(new Message("{0}: {1}",
                        new MessageParameter("AppIndex", AppCount.ToString(Utilities.GetFormatProvider()).PadLeft(2, ' ')),
                        new MessageParameter("AppName", tile.TileApplication.ApplicationName)));
                    tc.AddMessage(new Message("\tGroup Name: {0}",
                        new MessageParameter("GroupName", tile.TileGroupName),
                        new MessageParameter("AppName", tile.TileApplication.ApplicationName)));
                    tc.AddMessage(new Message("\tRelative position: Row:{0} Column:{1}",
                        new MessageParameter("RowPosition", tile.TileRowPosition),
                        new MessageParameter("ColumnPositino", tile.TileColumnPosition)));
                    tc.AddMessage(new Message("\tTile Size: {0}",
                                 new MessageParameter("TileSize", tile.TileSize)));
                    tc.AddMessage(new Message("\tTile Size (units): {0}",
                                 new MessageParameter("TileSizeUnits", tile.TileSizeUnits.Value)));
                    // TileSizeUnits is read with .Value, so each listed Store tile needs a unit
                    // count; this sum becomes the ratio's numerator.
                    ThirdPartyStoreTileSurfaceArea += tile.TileSizeUnits.Value;
                    AppCount += 1;
                }
            }

            tc.AddMessage(new Message(""));
            tc.AddMessage(new Message("\n " +
                                      "                   Win32 Applications  \n "));
            // Only Win32NonPersistedApp tiles are listed and summed here; web links appear later
            // under Items Not Counted.
            tempAppList = ThirdPartyApps.Where(x => x.TileAppType == ApplicationType.Win32NonPersistedApp).ToList();
            tc.AddMessage(new Message("The following {0} tiles were identifed as 3rd party Win32 Applications:", new MessageParameter("ThirdPartyWin32TileCount", tempAppList.Count)));
            if (tempAppList.Count == 0)
            {

                tc.AddMessage(new Message("\tThere were no third party Win32 applications detected."));
            }
            else
            {
                AppCount = 1;
                foreach (AppTile tile in tempAppList)
                {
                    tc.AddMessage(new Message("{0}: {1}",
                        new MessageParameter("AppIndex", AppCount.ToString(Utilities.GetFormatProvider()).PadLeft(2, ' ')),
                        new MessageParameter("AppName", tile.TileApplication.ApplicationName)));
                    tc.AddMessage(new Message("\tGroup Name: {0}",
                        new MessageParameter("GroupName", tile.TileGroupName),
                        new MessageParameter("AppName", tile.TileApplication.ApplicationName)));
                    tc.AddMessage(new Message("\tRelative position: Row:{0} Column:{1}",
                        new MessageParameter("RowPosition", tile.TileRowPosition),
                        new MessageParameter("ColumnPositino", tile.TileColumnPosition)));
                    tc.AddMessage(new Message("\tTile Size: {0}",
                                 new MessageParameter("TileSize", tile.TileSize)));
                    tc.AddMessage(new Message("\tTile Size (units): {0}",
                                 new MessageParameter("TileSizeUnits", tile.TileSizeUnits.Value)));
                    // This sum is the Win32 part of the ratio's denominator. Example: two Win32
                    // tiles of 4 units each give 8.
                    ThirdPartyWin32TileSurfaceArea += tile.TileSizeUnits.Value;
                    AppCount += 1;
                }
            }


            // Exempt tiles are listed only when present, with exemption details when the stored
            // exemption is not null; their units are added to neither sum.
            if (ThirdPartyAppsExempt.Count > 0)
            {
                tc.AddMessage(new Message(""));
                tc.AddMessage(new Message("The following {0} tiles are third party items that are exempted:", new MessageParameter("ThirdPartyExemptCount", ThirdPartyAppsExempt.Count)));
                AppCount = 1;
                foreach (AppTile tile in ThirdPartyAppsExempt.Keys)
                {
                    exemption = ThirdPartyAppsExempt[tile];
                    tc.AddMessage(new Message("{0}: {1}",
                        new MessageParameter("AppIndex", AppCount.ToString(Utilities.GetFormatProvider()).PadLeft(2, ' ')),
                        new MessageParameter("AppName", tile.TileApplication.ApplicationName)));
                    tc.AddMessage(new Message("\tGroup Name: {0}",
                        new MessageParameter("GroupName", tile.TileGroupName),
                        new MessageParameter("AppName", tile.TileApplication.ApplicationName)));
                    tc.AddMessage(new Message("\tRelative position: Row:{0} Column:{1}",
                        new MessageParameter("RowPosition", tile.TileRowPosition),
                        new MessageParameter("ColumnPositino", tile.TileColumnPosition)));
                    tc.AddMessage(new Message("\tTile Size: {0}",
                                 new MessageParameter("TileSize", tile.TileSize)));
                    tc.AddMessage(new Message("\tTile Size (units): {0}",
                                 new MessageParameter("TileSizeUnits", tile.TileSizeUnits.Value)));
                    if (exemption != null)
                    {
                        tc.AddMessage(new Message("\tExemption ID: {0}",
                            new MessageParameter("ExemptionID", exemption.ExemptionID)));
                        tc.AddMessage(new Message("\tExemption Description: {0}",
                            new MessageParameter("ExemptionDescription", exemption.ExemptionMessage)));
                        tc.AddMessage(new Message("\tExemption Expiration: {0}",
                            new MessageParameter("ExemptionExpiration", exemption.ExpirationDate.HasValue ? exemption.ExpirationDate.Value.ToString("MM-dd-yyyy", Utilities.GetFormatProvider()) : "[None]")));
                    }
                    AppCount += 1;
                }
            }


            tc.AddMessage(new Message("\n " +
                                      "                   Items Not Counted in the Ratio  \n "));

            AppCount = 1;
            tc.AddMessage(new Message(""));
            tc.AddMessage(new Message("\tItems identified as belonging to Microsoft:"));
            foreach (AppTile tile in MicrosoftApps)
            {

                // Microsoft tiles with a null or empty name fall back to the AppID, which the
                // third-party lists do not do.
                tc.AddMessage(new Message("\t{0}: {1}",
                    new MessageParameter("AppIndex", AppCount.ToString(Utilities.GetFormatProvider()).PadLeft(2, ' ')),
                    new MessageParameter("AppName", string.IsNullOrEmpty(tile.TileApplication.ApplicationName) ? tile.TileApplication.AppID : tile.TileApplication.ApplicationName)));
                AppCount += 1;
            }



            tempAppList = ThirdPartyApps.Where(x => x.TileAppType == ApplicationType.ShellLink).ToList();
            if (tempAppList.Count > 0)
            {
                AppCount = 1;
                tc.AddMessage(new Message(""));
                tc.AddMessage(new Message("\tItems identified as Shell links (links to folders, etc):"));
                foreach (AppTile tile in tempAppList)
                {

                    tc.AddMessage(new Message("\t{0}: {1}",
                        new MessageParameter("AppIndex", AppCount.ToString(Utilities.GetFormatProvider()).PadLeft(2, ' ')),
                        new MessageParameter("AppName", tile.TileApplication.ApplicationName)));
                    AppCount += 1;
                }
            }


            tempAppList = ThirdPartyApps.Where(x => x.TileAppType == ApplicationType.WebLink).ToList();
            if (tempAppList.Count > 0)
            {
                AppCount = 1;
                tc.AddMessage(new Message(""));
                tc.AddMessage(new Message("\tItems identified as Website shortcuts:"));
                foreach (AppTile tile in tempAppList)
                {

                    tc.AddMessage(new Message("\t{0}: {1}",
                        new MessageParameter("AppIndex", AppCount.ToString(Utilities.GetFormatProvider()).PadLeft(2, ' ')),
                        new MessageParameter("AppName", tile.TileApplication.ApplicationName)));
                    AppCount += 1;
                }
            }


            tempAppList = ThirdPartyApps.Where(x => x.TileAppType == ApplicationType.ContentFile).ToList();

            if (tempAppList.Count > 0)
            {
                AppCount = 1;
                tc.AddMessage(new Message(""));
                tc.AddMessage(new Message("\tItems identified as content files (pdf, chm, etc):"));
                foreach (AppTile tile in tempAppList)
                {

                    tc.AddMessage(new Message("\t{0}: {1}",
                        new MessageParameter("AppIndex", AppCount.ToString(Utilities.GetFormatProvider()).PadLeft(2, ' ')),
                        new MessageParameter("AppName", tile.TileApplication.ApplicationName)));
                    AppCount += 1;
                }
            }

            tempAppList = ThirdPartyApps.Where(x => x.TileAppType == ApplicationType.UnknownLink).ToList();

            if (tempAppList.Count > 0)
            {
                AppCount = 1;
                tc.AddMessage(new Message(""));
                tc.AddMessage(new Message("\tItems identified the tool couldn't identify or categorize:"));
                foreach (AppTile tile in tempAppList)
                {

                    tc.AddMessage(new Message("\t{0}: {1}",
                        new MessageParameter("AppIndex", AppCount.ToString(Utilities.GetFormatProvider()).PadLeft(2, ' ')),
                        new MessageParameter("AppName", tile.TileApplication.ApplicationName)));
                    AppCount += 1;
                }
            }


            //See if the number of non-Store tiles is large enough
            tc.AddMessage(new Message("\n " +
                                     "                   Summary  \n "));
            // The non-Store set used for the bypass and the size counts holds web links as well as
            // Win32 tiles.
            tempAppList = ThirdPartyApps.Where(x => x.TileAppType == ApplicationType.WebLink || x.TileAppType == ApplicationType.Win32NonPersistedApp).ToList();
            // The bypass applies only when no tile in the set exceeds 4 units and at most
            // bypassLimit tiles remain. Example: two 4-unit Win32 tiles with the default limit of
            // 2 pass here, while a single tile above 4 units skips the bypass and goes to the
            // ratio. A tile whose unit count is null matches neither lifted comparison, so it
            // neither blocks the bypass nor counts toward the limit.
            if (tempAppList.Where(x => x.TileSizeUnits > 4).Count() == 0)
            {
                if (tempAppList.Where(x => x.TileSizeUnits <= 4).Count() <= bypassLimit)
                {
                    tc.AddPass(new Pass("The number of non-Store applications is less than or equal to the bypass limit of {0}", new MessageParameter("Win32BypassLimit", bypassLimit)));
                    // Returning here skips the size breakdown and the area ratio, so the bypass
                    // pass is the only result.
                    return;
                }
            }

            // Print the non-store tile sizes
            tc.AddMessage(new Message(""));
            // Size counts group tiles by the TileSize enum, while the printed total is the Win32
            // unit sum gathered earlier.
            tc.AddMessage(new Message("Non-Store Tiles:"));
            tc.AddMessage(new Message("\tSmall: {0}",
            new MessageParameter("NonStoreSmallTileCount", tempAppList.Where(x => x.TileSize == AppTile.PinnedTileSize.Small).Count())));
            tc.AddMessage(new Message("\tMedium: {0}",
            new MessageParameter("NonStoreMediumTileCount", tempAppList.Where(x => x.TileSize == AppTile.PinnedTileSize.Medium).Count())));
            tc.AddMessage(new Message("\tWide: {0}",
            new MessageParameter("NonStoreWideTileCount", tempAppList.Where(x => x.TileSize == AppTile.PinnedTileSize.Wide).Count())));
            tc.AddMessage(new Message("\tLarge: {0}",
            new MessageParameter("NonStoreLargeTileCount", tempAppList.Where(x => x.TileSize == AppTile.PinnedTileSize.Large).Count())));
            tc.AddMessage(new Message("\nTotal tile surface area: {0}",
                new MessageParameter("NonStoreTileSurfaceArea", ThirdPartyWin32TileSurfaceArea)));




            // tempAppList is reused for the Store tiles so the same four size counts can be
            // printed for them.
            tempAppList = ThirdPartyApps.Where(x => x.TileAppType == ApplicationType.UWPApp).ToList();
            tc.AddMessage(new Message(""));
            tc.AddMessage(new Message("Store Tiles:"));
            tc.AddMessage(new Message("\tSmall: {0}",
            new MessageParameter("StoreSmallTileCount", tempAppList.Where(x => x.TileSize == AppTile.PinnedTileSize.Small).Count())));
            tc.AddMessage(new Message("\tMedium: {0}",
            new MessageParameter("StoreMediumTileCount", tempAppList.Where(x => x.TileSize == AppTile.PinnedTileSize.Medium).Count())));
            tc.AddMessage(new Message("\tWide: {0}",
            new MessageParameter("StoreWideTileCount", tempAppList.Where(x => x.TileSize == AppTile.PinnedTileSize.Wide).Count())));
            tc.AddMessage(new Message("\tLarge: {0}",
            new MessageParameter("StoreLargeTileCount", tempAppList.Where(x => x.TileSize == AppTile.PinnedTileSize.Large).Count())));
            tc.AddMessage(new Message("\nTotal tile surface area: {0}",
                new MessageParameter("StoreTileSurfaceArea", ThirdPartyStoreTileSurfaceArea)));


            // The ratio is Store tile area over Store plus Win32 tile area, measured in tile units
            // rather than tile counts. Example: Store tiles of 8 units and Win32 tiles of 4 units
            // give 8 / 12 = 0.667, which fails against 0.75. Both areas are zero when only web links
            // pass the bypass; the Store share is then zero, which fails.
            UWPAppPercentage = (ThirdPartyWin32TileSurfaceArea + ThirdPartyStoreTileSurfaceArea) == 0 ? 0 : Convert.ToSingle(ThirdPartyStoreTileSurfaceArea) / (Convert.ToSingle(ThirdPartyWin32TileSurfaceArea) + ThirdPartyStoreTileSurfaceArea);

            // The requirement is inclusive: a share exactly equal to requiredUWPAppPercentage
            // passes.
            if (UWPAppPercentage < requiredUWPAppPercentage)
            {
                tc.AddFailure(new Failure("The calculated tile area is [{0}], which is less than the requirement of [{1}]",
                                          new MessageParameter("StoreTileSurfacePercentage", UWPAppPercentage.ToString("P", Utilities.GetFormatProvider())),
                                          new MessageParameter("ReqUWPPercentage", requiredUWPAppPercentage.ToString("P", Utilities.GetFormatProvider()))));
            }
            else
            {
                tc.AddPass(new Pass("The calculated tile area is [{0}], which is greater than or equal to the requirement of [{1}]",
                                          new MessageParameter("StoreTileSurfacePercentage", UWPAppPercentage.ToString("P", Utilities.GetFormatProvider())),
                                          new MessageParameter("ReqUWPPercentage", requiredUWPAppPercentage.ToString("P", Utilities.GetFormatProvider()))));

            }


        }

        /// <summary>
        /// Taskbar counterpart of DesktopCheck: classifies pinned taskbar items at the Taskbar
        /// location and fails when more than win32AppLimit third-party Win32NonPersistedApp items
        /// are pinned. Exempt items appear only in the third-party total, and the method ends with
        /// exactly one pass or one failure.
        /// </summary>
        private void TaskbarCheck(int win32AppLimit = 1)
        {
            Requirement req = logfile.AddRequirement("Application Pinning",
                                                     "Aside from the placement of One (1) Non-Microsoft Store Application on the taskbar, Company may only pin Microsoft Store Applications to taskbar, desktop and Start Menu Company Group. ");
            Testcase tc = CurrentTest.AddTestCase(new Testcase(req, "Taskbar pinned items", "Verifies that the items pinned to the taskbar meet the program requirements."));

            List<Configuration.Applications.Application> ThirdPartyTaskbarItems = new List<Configuration.Applications.Application>();
            List<Configuration.Applications.Application> MicrosoftTaskbarItems = new List<Configuration.Applications.Application>();

            Dictionary<Configuration.Applications.Application, Configuration.Common.Exemption> ThirdPartyTaskbarItemsExempt = new Dictionary<Configuration.Applications.Application, Configuration.Common.Exemption>();
            Configuration.Common.Exemption exemption;

            List<Configuration.Applications.Application> Win32;

            // Get a list of all of the taskbar items
            foreach (Configuration.Applications.Application app in SystemConfig.AppInventory.TaskBar.PinnedApplications)
            {
                AppClassificationEngine.ApplicationOwnershipType ownership = appClassifier.ClassifyApplicationOwnership(app, AppClassificationEngine.ApplicationLocation.Taskbar, out exemption);

                switch (ownership)
                {
                    case AppClassificationEngine.ApplicationOwnershipType.Microsoft:
                        MicrosoftTaskbarItems.Add(app);
                        break;
                    case AppClassificationEngine.ApplicationOwnershipType.ThirdParty:
                        ThirdPartyTaskbarItems.Add(app);
                        break;
                    case AppClassificationEngine.ApplicationOwnershipType.Exempt:
                        ThirdPartyTaskbarItemsExempt.Add(app, exemption);
                        break;
                }
            }

            tc.AddMessage(new Message("The limit of Win32 applications pinned to the taskbar for this period is [{0}]", new MessageParameter("TaskbarWin32Limit", win32AppLimit)));

            tc.AddMessage(new Message(""));
            tc.AddMessage(new Message("The following [{0}] pinned items were identified as belonging to Microsoft, and do not count against the limit:", new MessageParameter("MicrosoftTasbarPins", MicrosoftTaskbarItems.Count)));
            if (MicrosoftTaskbarItems.Count == 0)
            {
                tc.AddMessage(new Message("\tThere were no Microsoft items pinned to the taskbar."));
            }
            else
            {
                foreach (Configuration.Applications.Application app in MicrosoftTaskbarItems)
                {
                    tc.AddMessage(new Message("\t{0}", new MessageParameter("MicrosoftPinnedItem", app.ApplicationName)));
                }
            }

            tc.AddMessage(new Message(""));
            tc.AddMessage(new Message("There were a total of [{0}] 3rd party items pinned to the taskbar", new MessageParameter("Taskbar3rdPartyCount", ThirdPartyTaskbarItems.Count + ThirdPartyTaskbarItemsExempt.Count)));

            WriteTaskAppCategoryThatDoesntCount(tc, ThirdPartyTaskbarItems.Where(x => x.AppType == ApplicationType.ContentFile).ToList(), "content file");
            WriteTaskAppCategoryThatDoesntCount(tc, ThirdPartyTaskbarItems.Where(x => x.AppType == ApplicationType.ShellLink).ToList(), "shell link");
            // Web links are reported here as not counted, whereas DesktopCheck counts them against
            // its limit.
            WriteTaskAppCategoryThatDoesntCount(tc, ThirdPartyTaskbarItems.Where(x => x.AppType == ApplicationType.WebLink).ToList(), "website shortcut");
            WriteTaskAppCategoryThatDoesntCount(tc, ThirdPartyTaskbarItems.Where(x => x.AppType == ApplicationType.UnknownLink).ToList(), "unknown");
            WriteTaskAppCategoryThatDoesntCount(tc, ThirdPartyTaskbarItems.Where(x => x.AppType == ApplicationType.UWPApp).ToList(), "UWP");


            tc.AddMessage(new Message(""));

            // Only Win32NonPersistedApp items count. Example: two third-party Win32 pins fail
            // against the default limit of 1, while one passes because the limit is inclusive.
            Win32 = ThirdPartyTaskbarItems.Where(x => x.AppType == ApplicationType.Win32NonPersistedApp).ToList();

            tc.AddMessage(new Message("\tThe following [{0}] pinned items were identified as Win32, and count against the limit:", new MessageParameter("ThirdPartyWin32PinCount", Win32.Count)));
            if (Win32.Count == 0)
            {
                tc.AddMessage(new Message("\t\tThere were no 3rd party Win32 items pinned to the taskbar."));
            }
            else
            {
                int appCount = 1;
                foreach (Configuration.Applications.Application item in Win32)
                {
                    tc.AddMessage(new Message("\t\t{0}: {1}", new MessageParameter("AppIndex", appCount.ToString(Utilities.GetFormatProvider()).PadLeft(2, ' ')),
                                              new MessageParameter("AppName", item.ApplicationName)));
                    appCount += 1;
                }
            }


            //Win32AppLimit is the limit of Win32 items on the taskbar that we'll ignore and not include it in the test
            if (Win32.Count > win32AppLimit)
            {
                // A count equal to the limit takes the pass branch below.
                tc.AddFailure(new Failure("There are [{0}] Win32 items pinned to the taskbar, which exceeds the limit of [{1}]",
                                  new MessageParameter("TaskbarPinCount", Win32.Count),
                                  new MessageParameter("TasbarPinLimit", win32AppLimit)));
            }
            else
            {
                tc.AddPass(new Pass("There are [{0}] Win32 items pinned to the taskbar, which is less than or equal to the limit of [{1}].",
                                  new MessageParameter("TaskbarPinCount", Win32.Count),
                                  new MessageParameter("TasbarPinLimit", win32AppLimit)));
            }



        }

        /// <summary>
        /// Produces the same output as WriteDesktopAppCategoryThatDoesntCount, differing only in
        /// the count parameter's name, for taskbar categories. It adds messages only, so the listed
        /// categories never affect the taskbar pass or failure.
        /// </summary>
        private void WriteTaskAppCategoryThatDoesntCount(Testcase testCase, List<Configuration.Applications.Application> taskItems, string AppTypeFriendly)
        {
            // Print a summary of the application possibilites
            testCase.AddMessage(new Message(""));

            testCase.AddMessage(new Message("\tThe following [{0}] items were identified as third party {1}, and do not count against the limit:",
                     new MessageParameter("TaskItemsCount", taskItems.Count),
                     new MessageParameter("AppType", AppTypeFriendly)));
            if (taskItems.Count == 0)
            {
                testCase.AddMessage(new Message("\t\tThere were no pinned {0} items found.", new MessageParameter("AppType", AppTypeFriendly)));
            }
            else
            {
                foreach (Configuration.Applications.Application app in taskItems)
                {
                    testCase.AddMessage(new Message("\t\t{0}", new MessageParameter("AppName", app.ApplicationName)));
                }
            }
        }

    }
}
