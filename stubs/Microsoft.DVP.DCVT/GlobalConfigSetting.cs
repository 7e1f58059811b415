// Stand-in for the host program's runtime configuration API (Microsoft.DVP.DCVT), which can't be had here.

namespace Microsoft.DVP.DCVT
{
    /// <summary>
    /// Settings that the host sets for every test item.
    /// </summary>
    public enum GlobalConfigSetting
    {
        SourceDataDirectory
    }
}
