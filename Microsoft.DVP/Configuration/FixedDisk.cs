namespace Microsoft.DVP.Configuration
{
    public class FixedDisk
    {
        /// <summary>
        /// Size of the disk in bytes.
        /// </summary>
        public ulong Size { get; set; }

    } //class FixedDisk
}
