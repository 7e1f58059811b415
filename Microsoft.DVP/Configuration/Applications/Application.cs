using System.Xml.Serialization;

namespace Microsoft.DVP.Configuration.Applications
{
    /// <summary>
    /// An application or item found on the system.
    /// </summary>
    [XmlInclude(typeof(Win32Application))]
    [XmlInclude(typeof(UWPApplication))]
    [XmlInclude(typeof(ContentFileApplication))]
    [XmlInclude(typeof(ShellLinkApplication))]
    [XmlInclude(typeof(WeblinkApplication))]
    [XmlInclude(typeof(UnknownApplication))]
    public abstract class Application
    {
        public string AppID { get; set; }

        public string ApplicationName { get; set; }

        /// <summary>
        /// The shortcut that starts the application; null for UWP apps.
        /// </summary>
        public Shortcut AppShortcut { get; set; }

        public Shortcut GetShortcut()
        {
            return AppShortcut;
        }

        public abstract ApplicationType AppType { get; }

    } //class Application
}
