using Microsoft.DVP.Configuration.Applications;

namespace Microsoft.DVP.Configuration
{
    /// <summary>
    /// Snapshot of a PC's configuration, as the runner hands it to each test item.
    /// </summary>
    public class SystemConfiguration
    {
        public CSUPFile CSUPFile { get; set; } = new CSUPFile();

        public AppInventory AppInventory { get; set; } = new AppInventory();

        public OSInfo OSInfo { get; set; } = new OSInfo();

        public MachineInformation MachineInformation { get; set; } = new MachineInformation();

    } //class SystemConfiguration
}
