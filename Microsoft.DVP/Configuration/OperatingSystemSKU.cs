namespace Microsoft.DVP.Configuration
{
    public class OperatingSystemSKU
    {
        /// <summary>
        /// Product type of the Windows edition, e.g. Professional.
        /// </summary>
        public string OSProductType { get; set; }

        public bool? IsHomeSKU { get; set; }

        public bool? IsProfessionalSKU { get; set; }

        public bool? IsWorkstationSKU { get; set; }

    } //class OperatingSystemSKU
}
