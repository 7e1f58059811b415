/*
 * Tests AppClassificationEngine's ownership classification two ways: against the encrypted
 * exclusion document in the source data, and against small exclusion documents built in memory.
 * The helpers chain together. Exclusion formats one Exclusion element holding a single rule group.
 * Engine wraps such elements in the AppExclusions and Win32NonPersistedAppExclusions elements and
 * builds an engine from that document. Classify calls ClassifyApplicationOwnership and turns the
 * result into its name, so the cases compare strings. Each engine also gets a SystemConfiguration
 * whose CSUP date is what the exemption cases measure expiration dates against.
 */
using System;
using System.IO;
using System.Xml;
using Microsoft.DVP.Configuration;
using Microsoft.DVP.Configuration.Applications;
using Microsoft.DVP.Configuration.Applications.Start;
using Microsoft.DVP.Configuration.Common;
using Microsoft.DVP.DeviceConfiguration.Tests;
using Xunit;
using static Microsoft.DVP.UnitTests.TestHelpers;
using Location = Microsoft.DVP.DeviceConfiguration.Tests.AppClassificationEngine.ApplicationLocation;

namespace Microsoft.DVP.UnitTests
{
    /// <summary>
    /// The app classifier, with the shipped exclusion file and with exclusion documents given to it directly.
    /// </summary>
    public class ClassificationTests
    {
        /// <summary>
        /// Each constant is one Rule element. T's AppName comparison matches the Win32App("Contoso
        /// Photo") used throughout, F's never matches it, and N uses the operator Resembles. The
        /// cases below expect an ALL group that holds N to fail, so N never counts as a match
        /// there.
        /// </summary>
        private const string T = "<Rule FieldName=\"AppName\" ComparisonOperator=\"Equals\" ComparisonValue=\"Contoso Photo\" />";
        private const string F = "<Rule FieldName=\"AppName\" ComparisonOperator=\"Equals\" ComparisonValue=\"Fabrikam\" />";
        private const string N = "<Rule FieldName=\"AppName\" ComparisonOperator=\"Resembles\" ComparisonValue=\"Contoso\" />";
        /// <summary>
        /// Puts an exclusion in all four locations the tests classify at; passing another AppliesTo
        /// string narrows it.
        /// </summary>
        private const string AllLocations = "AppliesToAllApps=\"true\" AppliesToPinnedApps=\"true\" AppliesToDesktop=\"true\" AppliesToTaskbar=\"true\"";

        /// <summary>
        /// Rules is inserted raw, so it may hold several Rule elements or a nested RuleGroup. Child
        /// goes after the group inside Exclusion, which is where the exemption cases put their
        /// Exemption element. Example: Exclusion("Microsoft", T) gives an Exclusion of type
        /// Microsoft for all locations, wrapping an ANY group that holds T's rule.
        /// </summary>
        private static string Exclusion(string Type, string Rules, string Logic = "ANY", string AppliesTo = AllLocations, string Child = "")
        {
            return String.Format("<Exclusion Type=\"{0}\" {1}><RuleGroup RuleGroupLogic=\"{2}\">{3}</RuleGroup>{4}</Exclusion>", Type, AppliesTo, Logic, Rules, Child);
        }

        /// <summary>
        /// The exclusions are spliced in as raw XML, so an empty string gives a list with no
        /// entries, and malformed input makes LoadXml throw before any engine exists. System
        /// defaults to a fresh NewSystem; cases that need pinned tiles pass their own.
        /// </summary>
        private static AppClassificationEngine Engine(string Win32Exclusions, SystemConfiguration System = null)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<AppExclusions><Win32NonPersistedAppExclusions>" + Win32Exclusions + "</Win32NonPersistedAppExclusions></AppExclusions>");
            return new AppClassificationEngine(doc, System ?? NewSystem("06-15-2021"));
        }

        /// <summary>
        /// Only the ownership value is kept and the exemption out value is dropped, so cases that
        /// check the exemption call the engine directly.
        /// </summary>
        private static string Classify(AppClassificationEngine Engine, Application App, Location Where = Location.AllApps)
        {
            Exemption exemption;
            return Engine.ClassifyApplicationOwnership(App, Where, out exemption).ToString();
        }

