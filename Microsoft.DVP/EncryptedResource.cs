/*
 * Loads an XML document and decrypts its XML Encryption content in place with a TripleDES key that
 * is registered under a fixed key name. The path overload opens the file, delegates to the stream
 * overload and closes the file afterward.
 */
using System.IO;
using System.Security.Cryptography;
using System.Xml;
using System.Security.Cryptography.Xml;

namespace Microsoft.DVP
{
    internal class EncryptedResource
    {
        private const string keyName = "Microsoft.DVP.Key";
        /// <summary>
        /// Exactly 24 bytes, the length that TripleDES accepts as a key.
        /// </summary>
        private static readonly byte[] encKey = new byte[] { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0A, 0x0B, 0x0C, 0x0D, 0x0E, 0x0F, 0x10, 0x11, 0x12, 0x13, 0x14, 0x15, 0x16, 0x17, 0x18 };

        /// <summary>
        /// Load an Encrypted XML stream and return a decrypted XmlDocument.
        /// </summary>
        /// <param name="xmlFile">Stream to the encrypted XML file</param>
        /// <returns>Decrypted and parsed XmlDocument</returns>
        internal static XmlDocument LoadEncryptedXmlDocument(Stream xmlFile)
        {
            XmlDocument xmlDoc=new XmlDocument();
            TripleDESCryptoServiceProvider provider = new TripleDESCryptoServiceProvider();            

            xmlDoc.Load(xmlFile);
            provider.Key = encKey;
            EncryptedXml exml = new EncryptedXml(xmlDoc);
			// EncryptedXml resolves the KeyName referenced in the encrypted data through this
			// mapping, so the name in the document must equal keyName.
			exml.AddKeyNameMapping(keyName, provider);
            // The encrypted elements are replaced by their plaintext in the same xmlDoc that is
            // returned.
            exml.DecryptDocument();
            return xmlDoc;
        
        } //LoadEncryptedXmlDocument()

        internal static XmlDocument LoadEncryptedXmlDocument(string FilePath)
        { 
            using (Stream xmlFile = File.OpenRead(FilePath))
            {
                return LoadEncryptedXmlDocument(xmlFile);
            }
        }

    } //class EncryptedResource
}
