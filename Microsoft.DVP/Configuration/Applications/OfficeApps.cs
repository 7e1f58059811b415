using System.Collections.Generic;

namespace Microsoft.DVP.Configuration.Applications
{
    /// <summary>
    /// The Office installations found on the system, by install type.
    /// </summary>
    public class OfficeApps
    {
        public List<OfficeApp> Win32OfficeApps { get; set; } = new List<OfficeApp>();

        public List<OfficeApp> Win32C2ROfficeApps { get; set; } = new List<OfficeApp>();

        public List<OfficeApp> UWPOfficeApps { get; set; } = new List<OfficeApp>();

        public List<OfficeApp> MobileOfficeApps { get; set; } = new List<OfficeApp>();

    } //class OfficeApps
}
