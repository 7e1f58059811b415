using System.Globalization;
using System.Xml.Serialization;

namespace Microsoft.DVP.Configuration
{
    public class OSInfo
    {
        public OperatingSystemSKU OperatingSystemSKU { get; set; } = new OperatingSystemSKU();

        /// <summary>
        /// The OS language.  CultureInfo can't be serialized, so the snapshot holds its name (OSLanguageName).
        /// </summary>
        [XmlIgnore]
        public CultureInfo OSLanguage { get; set; }

        /// <summary>
        /// The OS language's name, such as en-US, as written in the snapshot.
        /// </summary>
        [XmlElement("OSLanguage")]
        public string OSLanguageName
        {
            get { return OSLanguage == null ? null : OSLanguage.Name; }
            set { OSLanguage = value == null ? null : new CultureInfo(value); }
        }

    } //class OSInfo
}
