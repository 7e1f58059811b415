/*
 * Office editions that an OfficeApp can record as its AppKind.
 */
namespace Microsoft.DVP.Configuration.Applications
{
    public enum OfficeApplication
    {
        HomeAndStudent,
        HomeAndBusiness,
        Professional,
        HomeAndMore,
        Office365
    }
}
