namespace Microsoft.DVP.Configuration.Applications
{
    public class Win32Application : Application
    {
        public string Copyright { get; set; }

        public override ApplicationType AppType
        {
            // Maps to Win32NonPersistedApp, the type that the limit checks count.
            get { return ApplicationType.Win32NonPersistedApp; }
        }

    } //class Win32Application
}
