using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Microsoft.DVP.Configuration.Applications.Start
{
    /// <summary>
    /// The tiles pinned to Start.
    /// </summary>
    public class PinnedApps
    {
        public List<AppTile> AllAppTiles { get; set; } = new List<AppTile>();

        /// <summary>
        /// The tiles whose application is a UWP app.
        /// </summary>
        [XmlIgnore]
        public List<AppTile> UWPAppTiles
        {
            get { return AllAppTiles.Where(x => x.TileAppType == ApplicationType.UWPApp).ToList(); }
        }

    } //class PinnedApps
}
