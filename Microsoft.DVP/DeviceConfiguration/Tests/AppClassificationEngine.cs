/*
 * Decides whether an application counts as Microsoft, third-party or exempt by checking it against
 * exclusion rules held in an XML document. The constructor saves the rules and the system
 * configuration, and builds a set of AppIDs from pinned UWP tiles that are in Microsoft groups.
 * ClassifyApplicationOwnership picks the Exclusion elements for the app's type and location, and
 * evaluates each of their RuleGroups through the recursive ProcessRuleGroup. ProcessRuleGroup
 * combines Rule and nested RuleGroup results with ANY, ALL or NONE logic, and EvaluateRule
 * supplies each single Rule result. If no exclusion matches, the tile set or a ThirdParty default
 * decides.
 */
using Microsoft.DVP.Configuration;
using Microsoft.DVP.Configuration.Applications;
using Microsoft.DVP.Configuration.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Microsoft.DVP.DeviceConfiguration.Tests
{
    class AppClassificationEngine
    {
        internal enum ApplicationOwnershipType
        {
            Microsoft,
            ThirdParty,
            Exempt
        }

        /// <summary>
        /// The set of Microsoft-group AppIDs is built once here, so each later classification needs
        /// only a hash lookup.
        /// </summary>
        internal AppClassificationEngine(XmlDocument xClassificationRules, SystemConfiguration SystemConfig )
        {
            this.xClassificationRules = xClassificationRules;
            this.ruleEvaluator = new RuleEvaluator(SystemConfig);
            this.sysConfig = SystemConfig;

            this.UWPAppsFromMSFTGroups = new HashSet<string>();
            // Only tiles whose IsMicrosoftGroup is true are added, and a repeated AppID is stored
            // once.
            foreach (var x in SystemConfig.AppInventory.StartMenu.PinnedApps.UWPAppTiles.Where(x => x.IsMicrosoftGroup))
            {
                this.UWPAppsFromMSFTGroups.Add(x.TileApplication.AppID);
            }

        } //AppClassificationEngine()

        /// <summary>
        /// Member names are appended to "AppliesTo" to form the XML attribute name, so renaming a
        /// member changes which attribute is read; for example, Taskbar reads AppliesToTaskbar.
        /// </summary>
        public enum ApplicationLocation
        {
            AllApps = 0,
            PinnedApps,
            Desktop,
            Taskbar
        }

        /// <summary>
        /// Returns the Type of the first Exclusion, in document order, that applies to this
        /// location and has a RuleGroup evaluating to true. The exemption out value is set only for
        /// an unexpired Exemption child; otherwise it stays null.
        /// </summary>
        internal AppClassificationEngine.ApplicationOwnershipType ClassifyApplicationOwnership(Application app, ApplicationLocation appLocation, out Exemption exemption)
        {
            // For example, PinnedApps gives "AppliesToPinnedApps".
            string AppliesToThisLocation = String.Format(Utilities.GetFormatProvider(), "AppliesTo{0}", appLocation );
            exemption = null;

            Logger.WriteEntry(String.Format(Utilities.GetFormatProvider(), "Classifying ownership of app [{0}] of type [{1}] in location [{2}]", app.AppID, app.AppType, appLocation), LogLevel.Info);

            // The path is built from AppType, so an app type X reads
            // AppExclusions/XExclusions/Exclusion.
            foreach (XmlElement xe in xClassificationRules.SelectNodes(String.Format(Utilities.GetFormatProvider(), "AppExclusions/{0}Exclusions/Exclusion", app.AppType)))
            {
                if (xe.HasAttribute(AppliesToThisLocation))
                {
                    // A missing attribute, or any value other than a case-insensitive "true",
                    // skips the exclusion.
                    if (String.Compare(xe.GetAttribute(AppliesToThisLocation), "true", StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        foreach (XmlElement xr in xe.SelectNodes("RuleGroup"))
                        {
                            // A null result means the group could not be evaluated, and it is
                            // treated like false here.
                            bool? bExemption = ProcessRuleGroup(xr, app);

                            if (bExemption.HasValue && bExemption.Value)
                            {
                                // The Type is upper-cased so that "3rdParty" and "3RDPARTY" both
                                // match; an unrecognised Type falls out of the switch and the next
                                // RuleGroup is tried.
                                string ExptValue = xe.GetAttribute("Type").ToUpperInvariant();

                                switch (ExptValue)
                                {
                                    case ("EXEMPTION"):

                                        XmlElement xElementExemption = (XmlElement)xe.SelectSingleNode("Exemption");

                                        if (xElementExemption != null)
                                        {
                                            Exemption exptTmp = new Exemption(xElementExemption.GetAttribute("id"), xElementExemption.InnerText, xElementExemption.GetAttribute("FollowupEmail"), xElementExemption.GetAttribute("ExpirationDate"));

                                            // An exemption without an ExpirationDate never
                                            // expires; the continue resumes the RuleGroup loop of
                                            // this same exclusion.
                                            if (exptTmp.ExpirationDate.HasValue)
                                                if (exptTmp.ExpirationDate < this.sysConfig.CSUPFile.CSUPDate)
                                                    continue;  // Exemption has expired.  Do not report as an exemption.  Continue processing the embedding exclusion list.
                                            
                                            exemption = exptTmp;

                                        }

                                        // Exempt is returned even when no Exemption child exists,
                                        // and in that case exemption stays null.
                                        return ApplicationOwnershipType.Exempt;

                                    case ("MICROSOFT"):
                                        return ApplicationOwnershipType.Microsoft;

                                    case ("3RDPARTY"):
                                        return ApplicationOwnershipType.ThirdParty;
                                }

                            }

                        }

                    }
                }
            }

            // Desktop and Taskbar never use the Microsoft-group tile set, so an unmatched app in
            // those locations is always ThirdParty.
            if (appLocation == ApplicationLocation.AllApps ||
                appLocation == ApplicationLocation.PinnedApps )
            {
                if (this.UWPAppsFromMSFTGroups.Contains(app.AppID))
                    return ApplicationOwnershipType.Microsoft;
            }


            // No rule matched, therefore, the application must be 3rd party.
            return ApplicationOwnershipType.ThirdParty;

        } //ClassifyApplicationOwnership()


        /// <summary>
        /// Evaluates children in document order and stops early. ALL returns false at the first
        /// false, ANY returns true at the first true, and NONE returns false at the first true. For
        /// example, ANY with results null, true skips the null and returns true. A missing or
        /// unknown logic value returns null on a null child and otherwise true.
        /// </summary>
        private bool? ProcessRuleGroup(XmlElement xRuleGroup, Application app)
        {
            string RuleLogic = xRuleGroup.GetAttribute("RuleGroupLogic").ToUpperInvariant();

            foreach (XmlElement xr in xRuleGroup.SelectNodes("Rule|RuleGroup"))
            {
                bool? eval;

                if (xr.Name == "RuleGroup")
                {
                    eval = ProcessRuleGroup(xr, app);
                }
                else
                {
                    eval = EvaluateRule(xr, app);
                }

                // Under ALL or NONE, one unevaluable child makes the whole group null.
                if (!eval.HasValue) // Null value means that the rule could not be evaluated.  This is typically due to a bad operator or threshold values not set.
                {
                    if (RuleLogic == "ANY") continue;
                    return null;
                }

                if (eval.Value)
                {
                    if (RuleLogic == "ANY") return true;
                    if (RuleLogic == "NONE") return false;
                    continue;
                }
                else // eval.Value is false
                {
                    if (RuleLogic == "ALL") return false;
                }

            }

            // If we're down here, then it didn't break out at a true value for ANY
            // and it didn't break out at a false value for ALL.  Os, return the opposite,
            // false for ANY and true for ALL... (unless there are no rules to evaluate.)
            if (RuleLogic == "ANY" &&
                xRuleGroup.SelectNodes("Rule|RuleGroup").Count > 0)
            {
                return false;
            } 

            // This is reached by ALL with no false child, by NONE with no true child, and by any
            // group that has no children, all of which count as true.
            return true;

        } //ProcessRuleGroup


        /// <summary>
        /// FieldName is matched case-insensitively. Application fields are read here, and any other
        /// field is passed to RuleEvaluator with only the rule element. Null means the field does
        /// not exist for this app.
        /// </summary>
        public bool? EvaluateRule(XmlElement xRule, Application app)
        {
            string FieldName = xRule.GetAttribute("FieldName");

            switch (FieldName.ToUpperInvariant())
            {
                case ("APPID"):
                        return ruleEvaluator.StringCompare(app.AppID, xRule.GetAttribute("ComparisonValue"), xRule.GetAttribute("ComparisonOperator"));

                case ("APPNAME"):
                    return ruleEvaluator.StringCompare(app.ApplicationName, xRule.GetAttribute("ComparisonValue"), xRule.GetAttribute("ComparisonOperator"));

                case ("APPTARGETLOCATION" ):
                {
                    Shortcut s = app.GetShortcut();

                    if (s == null)
                        return null;

                    return ruleEvaluator.StringCompare(s.TargetLocation, xRule.GetAttribute("ComparisonValue"), xRule.GetAttribute("ComparisonOperator"));
                }

                case ("APPCOMMANDLINEARGUMENTS"):
                {
                    Shortcut s = app.GetShortcut();

                    if (s == null)
                        return null;

                    return ruleEvaluator.StringCompare(s.Arguments, xRule.GetAttribute("ComparisonValue"), xRule.GetAttribute("ComparisonOperator"));
                }


                case ("APPCOPYRIGHT"):
                {
                    // This is an exact type check, so an instance of a type derived from
                    // Win32Application also yields null.
                    Win32Application w32App = (app.GetType() == typeof(Win32Application) ? (Win32Application)app : null);

                    if (w32App == null)
                        return null;

                    return ruleEvaluator.StringCompare(w32App.Copyright, xRule.GetAttribute("ComparisonValue"), xRule.GetAttribute("ComparisonOperator"));
                }
               
                case ("FILESYSTEMPATH"):
                {
                    Shortcut s = app.GetShortcut();

                    if (s == null)
                        return null;

                    return ruleEvaluator.StringCompare(s.FileSystemPath, xRule.GetAttribute("ComparisonValue"), xRule.GetAttribute("ComparisonOperator"));
                }
                default:
                    // The application itself is not passed on, so these rules cannot depend on it.
                    return ruleEvaluator.EvaluateRule(xRule);
            }

        } //EvaluateRule()



        private XmlDocument xClassificationRules;
        private RuleEvaluator ruleEvaluator;
        private SystemConfiguration sysConfig;
        /// <summary>
        /// The null initializer is always replaced by the constructor.
        /// </summary>
        private HashSet<string> UWPAppsFromMSFTGroups = null;

    } //class AppClassificationEngine

}
