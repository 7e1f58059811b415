/*
 * Groups a snapshot's application records by where they were found: Start, desktop, taskbar and
 * Office installs; each part starts non-null.
 */
using Microsoft.DVP.Configuration.Applications.Start;

namespace Microsoft.DVP.Configuration.Applications
{
    public class AppInventory
    {
        public StartMenu StartMenu { get; set; } = new StartMenu();

        public Desktop Desktop { get; set; } = new Desktop();

        public TaskBar TaskBar { get; set; } = new TaskBar();

        public OfficeApps OfficeApps { get; set; } = new OfficeApps();

    } //class AppInventory
}