        [Fact]
        public void ShippedExclusions_DecryptAndClassMicrosoftApps()
        {
            // The shipped file is encrypted, and the root-name assertion below checks that
            // LoadEncryptedXmlDocument turned it back into the expected document before any
            // classification is asserted.
            XmlDocument doc = EncryptedResource.LoadEncryptedXmlDocument(Path.Combine(SourceDataDirectory, "AppExclusions.xml"));
            AppClassificationEngine engine = new AppClassificationEngine(doc, NewSystem("06-15-2021"));

            Assert.Equal("AppExclusions", doc.DocumentElement.Name);
            Assert.Equal("Microsoft", Classify(engine, Win32App("Word", "© Microsoft Corporation. All rights reserved.")));
            Assert.Equal("ThirdParty", Classify(engine, Win32App("Contoso Photo")));
            // UWP app IDs are classified as well, here at the taskbar location rather than in all
            // apps.
            Assert.Equal("Microsoft", Classify(engine, Uwp("Microsoft.WindowsCalculator_8wekyb3d8bbwe!App"), Location.Taskbar));
            Assert.Equal("ThirdParty", Classify(engine, Uwp("Contoso.Weather_3x7k2mdp1qz8e!App")));
        }

        /// <summary>
        /// Each case builds one Microsoft exclusion from Logic and Rules and classifies Contoso
        /// Photo, so Microsoft means the group matched and ThirdParty means it did not. ANY needs
        /// one matching rule, ALL needs every rule to match, and NONE needs no rule to match. The
        /// last case nests a NONE group holding F inside an ALL group, and the whole matches
        /// because F doesn't.
        /// </summary>
        [Theory]
        [InlineData("ANY", N + F + T, "Microsoft")]
        [InlineData("ANY", F + F, "ThirdParty")]
        [InlineData("ALL", T + T, "Microsoft")]
        [InlineData("ALL", T + F, "ThirdParty")]
        [InlineData("ALL", T + N, "ThirdParty")]
        [InlineData("NONE", F + F, "Microsoft")]
        [InlineData("NONE", F + T, "ThirdParty")]
        [InlineData("ALL", T + "<RuleGroup RuleGroupLogic=\"NONE\">" + F + "</RuleGroup>", "Microsoft")]
        public void RuleGroups_CombineTheirRules(string Logic, string Rules, string Expected)
        {
            Assert.Equal(Expected, Classify(Engine(Exclusion("Microsoft", Rules, Logic)), Win32App("Contoso Photo")));
        }

        [Fact]
        public void FirstMatchingExclusion_DecidesTheOwnership()
        {
            // Both exclusions match Contoso Photo. The 3rdParty one comes first and decides, and
            // its type reads back as ThirdParty rather than 3rdParty.
            Assert.Equal("ThirdParty", Classify(Engine(Exclusion("3rdParty", T) + Exclusion("Microsoft", T)), Win32App("Contoso Photo")));
        }

        /// <summary>
        /// The exemption's expiration date is compared with the system's CSUP date. An expiration
        /// after it, or an empty one, keeps the app Exempt. An earlier one drops the exemption, and
        /// with no other exclusion the app comes out ThirdParty.
        /// </summary>
        [Theory]
        [InlineData("07-01-2021", "Exempt")]
        [InlineData("", "Exempt")]
        [InlineData("06-01-2021", "ThirdParty")]
        public void Exemption_AppliesUntilItExpiresBeforeTheCsupDate(string ExpirationDate, string Expected)
        {
            // The id attribute, the element text and the FollowupEmail attribute are what the
            // engine is expected to hand back in its out value.
            string child = String.Format("<Exemption id=\"EX-7\" FollowupEmail=\"owner@contoso.example\" ExpirationDate=\"{0}\">Trial software</Exemption>", ExpirationDate);
            Exemption exemption;

            string ownership = Engine(Exclusion("Exemption", T, Child: child)).ClassifyApplicationOwnership(Win32App("Contoso Photo"), Location.AllApps, out exemption).ToString();

            Assert.Equal(Expected, ownership);
            // When exempt, the out value must carry all three values read from the element;
            // otherwise it must be null rather than an empty exemption.
            Assert.Equal(Expected == "Exempt" ? "EX-7 Trial software owner@contoso.example" : null,
                         exemption == null ? null : exemption.ExemptionID + " " + exemption.ExemptionMessage + " " + exemption.FollowupEmail);
        }

