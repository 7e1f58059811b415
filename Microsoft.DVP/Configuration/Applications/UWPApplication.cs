/*
 * UWP app records; AppType is UWPApp, the value PinnedApps.UWPAppTiles filters on.
 */
namespace Microsoft.DVP.Configuration.Applications
{
    public class UWPApplication : Application
    {
        public override ApplicationType AppType
        {
            get { return ApplicationType.UWPApp; }
        }

    } //class UWPApplication
}
