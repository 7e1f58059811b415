/*
 * Holds the All Apps list split into one typed list per Application subclass, so the list's type
 * keeps each kind apart; every list starts empty rather than null, so callers can enumerate
 * without checks.
 */
using System.Collections.Generic;

namespace Microsoft.DVP.Configuration.Applications.Start
{
    /// <summary>
    /// The items of the Start menu's All Apps list, by kind.
    /// </summary>
    public class AllApps
    {
        public List<Win32Application> Win32Applications { get; set; } = new List<Win32Application>();

        public List<UWPApplication> UWPApplications { get; set; } = new List<UWPApplication>();

        public List<ContentFileApplication> ContentFileApplications { get; set; } = new List<ContentFileApplication>();

        public List<ShellLinkApplication> ShellLinkApplications { get; set; } = new List<ShellLinkApplication>();

        public List<WeblinkApplication> WeblinkApplications { get; set; } = new List<WeblinkApplication>();

        /// <summary>
        /// Items of no recognised kind go here; their AppType is UnknownLink.
        /// </summary>
        public List<UnknownApplication> UnknownApplications { get; set; } = new List<UnknownApplication>();

    } //class AllApps
}