        [Fact]
        public void Exclusion_AppliesOnlyToTheLocationsItNamesTrue()
        {
            // AppliesToAllApps is written as TRUE in capitals, AppliesToDesktop as false, and the
            // taskbar attribute is left out. Only the all-apps location is expected to match, so
            // the true check ignores case and a missing attribute counts as not applying.
            AppClassificationEngine engine = Engine(Exclusion("Microsoft", T, AppliesTo: "AppliesToAllApps=\"TRUE\" AppliesToDesktop=\"false\""));

            Assert.Equal("Microsoft", Classify(engine, Win32App("Contoso Photo"), Location.AllApps));
            Assert.Equal("ThirdParty", Classify(engine, Win32App("Contoso Photo"), Location.Desktop));
            Assert.Equal("ThirdParty", Classify(engine, Win32App("Contoso Photo"), Location.Taskbar));
        }

        [Fact]
        public void UwpAppPinnedInTheMicrosoftGroup_IsMicrosoftInAllAppsAndStartOnly()
        {
            SystemConfiguration s = NewSystem("06-15-2021");
            // Both apps are pinned in the Microsoft group, but only the UWP tile is expected to
            // change ownership; the Win32 tile stays ThirdParty even in all apps.
            s.AppInventory.StartMenu.PinnedApps.AllAppTiles.Add(Tile(Uwp("Contoso.Weather"), AppTile.PinnedTileSize.Medium, true));
            s.AppInventory.StartMenu.PinnedApps.AllAppTiles.Add(Tile(Win32App("Contoso Photo"), AppTile.PinnedTileSize.Medium, true));
            // With an empty exclusion list, any Microsoft result here can only come from the
            // pinned tiles.
            AppClassificationEngine engine = Engine("", s);

            Assert.Equal("Microsoft", Classify(engine, Uwp("Contoso.Weather"), Location.AllApps));
            Assert.Equal("Microsoft", Classify(engine, Uwp("Contoso.Weather"), Location.PinnedApps));
            // Outside all apps and pinned apps the pin has no effect.
            Assert.Equal("ThirdParty", Classify(engine, Uwp("Contoso.Weather"), Location.Desktop));
            Assert.Equal("ThirdParty", Classify(engine, Win32App("Contoso Photo"), Location.AllApps));
        }

        [Theory]
        [InlineData("AppTargetLocation", "Contains", @"\Contoso Photo.exe", null)]
        [InlineData("AppCommandLineArguments", "Equals", "/quiet", null)]
        [InlineData("FileSystemPath", "EndsWith", "Contoso Photo.lnk", null)]
        [InlineData("AppCopyright", "StartsWith", "Contoso", null)]
        [InlineData("AppID", "Equals", "Contoso Photo", false)]
        [InlineData("OSLanguage", "Equals", "en-US", true)]
        public void EvaluateRule_ReadsAppFields_AndCantEvaluateWhatAUwpAppLacks(string FieldName, string ComparisonOperator, string ComparisonValue, bool? ExpectedForUwpApp)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(String.Format("<Rule FieldName=\"{0}\" ComparisonOperator=\"{1}\" ComparisonValue=\"{2}\" />", FieldName, ComparisonOperator, ComparisonValue));
            // The engine's exclusion list is empty; EvaluateRule is called on a lone Rule element,
            // outside any group.
            AppClassificationEngine engine = Engine("");

            Assert.True(engine.EvaluateRule(doc.DocumentElement, Win32App("Contoso Photo")));
            Assert.Equal(ExpectedForUwpApp, engine.EvaluateRule(doc.DocumentElement, Uwp("Fabrikam.Notes")));
        }

    } //class ClassificationTests
}
