using System;

namespace Microsoft.DVP.Configuration
{
    /// <summary>
    /// A monitor's image size, in centimetres as the monitor reports it.
    /// </summary>
    public class WmiMonitorBasicDisplayParams
    {
        public int MaxHorizontalImageSize { get; set; }

        public int MaxVerticalImageSize { get; set; }

        /// <summary>
        /// The diagonal in inches, or null when either size is 0.
        /// </summary>
        public double? MonitorDiagonalSizeIn
        {
            get
            {
                if (MaxHorizontalImageSize == 0 || MaxVerticalImageSize == 0)
                    return null;

                return Math.Sqrt((double)MaxHorizontalImageSize * MaxHorizontalImageSize + (double)MaxVerticalImageSize * MaxVerticalImageSize) / 2.54;
            }
        }

    } //class WmiMonitorBasicDisplayParams
}
