/*
 * Holds the applications pinned to the taskbar, of any kind; starts empty.
 */
using System.Collections.Generic;

namespace Microsoft.DVP.Configuration.Applications
{
    public class TaskBar
    {
        public List<Application> PinnedApplications { get; set; } = new List<Application>();

    } //class TaskBar
}
