/*
 * Record for a content file; its AppType is always ContentFile.
 */
namespace Microsoft.DVP.Configuration.Applications
{
    public class ContentFileApplication : Application
    {
        public override ApplicationType AppType
        {
            get { return ApplicationType.ContentFile; }
        }

    } //class ContentFileApplication
}
