/*
 * Holds license key strings and matches a key by comparing parsed License objects rather than raw
 * text. The list is read and written as LicenseKey elements, each with a Value attribute.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System;
namespace MellaLio.Server
{
    /// <summary>
    /// A strongly typed list of license keys that can be serialized
    /// </summary>
    public class LicenseKeys : List<string>, IXmlSerializable
    {
        public bool DetailedContains(string licenseKey)
        {
            try
            {
                // The candidate key is parsed against this machine's name; if parsing throws, the
                // outer catch returns false.
                License check = new License(licenseKey, Environment.MachineName);
                foreach (string keyInList in this)
                {
                    try
                    {
                        // A stored key that fails to parse is skipped, so one bad entry does not
                        // hide later matches.
                        License inList = new License(keyInList, Environment.MachineName);
                        if (inList.Equals(check))
                            return true;
                    }
                    catch (Exception)
                    { }
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            // Reading stops at the first sibling that is not a LicenseKey element, and the final
            // Read moves past the wrapper. A missing Value attribute adds null to the list.
            if (reader.ReadToDescendant("LicenseKey"))
                while (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == "LicenseKey")
                {
                    string licenseKey = reader["Value"];
                    this.Add(licenseKey);
                    reader.Read();
                }
            reader.Read();
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            foreach (string licenseKey in this)
            {
                writer.WriteStartElement("LicenseKey");
                writer.WriteAttributeString("Value", licenseKey);
                writer.WriteEndElement();
            }
        }

        #endregion
    }
}
