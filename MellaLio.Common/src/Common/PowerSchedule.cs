using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using System.ComponentModel;
using MellaLio.Common.IDomain;

namespace MellaLio.Common
{
	/// <summary>
	/// An arrangement of PowerScheme objects, to be activated on a daily/weekly basis.
	/// </summary>
	[Serializable]
	public class PowerSchedule : KeyedCollection<Guid, PowerScheme>, IXmlSerializable, IModificationInfo, IDataErrorInfo
	{
		private Guid _id;
		/// <summary>
		/// The unique identifier for this PowerSchedule.
		/// </summary>
		public Guid Id { get { return _id; } set { _id = value; } }

		private string _name;
		/// <summary>
		/// The user-set name for this PowerSchedule.
		/// </summary>
		public string Name { get { return _name; } set { _name = value; } }

		private TimeSpan _updateInterval;
		/// <summary>
		/// The interval of time between the activation of property PowerSchemes.
		/// </summary>
		public TimeSpan UpdateInterval { get { return _updateInterval; } set { _updateInterval = value; } }

		/// <summary>
		/// Builds a new PowerSchedule.
		/// </summary>
		public static PowerSchedule NewInstance(string name)
		{
			var schedule = new PowerSchedule();
			schedule.Name = name;
			schedule.Id = Guid.NewGuid();
			schedule.UpdateInterval = new TimeSpan(1, 0, 0);
			return schedule;
		}

		/// <summary>
		/// Extracts the Id from a PowerScheme item
		/// </summary>
		protected override Guid GetKeyForItem(PowerScheme item) { return item.Id; }

		/// <summary>
		/// Creates a deep copy of the original.
		/// </summary>
		public PowerSchedule Copy()
		{
			var copy = new PowerSchedule();
			this.CopyInto(copy);
			return copy;
		}

		/// <summary>
		/// Creates a deep copy of the original.
		/// </summary>
		public virtual void CopyInto(PowerSchedule copy)
		{
			copy.Id = this.Id;
			copy.Name = this.Name;
			copy.UpdateInterval = this.UpdateInterval;
			copy.User = this.User;
			copy.ChangeDate = this.ChangeDate;
			// Clearing first keeps the target's old schemes out and avoids duplicate-key errors
			// when the same schemes are copied again.
			copy.Clear();
			foreach (var scheme in this) copy.Add(scheme.Copy());
		}

		private string _user;
		/// <summary>
		/// The user that made the last modification to this object.
		/// </summary>
		public string User { get { return _user; } set { _user = value; } }

		private DateTime _changeDate;
		/// <summary>
		/// The last time this object was modified.
		/// </summary>
		public DateTime ChangeDate { get { return _changeDate; } set { _changeDate = value; } }

		public XmlSchema GetSchema() { return null; }

		/// <summary>
		/// Reads an XML element equivalent to this object.
		/// </summary>
		public void ReadXml(XmlReader reader)
		{
			// new Guid throws if the Id attribute is missing or malformed.
			this.Id = new Guid(reader["Id"]);
			this.Name = reader["Name"];
			// If the attribute is missing or unparseable, the out parameter leaves UpdateInterval
			// at TimeSpan.Zero rather than keeping its previous value.
			TimeSpan.TryParse(reader["UpdateInterval"], out _updateInterval);
			ModificationInfo.ReadModInfo(reader, this);
			if (reader.ReadToDescendant("PowerScheme"))
				do
				{
					var child = new PowerScheme();
					child.ReadXml(reader);
					// Add throws if two child schemes share an Id, because the collection is keyed
					// by Id.
					this.Add(child);
				}
				while (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == "PowerScheme");
			// Moves past this element so the caller's reader continues at the next node.
			reader.Read();
		}

		/// <summary>
		/// Writes an XML element equivalent to this object.
		/// </summary>
		public void WriteXml(XmlWriter writer)
		{
			writer.WriteAttributeString("Id", this.Id.ToString());
			writer.WriteAttributeString("Name", this.Name);
			// Round-trips with TimeSpan.TryParse, e.g. one hour is written as "01:00:00".
			writer.WriteAttributeString("UpdateInterval", this.UpdateInterval.ToString());
			ModificationInfo.WriteModInfo(writer, this);
			foreach (var scheme in this)
			{
				writer.WriteStartElement("PowerScheme");
				scheme.WriteXml(writer);
				writer.WriteEndElement();
			}
		}

		public string Error { get { return null; } }

		public string this[string columnName]
		{
			get
			{
				if (columnName == "Name")
				{
					if (String.IsNullOrEmpty(this.Name))
						return CommonStrings.PowerSchedule_NeedName;
				}
				else if (columnName == "Children")
				{
					if (this.Count == 0)
						return CommonStrings.PowerSchedule_NoChildren;
				}
				return null;
			}
		}

		/// <summary>
		/// Only Name makes IsValid false; an empty schedule is still reported as valid.
		/// </summary>
		private string[] ValidatedProperties = { "Name" };
		public bool IsValid
		{
			get
			{
				foreach (var prop in ValidatedProperties)
					if (this[prop] != null)
						return false;
				return true;
			}
		}

		/// <summary>
		/// Compares objects by Id.
		/// </summary>
		public override bool Equals(object obj)
		{
			// Equality depends only on Id, so schedules with different names or schemes but the
			// same Id are equal.
			return obj != null && obj is PowerSchedule ? (obj as PowerSchedule).Id == this.Id : false;
		}

		/// <summary>
		/// Returns Id.GetHashCode().
		/// </summary>
		public override int GetHashCode()
		{
			return this.Id.GetHashCode();
		}
	}
}
