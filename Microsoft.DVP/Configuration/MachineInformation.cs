/*
 * Gathers the hardware part of the snapshot: enclosure, monitors and fixed disks, each starting
 * non-null.
 */
using System.Collections.Generic;

namespace Microsoft.DVP.Configuration
{
    public class MachineInformation
    {
        public SystemEnclosure SystemEnclosure { get; set; } = new SystemEnclosure();

        /// <summary>
        /// One entry per monitor; each can yield a diagonal in inches.
        /// </summary>
        public List<WmiMonitorBasicDisplayParams> Monitors { get; set; } = new List<WmiMonitorBasicDisplayParams>();

        public SystemStorageDevices SystemStorageDevices { get; set; } = new SystemStorageDevices();

    } //class MachineInformation
}
