/*
 * Lists the fixed disks, each with its size in bytes; starts empty.
 */
using System.Collections.Generic;

namespace Microsoft.DVP.Configuration
{
    public class SystemStorageDevices
    {
        public List<FixedDisk> FixedDisks { get; set; } = new List<FixedDisk>();

    } //class SystemStorageDevices
}
