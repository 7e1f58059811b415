/*
 * Holds the desktop's applications, of any kind; the list starts empty.
 */
using System.Collections.Generic;

namespace Microsoft.DVP.Configuration.Applications
{
    public class Desktop
    {
        public List<Application> UserDesktopApps { get; set; } = new List<Application>();

    } //class Desktop
}
