/*
 * Keyed collection of PowerSchedule objects indexed by their Id, with XML read and write of
 * PowerSchedule children inside a wrapper element that the caller writes.
 */
using System;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using System.Xml.Schema;
using System.Xml;
using MellaLio.Common;

namespace MellaLio.Server.PowerSchemes
{
    [Serializable]
    public class PowerScheduleCollection : KeyedCollection<Guid,PowerSchedule> ,IXmlSerializable
    {
        #region Overrides of KeyedCollection<Guid,PowerSchedule>

        /// <summary>
        /// Add throws ArgumentException when a schedule with the same Id is already present, so
        /// duplicate Ids in the XML stop the read.
        /// </summary>
        protected override Guid GetKeyForItem(PowerSchedule item)
        {
            
            return item.Id;

        }

        #endregion


    

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {                     

            // False for an empty wrapper or one without PowerSchedule children, leaving the
            // collection empty.
            if (reader.ReadToDescendant("PowerSchedule"))
            {
                // Each PowerSchedule.ReadXml must move the reader past its own element, otherwise
                // this loop would meet the same element again.
                while (reader.MoveToContent() == System.Xml.XmlNodeType.Element && reader.LocalName == "PowerSchedule")
                {
                    PowerSchedule newSchedule = new PowerSchedule();
                    newSchedule.ReadXml(reader);
                    this.Add(newSchedule);
                }
            }

            //Without this the schemes can't read the PowerActions under it node
            reader.Read();

        }

        public void WriteXml(XmlWriter writer)
        {

            foreach (PowerSchedule schedule in this)
            {
                writer.WriteStartElement("PowerSchedule");
                schedule.WriteXml(writer);

                writer.WriteEndElement();
            }

        }

        #endregion
    }
}
