// Stand-in for the host program's runtime configuration API (Microsoft.DVP.DCVT), which can't be had here.

namespace Microsoft.DVP.DCVT
{
    /// <summary>
    /// Flags given to the host on its command line as /Name.
    /// </summary>
    public enum CommandLineFlag
    {
        IsCSUPSourceFromChina
    }
}
