/*
 * AbstractRule is the base for rules that test a ClientInfo and are tied to a PowerSchedule.
 * Identity is the Guid Id, which Equals and GetHashCode use. Copies and new instances are made by
 * reflection on the runtime type. XML serialization writes the common attributes and hands the
 * rest to SubclassReadXml and SubclassWriteXml. Validation goes through IDataErrorInfo over a list
 * of property names. ReadXml looks schedules up in PowerConfiguration.Instance, so that
 * configuration must hold the schedules before rules are read.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using MellaLio.Common;
using MellaLio.Common.IDomain;
using System.ComponentModel;

namespace MellaLio.Server.Rules
{
    [Serializable()]
    public abstract class AbstractRule : IRule, IXmlSerializable, IDataErrorInfo, IModificationInfo
    {
        public abstract void SubclassReadXml(XmlReader reader);
        public abstract void SubclassWriteXml(XmlWriter writer);

        /// <summary>
        /// The runtime type is created through its public parameterless constructor, so every
        /// subclass needs one. The new Guid makes the result unequal to this rule.
        /// </summary>
        public virtual IRule NewInstance(string name)
        {
            AbstractRule rule = (AbstractRule)Activator.CreateInstance(this.GetType());
            rule.Id = Guid.NewGuid();
            rule.Name = name;
            return rule;
        }

        /// <summary>
        /// A virtual method is called from the base constructor, so a subclass override runs before
        /// the subclass constructor body. The list is static, so every rule constructed appends its
        /// names again, into one list shared by all subclasses.
        /// </summary>
        public AbstractRule()
        {
            AddValidatedProperties();
        }

        private Guid _id;
        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        private PowerSchedule _power;
        public PowerSchedule PowerSchedule
        {
            get { return _power; }
            set { _power = value; }
        }

        /// <summary>
        /// Unlike NewInstance, the copy keeps this rule's Id, so it equals the original.
        /// </summary>
        public IRule Copy()
        {
            IRule copy = (IRule)Activator.CreateInstance(this.GetType());
            CopyInto(copy);
            return copy;
        }

        /// <summary>
        /// Subclasses override this to copy their own fields and should call the base for the
        /// common ones.
        /// </summary>
        public virtual void CopyInto(IRule copy)
        {
            copy.Id = this.Id;
            copy.Name = this.Name;
            copy.User = this.User;
            copy.PowerSchedule = this.PowerSchedule;
            copy.ChangeDate = this.ChangeDate;
        }

        #region IXmlSerializable Members


        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// The reader changes only when it is on an element named "Rule". The Id attribute must be
        /// a valid Guid, or construction of the Guid throws.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            XmlNodeType nType = reader.MoveToContent();
            if (nType == XmlNodeType.Element && reader.LocalName == "Rule")
            {
                // Read rule attributes
                decimal version = Convert.ToDecimal(reader["Version"]);
                Id = new Guid(reader["Id"]);
                Name = reader["Name"];
                if (reader["PowerScheduleId"] != null)
                {
                    Guid powerScheduleId = new Guid(reader["PowerScheduleId"]);
                    PowerConfiguration config = PowerConfiguration.Instance;
                    // A schedule id that is not in the current configuration is skipped, so
                    // PowerSchedule keeps its previous value. A fresh rule then has a null
                    // schedule and fails validation.
                    if (config.PowerSchedules.Contains(powerScheduleId))
                    {
                        PowerSchedule = config.PowerSchedules[powerScheduleId];
                    }
                }
                // User is ignored.
                ModificationInfo.ReadModInfo(reader, this);
                SubclassReadXml(reader);
                // This moves one node past wherever SubclassReadXml left the reader.
                reader.Read();
            }
        }

        /// <summary>
        /// Only attributes and subclass content are written here, into the element the caller
        /// already opened. PowerScheduleId is left out when there is no schedule, which matches the
        /// null check in ReadXml.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteAttributeString("Version", "1.0");
            writer.WriteAttributeString("Id", this.Id.ToString());
            writer.WriteAttributeString("Name", this.Name);
            // User is ignored
            if (PowerSchedule != null) writer.WriteAttributeString("PowerScheduleId",
                PowerSchedule.Id.ToString());
            ModificationInfo.WriteModInfo(writer, this);
            SubclassWriteXml(writer);
        }

        #endregion

        #region IDataErrorInfo Members

        /// <summary>
        /// Returning null means no whole-object error, so errors are reported per property through
        /// the indexer.
        /// </summary>
        public string Error
        {
            get { return null; }
        }

        public string this[string columnName]
        {
            get { return GetValidationError(columnName); }
        }

        #endregion

        protected static List<string> ValidatedProperties = new List<string>();

        /// <summary>
        /// IsValid is true only when every listed property returns a null error.
        /// </summary>
        public bool IsValid
        {
            get
            {
                foreach (string propName in ValidatedProperties)
                {
                    if (GetValidationError(propName) != null)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public virtual void AddValidatedProperties()
        {
            ValidatedProperties.Add("Name");
            ValidatedProperties.Add("PowerSchedule");
        }

        /// <summary>
        /// Overrides should fall back to this base method so that the Name and PowerSchedule checks
        /// still apply.
        /// </summary>
        public virtual string GetValidationError(string propertyName)
        {
            if (propertyName == "PowerSchedule" && PowerSchedule == null)
                return "A Power Schedule must be specified";
            else if (propertyName == "Name" &&
                string.IsNullOrEmpty(Name))
                return "Name required";
            return null;
        }


        public abstract bool TestRule(ClientInfo info);

        private string _user;
        public string User
        {
            get { return _user; }
            set { _user = value; }
        }

        private DateTime _changeDate;
        public DateTime ChangeDate
        {
            get { return _changeDate; }
            set { _changeDate = value; }
        }

        /// <summary>
        /// Rules are equal when their Ids match, whatever their other fields.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj != null && obj is AbstractRule)
                return Id.Equals(
                    (((AbstractRule)obj)).Id);
            else
                return false;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
