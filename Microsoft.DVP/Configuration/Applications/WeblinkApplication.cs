/*
 * Record for a web link; AppType always returns WebLink for these items.
 */
namespace Microsoft.DVP.Configuration.Applications
{
    public class WeblinkApplication : Application
    {
        public override ApplicationType AppType
        {
            get { return ApplicationType.WebLink; }
        }

    } //class WeblinkApplication
}
