/*
 * Records only whether the system is a mobile one.
 */
namespace Microsoft.DVP.Configuration
{
    public class SystemEnclosure
    {
        public bool IsMobileSystem { get; set; }

    } //class SystemEnclosure
}
