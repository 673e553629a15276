/*
 * Root of the server's power settings: monitor method and admin group as attributes, then power
 * schedules, rules and license keys as child elements, read and written through IXmlSerializable.
 * Each constructor call stores the new object in a static field exposed by Instance, so the most
 * recently constructed configuration is the one other code reaches. ReadXml expects each child's
 * own ReadXml to leave the reader on the next sibling, so the following name checks can match.
 */
using System;
using System.Xml.Serialization;
using MellaLio.Server.Rules;
using System.Xml.Schema;
using System.Xml;
using MellaLio.Server.PowerSchemes;

namespace MellaLio.Server
{
    [Serializable]
    public class PowerConfiguration : IXmlSerializable
    {
        //identifies the object that we will build anyway so it's going to be a singleton
        private static PowerConfiguration _current;

        private RulesSet _rules;
        private PowerScheduleCollection _powerSchedules;
        private LicenseKeys _licenseKeys;

        private string _adminGroup;
        private ClientMonitorMethod _monitorMethod;


        /// <summary>
        /// Starting with empty collections means WriteXml never meets a null child unless a setter
        /// assigns one; the object is stored in _current even when a serializer builds it before
        /// ReadXml fills it.
        /// </summary>
        public PowerConfiguration()
        {
            this.LicenseKeys = new LicenseKeys();
            this.PowerSchedules = new PowerScheduleCollection();
            this.Rules = new RulesSet();
            //2 phase creation
            PowerConfiguration._current = this;
        }


        /// <summary>
        /// Null until a PowerConfiguration has been constructed; each later construction replaces
        /// the object returned here.
        /// </summary>
        public static PowerConfiguration Instance
        {
            get { return PowerConfiguration._current; }
        }

        public RulesSet Rules
        {
            get { return _rules; }
            set { _rules = value; }
        }

        public PowerScheduleCollection PowerSchedules
        {
            get { return _powerSchedules; }
            set { _powerSchedules = value; }
        }

        public LicenseKeys LicenseKeys
        {
            get { return _licenseKeys; }
            set { _licenseKeys = value; }
        }


        public string AdminGroup
        {
            get { return _adminGroup; }
            set { _adminGroup = value; }
        }

        public ClientMonitorMethod MonitorMethod
        {
            get { return _monitorMethod; }
            set { _monitorMethod = value; }
        }


        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            //*********** FIRST WE READ THE ATTRIBUTES ************//
            if (reader["MonitorMethod"] != null)
            {
                // Stored as the enum's integer value, as WriteXml writes it; a non-numeric
                // attribute makes Convert.ToInt32 throw FormatException, while an out-of-range
                // number is cast without error.
                this.MonitorMethod = (ClientMonitorMethod)Convert.ToInt32(reader["MonitorMethod"]);
            }
            else
                this.MonitorMethod = ClientMonitorMethod.None;


            // Null when the attribute is absent.
            this.AdminGroup = reader["AdminGroup"];


            //*********** NOW WE READ OTHER SUB-ELEMENTS ************//

            //Only the children of this element are read, in order, so no rules of other sources
            //are read; when PowerSchedules is missing the reader stays on the next child, and the
            //rules and license keys after it are still read

            if (!reader.IsEmptyElement && reader.Read() && reader.MoveToContent() == XmlNodeType.Element
                && reader.LocalName == "PowerSchedules")
            {
                this.PowerSchedules = new PowerScheduleCollection();
                this.PowerSchedules.ReadXml(reader);
            }

             // When the element was empty the reader never moved, so LocalName is still this
             // element's own name and none of these blocks run, leaving the constructor's empty
             // collections.
             if (reader.LocalName == "Rules")
            {
                this.Rules = new RulesSet();
                this.Rules.ReadXml(reader);
            }            

            if (reader.LocalName == "LicenseKeys")
            {
                this.LicenseKeys = new LicenseKeys();
                this.LicenseKeys.ReadXml(reader);
            }

            // Steps past the end tag, or past the empty element, so the caller's reader continues
            // with whatever follows this configuration.
            reader.Read();


        }

        public void WriteXml(XmlWriter writer)
        {
           
            writer.WriteAttributeString("MonitorMethod", ((int)this.MonitorMethod).ToString());
            writer.WriteAttributeString("AdminGroup", this.AdminGroup);


            // Child order must stay PowerSchedules, Rules, LicenseKeys, because ReadXml tests for
            // them only in this order and may not read one that comes out of sequence.
            writer.WriteStartElement("PowerSchedules");
            this.PowerSchedules.WriteXml(writer);
            writer.WriteEndElement();

            writer.WriteStartElement("Rules");
            this.Rules.WriteXml(writer);
            writer.WriteEndElement();


            writer.WriteStartElement("LicenseKeys");
            this.LicenseKeys.WriteXml(writer);
            writer.WriteEndElement();

            
        }

        #endregion
    }


}
