/*
 * Record for a shell link; AppType always returns ShellLink for these items.
 */
namespace Microsoft.DVP.Configuration.Applications
{
    public class ShellLinkApplication : Application
    {
        public override ApplicationType AppType
        {
            get { return ApplicationType.ShellLink; }
        }

    } //class ShellLinkApplication
}
