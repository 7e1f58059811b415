namespace Microsoft.DVP.Configuration.Applications.Start
{
    /// <summary>
    /// A tile pinned to Start.
    /// </summary>
    public class AppTile
    {
        public enum PinnedTileSize
        {
            Small,
            Medium,
            Wide,
            Large
        }

        public Application TileApplication { get; set; }

        /// <summary>
        /// True when the tile is in the Microsoft group of Start.
        /// </summary>
        public bool IsMicrosoftGroup { get; set; }

        public string TileGroupName { get; set; }

        public int TileRowPosition { get; set; }

        public int TileColumnPosition { get; set; }

        public PinnedTileSize TileSize { get; set; }

        public ApplicationType TileAppType
        {
            get { return TileApplication.AppType; }
        }

        /// <summary>
        /// The tile's area in small tiles: 1 for small, 4 for medium, 8 for wide, 16 for large.
        /// </summary>
        public int? TileSizeUnits
        {
            get
            {
                switch (TileSize)
                {
                    case PinnedTileSize.Small:
                        return 1;
                    case PinnedTileSize.Medium:
                        return 4;
                    case PinnedTileSize.Wide:
                        return 8;
                    case PinnedTileSize.Large:
                        return 16;
                    default:
                        return null;
                }
            }
        }

    } //class AppTile
}
