namespace Microsoft.DVP.Configuration.Applications
{
    public class Shortcut
    {
        public string TargetLocation { get; set; }

        public string Arguments { get; set; }

        /// <summary>
        /// Path of the shortcut file itself.
        /// </summary>
        public string FileSystemPath { get; set; }

    } //class Shortcut
}
