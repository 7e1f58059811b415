/*
 * One Office installation, recorded only by its OfficeApplication edition.
 */
namespace Microsoft.DVP.Configuration.Applications
{
    public class OfficeApp
    {
        public OfficeApplication AppKind { get; set; }

    } //class OfficeApp
}
