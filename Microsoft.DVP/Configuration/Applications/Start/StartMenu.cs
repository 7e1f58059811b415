/*
 * Pairs Start's All Apps list with its pinned tiles; both start empty.
 */
namespace Microsoft.DVP.Configuration.Applications.Start
{
    public class StartMenu
    {
        public AllApps AllApps { get; set; } = new AllApps();

        public PinnedApps PinnedApps { get; set; } = new PinnedApps();

    } //class StartMenu
}
