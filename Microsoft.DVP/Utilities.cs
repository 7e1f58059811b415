using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Xml.Xsl;

namespace Microsoft.DVP
{
    internal static class Utilities
    {
        internal static string StringToUpper(string s)
        {
            if (!String.IsNullOrEmpty(s))
                return s.ToUpperInvariant();
            else
                return s;
        } //StringToUpper(string s)

        internal static string RemoveQuotes(string s)
        {
            if (String.IsNullOrEmpty(s))
                return s;

            return s.Trim(@"""".ToCharArray());
        }

        public static CultureInfo Culture_EnUS = new CultureInfo("en-US");

        /// <summary>
        /// Returns the format provider to use when outputing data
        /// for reporting purposes.
        /// </summary>
        /// <returns>Format provider for use on string.Format statements whose output will appear in one of the XML documents</returns>
        public static CultureInfo GetFormatProvider()
        {
            return Utilities.Culture_EnUS;
        } //GetFormatProvider()

        /// <summary>
        /// Compute an MD5 Hash based on the byte array that is passed in.
        /// </summary>
        /// <param name="b">Byte array to be hashed</param>
        /// <returns>128-bit Guid version of the MD5 hash of the byte array</returns>
        internal static Guid GetMD5HashFromBytes(byte[] b)
        {
            MD5 mdx = new MD5CryptoServiceProvider();

            if (b == null)
                return Guid.Empty;

            return new Guid(mdx.ComputeHash(b));

        } //GetMD5HashFromBytes()

        /// <summary>
        /// Compute an MD5 HashGuid based on the string that is passed in.
        /// </summary>
        /// <param name="s">String to be hashed</param>
        /// <returns>128-bit Guid version of the MD5 hash of the string</returns>
        internal static Guid GetMD5HashFromString(string s)
        {
            byte[] ba;

            if (String.IsNullOrEmpty(s))
                return Guid.Empty;

            ba = ASCIIEncoding.ASCII.GetBytes(s);

            return GetMD5HashFromBytes(ba);

        } //GetMD5HashFromString()


        /// <summary>
        /// Build a string containing the hierarchy of an XmlNode.
        /// </summary>
        /// <param name="xNode">XmlNode whose hierarchy needs to be built.</param>
        /// <returns>String containing the XmlNode hierarchy.</returns>
        internal static string GetXmlNodePath(XmlNode xNode)
        {
            string NewPath = "";
            XmlNode xNode1;


            xNode1 = xNode;
            while (xNode1 != null)
            {
                if (xNode1.NodeType != XmlNodeType.Document)
                {
                    NewPath = String.Format(Utilities.GetFormatProvider(), "{0}/{1}", xNode1.Name, NewPath);
                }

                xNode1 = xNode1.ParentNode;
            }

            return NewPath;

        } //GetXmlNodePath()



        /// <summary>
        /// Write an XML element with the given value to the writer passed.
        /// </summary>
        /// <param name="xWriter">XML writer</param>
        /// <param name="NodeName">Name of the element</param>
        /// <param name="NodeValue">Value of the element</param>
        internal static void WriteLeafXmlNodeValue(XmlWriter xWriter, string NodeName, string NodeValue)
        {
            xWriter.WriteStartElement(NodeName);
            xWriter.WriteValue(String.IsNullOrEmpty(NodeValue) ? "" : NodeValue);
            xWriter.WriteEndElement();
        }


        internal static void WriteLeafXmlNodeValue(XmlWriter xWriter, string NodeName, string NodeValue, bool OnlyWriteWhenNotEmpty)
        {
            if (String.IsNullOrEmpty(NodeValue) && OnlyWriteWhenNotEmpty)
                return;

            WriteLeafXmlNodeValue(xWriter, NodeName, NodeValue);
        }


        internal static void WriteLeafXmlNodeValue(XmlElement xParent, string NodeName, string NodeValue, bool OnlyWriteWhenNotEmpty)
        {
            if (String.IsNullOrEmpty(NodeValue) && OnlyWriteWhenNotEmpty)
                return;

            WriteLeafXmlNodeValue(xParent, NodeName, NodeValue);
        }


        internal static void WriteLeafXmlNodeValue(XmlElement xParent, string NodeName, string NodeValue)
        {
            XmlElement el = CreateXmlElement(xParent, NodeName);
            el.InnerText = String.IsNullOrEmpty(NodeValue) ? "" : NodeValue;
        }


        internal static void WriteXmlDictionaryEntry(XmlElement xParent, string Key, string Value)
        {
            XmlElement xDictionaryEntry = CreateXmlElement(xParent, "Item");

            xDictionaryEntry.SetAttribute("Key", Key);
            xDictionaryEntry.SetAttribute("Value", Value);
        }


        internal static string GetXMLAttribute(XmlElement xNode, string AttributeName, string ReplacementIfNotExists)
        {
            if (xNode != null)
                if (xNode.HasAttribute(AttributeName))
                    return xNode.GetAttribute(AttributeName);

            return ReplacementIfNotExists;

        }


        internal static string GetXMLNodeInnerText(XmlNode xNode, string ReplacementIfNotExists)
        {
            return (xNode != null ? xNode.InnerText : ReplacementIfNotExists);
        }

        internal static XmlElement CreateXmlElement(XmlElement xParent, string NodeName)
        {
            XmlElement xe;
            xe = xParent.OwnerDocument.CreateElement(NodeName);
            xParent.AppendChild(xe);

            return xe;
        }

        internal static XmlElement CreateLeafLevelXmlElement(XmlElement xParent, string NodeName, string NodeValue, bool OnlyWriteWhenNotEmpty)
        {
            XmlElement xe = null;


            if (!String.IsNullOrEmpty(NodeValue) || !OnlyWriteWhenNotEmpty)
            {
                xe = xParent.OwnerDocument.CreateElement(NodeName);
                xe.InnerText = NodeValue;
                xParent.AppendChild(xe);
            }

            return xe;
        }



        #region XmlSignature
        /// <summary>
        /// Load an XML document and remove all namespaces and namepace referances that are contained within the document.
        /// </summary>
        /// <param name="XmlFilePath">XML file path.</param>
        /// <returns>XmlDocument that has all namespaces and namespace reference removed.</returns>
        internal static XmlDocument LoadXmlDocumentStrippingNamespaces(string XmlFilePath)
        {
            XmlDocument xmlDoc = new XmlDocument();

            XslCompiledTransform xslt = new XslCompiledTransform();
            StringBuilder sb = new StringBuilder();
            XmlReader xsltReader;
            XmlWriter xmlWT;
            XmlReader xmlRT;

            MemoryStream xsltStream = new MemoryStream(ASCIIEncoding.Unicode.GetBytes(
                     "<?xml version=\"1.0\"?>" +
                     "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\">" +
                     "<xsl:output indent=\"yes\" method=\"xml\" encoding=\"utf-8\" omit-xml-declaration=\"yes\"/>" +
                     "<xsl:template match=\"*\">" +
                     "<xsl:element name=\"{local-name()}\">" +
                     "<xsl:apply-templates select=\"@* | node()\"/>" +
                     "</xsl:element>" +
                     "</xsl:template>" +
                     "<xsl:template match=\"@*\">" +
                     "<xsl:attribute name=\"{local-name()}\">" +
                     "<xsl:value-of select=\".\"/>" +
                     "</xsl:attribute>" +
                     "</xsl:template>" +
                     " <xsl:template match=\"comment() | text() | processing-instruction()\">" +
                     "<xsl:copy/>" +
                     "</xsl:template>" +
                     "</xsl:stylesheet>"));

            xsltReader = XmlReader.Create(xsltStream);

            xmlWT = XmlWriter.Create(sb);
            using (xmlRT = XmlReader.Create(File.OpenRead(XmlFilePath), new XmlReaderSettings { CloseInput = true }))
            {
                xslt.Load(xsltReader);
                xslt.Transform(xmlRT, xmlWT);
            }

            xmlDoc.LoadXml(sb.ToString());

            return xmlDoc;
        } //LoadXmlDocumentStrippingNamespaces()


        /// <summary>
        /// Append one XML document as a child to another XML document.
        /// </summary>
        /// <param name="xParent">XmlElement to which the new document will be appended to</param>
        /// <param name="PathToXmlDocument">The path to the XML document to be loaded.</param>
        internal static XmlElement ImportAndAttachedXmlDocument(XmlElement xParent, string PathToXmlDocument)
        {
            XmlElement xe = null;

            using (Stream s = File.OpenRead(PathToXmlDocument))
            {
                xe = ImportAndAttachedXmlDocument(xParent, s);
            }

            return xe;
        }

        internal static XmlElement ImportAndAttachedXmlDocument(XmlElement xParent, Stream DocumentContent)
        {
            XmlDocument xml = new XmlDocument();
            
            xml.Load(DocumentContent);

            foreach (XmlNode xNode in xml.ChildNodes)
            {
                if (xNode.NodeType == XmlNodeType.Element)
                    return (XmlElement)xParent.AppendChild(xParent.OwnerDocument.ImportNode(xNode, true));
            }

            return null;

        }

        #endregion


        /// <summary>
        /// Returns a nullable DateTime respresentation of a string.  Return null if the String object (DateToParse) is empty or if the DateToParse
        /// cannot be parsed into a valid DateTime object.
        /// </summary>
        /// <param name="DateToParse">String to be parsed into a valid DateTime object.</param>
        internal static DateTime? ParseDateString(string DateToParse)
        {
            string[] ParseFormats = new string[] { "MM-dd-yyyy", "MM/dd/yyyy" };

            if (String.IsNullOrEmpty(DateToParse))
                return null;

            DateTime dt;

            if (DateTime.TryParseExact(DateToParse, ParseFormats, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out dt))
                return dt;
            else
                return null;

        }

        /// <summary>
        /// Convert a binary SYSTEMTIME structure into a UTC DateTime.
        /// </summary>
        /// <param name="SystemTime">Byte array holding the SYSTEMTIME structure.</param>
        /// <returns>The converted DateTime, or DateTime.MinValue if the data cannot be converted.</returns>
        public static DateTime SystemTimeToDateTime(byte[] SystemTime)
        {
            DateTime dt = DateTime.MinValue;

            try
            {
                dt = new DateTime(BitConverter.ToUInt16(SystemTime, 0),
                                  BitConverter.ToUInt16(SystemTime, 2),
                                  BitConverter.ToUInt16(SystemTime, 6),
                                  BitConverter.ToUInt16(SystemTime, 8),
                                  BitConverter.ToUInt16(SystemTime, 10),
                                  BitConverter.ToUInt16(SystemTime, 12),
                                  BitConverter.ToUInt16(SystemTime, 14),
                                  DateTimeKind.Utc);
            }
            catch
            {
            }

            return dt;

        } //SystemTimeToDateTime()

        /// <summary>
        /// Take a stream to a file, search contained binary resources by file name, and
        /// return a stream to the binary data within that files resource section.
        /// </summary>
        /// <param name="AssemblyToSearch">Assembly whose has file resources contained with it.</param>
        /// <param name="FileName">FileName of the resource to be streamed.</param>
        /// <returns>Stream of the binary resource. If resource is not found, return null.</returns>
        internal static Stream GetResourceByFilename(Assembly AssemblyToSearch, string FileName)
        {
            foreach (string s in AssemblyToSearch.GetManifestResourceNames())
            {
                if (s.EndsWith(FileName, StringComparison.InvariantCultureIgnoreCase))
                {
                    return AssemblyToSearch.GetManifestResourceStream(s);
                }
            }

            return null;

        } //GetResourceByFilename


        /// <summary>
        /// Generate a temporary file path name with a specific extention name.
        /// 
        /// Call System.IO.Path.GetExtension to get a string to create a unique temp filename with the 
        /// same extension as another object.
        /// </summary>
        /// <param name="FileExtension">File extension starting with a period</param>
        /// <returns>String of the new temporary filename.  Does not create any files with temporary filename.</returns>
        internal static string GetTempFileWithSpecificExtention(string FileExtension)
        {
            string s;

            do
            {
                s = Path.GetTempFileName();
                File.Delete(s);
                s += FileExtension;
            } while (File.Exists(s));

            return s;

        } //GetTempFileWithSpecificExtention()

        /// <summary>
        /// Verify that the current thread's apartment state matches that which
        /// is passed to this method.
        /// </summary>
        internal static void CheckThreadAppartmentState(ApartmentState RequiredAppartmentState)
        {
            if (Thread.CurrentThread.GetApartmentState() != RequiredAppartmentState)
                throw new Exception("Error: Parent function requires thread appartment state \"" + RequiredAppartmentState.ToString() + "\".  Current thread has appartment state of \"" + Thread.CurrentThread.GetApartmentState().ToString() + "\".");
        }


        /// <summary>
        /// Returns a enumerator to all logical enum values for a given type.
        /// </summary>
        /// <typeparam name="T">Typed object that contains the enum values to be enumerated.</typeparam>
        /// <returns>An enumerator to a collection of values for the typed enum object.</returns>
        public static IEnumerable<T> GetEnumValues<T>()
        {
            return (T[])Enum.GetValues(typeof(T));
        }

    } //class Utilities

}
