/*
 * Record for an item of no recognised kind; its AppType is UnknownLink.
 */
namespace Microsoft.DVP.Configuration.Applications
{
    public class UnknownApplication : Application
    {
        public override ApplicationType AppType
        {
            get { return ApplicationType.UnknownLink; }
        }

    } //class UnknownApplication
}
