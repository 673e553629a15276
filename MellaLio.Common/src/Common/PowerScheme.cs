/*
 * Holds one schedulable power scheme: timeout values for AC and DC power, console-lock and
 * media-sharing behavior, a set of start days and a start time, plus user and change-date info.
 * Equality and hashing use only Id, so copies with different settings still compare equal. XML
 * round-trips as attributes of one element: WriteXml emits every setting and ReadXml parses them
 * back, filling defaults for some missing attributes. Validation through IDataErrorInfo covers
 * Name and StartDays; Error and IsValid both run the same list of property names through the
 * indexer.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;
using MellaLio.Common.IDomain;


namespace MellaLio.Common
{
	/// <summary>
	/// Represents the values from a particular power scheme
	/// </summary>
	[Serializable]
	public class PowerScheme : IPowerScheme, IXmlSerializable, IModificationInfo, System.ComponentModel.IDataErrorInfo
	{
		Guid id;
		string name;
		string description;
		BasedOnScheme basedOn;
		bool isBuiltIn;
		DaysOfWeek startDays;
		DateTime startTime;
		uint acDisplayValue;
		uint acDriveValue;
		uint acSleepValue;
		uint acHibernateValue;
		uint dcDisplayValue;
		uint dcDriveValue;
		uint dcHibernateValue;
		uint dcSleepValue;
		uint acUnattendedSleepValue;
		MediaSharingSleepBehavior mediaSharingSleepBehavior;
		ConsoleLockBehavior acLockConsole;
		ConsoleLockBehavior dcLockConsole;

		string user;
		DateTime changeDate;
		
		/// <summary>
		/// A new Guid keeps the scheme distinct from every other under Equals; all other fields
		/// keep their defaults, so StartDays is 0 and the scheme is invalid until days are set.
		/// </summary>
		public static PowerScheme NewInstance(string name)
		{
			PowerScheme scheme = new PowerScheme();
			scheme.Id = Guid.NewGuid();
			scheme.Name = name;
			return scheme;
		}

		#region Properties

		public Guid Id
		{
			get { return id; }
			set { id = value; }
		}

		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		public string Description
		{
			get { return description; }
			set { description = value; }
		}

		public BasedOnScheme BasedOn
		{
			get { return basedOn; }
			set { basedOn = value; }
		}

		public bool IsBuiltIn
		{
			get { return isBuiltIn; }
			set { isBuiltIn = value; }
		}

		public DaysOfWeek StartDays
		{
			get { return startDays; }
			set { startDays = value; }
		}

		public DateTime StartTime
		{
			get { return startTime; }
			set { startTime = value; }
		}

		public uint ACDisplayValue
		{
			get { return acDisplayValue; }
			set { acDisplayValue = value; }
		}

		public uint ACDriveValue
		{
			get { return acDriveValue; }
			set { acDriveValue = value; }
		}

		public uint ACSleepValue
		{
			get { return acSleepValue; }
			set { acSleepValue = value; }
		}

		public uint ACHibernateValue
		{
			get { return acHibernateValue; }
			set { acHibernateValue = value; }
		}

		public uint DCDisplayValue
		{
			get { return dcDisplayValue; }
			set { dcDisplayValue = value; }
		}

		public uint DCDriveValue
		{
			get { return dcDriveValue; }
			set { dcDriveValue = value; }
		}

		public uint DCHibernateValue
		{
			get { return dcHibernateValue; }
			set { dcHibernateValue = value; }
		}

		public uint DCSleepValue
		{
			get { return dcSleepValue; }
			set { dcSleepValue = value; }
		}

		public uint ACUnattendedSleepValue
		{
			get { return acUnattendedSleepValue; }
			set { acUnattendedSleepValue = value; }
		}

		public MediaSharingSleepBehavior MediaSharingSleepBehavior
		{
			get { return mediaSharingSleepBehavior; }
			set { mediaSharingSleepBehavior = value; }
		}

		public ConsoleLockBehavior ACLockConsole
		{
			get { return acLockConsole; }
			set { acLockConsole = value; }
		}

		public ConsoleLockBehavior DCLockConsole
		{
			get { return dcLockConsole; }
			set { dcLockConsole = value; }
		}

		public string User
		{
			get { return user; }
			set { user = value; }
		}
		public DateTime ChangeDate
		{
			get { return changeDate; }
			set { changeDate = value; }
		}

		#endregion

		#region Logic

		public bool OccursOnDay(DateTime date)
		{
			DayOfWeek dayOfWeek = date.DayOfWeek;

			// The mask is 2 to the power of the .NET DayOfWeek number (Sunday 0 to Saturday 6),
			// e.g. Wednesday 3 gives 8; Sunday gives 1 either way. It is tested against the
			// integer value of StartDays, so it only matches if DaysOfWeek gives Sunday bit 1,
			// Monday bit 2 and so on.
			int toCheck = dayOfWeek == DayOfWeek.Sunday ? 1 : (int)Math.Pow(2, (int)dayOfWeek);
			if (((int)StartDays & toCheck) ==  toCheck)
				return true;
			else
				return false;
		}

		#endregion


		#region Copying

		public PowerScheme Copy()
		{
			// MemberwiseClone makes the shallow copy first; CopyInto then runs on it and, being
			// virtual, lets subclasses copy more.
			PowerScheme copy = (PowerScheme)MemberwiseClone();
			CopyInto(copy);
			return copy;
		}

		public virtual void CopyInto(PowerScheme copy)
		{
			ReflectionTools.FlatCopyInto(this, copy);
		}

		#endregion

		#region Formatting

		public override string ToString()
		{
			return this.ToString(SchemeFormatPattern.Name);
		}

		public string ToString(SchemeFormatPattern pattern)
		{
			// Any pattern not tested below, including Name, falls through to the bare name.
			if (pattern == SchemeFormatPattern.NameAndStartTime)
				return Name + " (" + StartTime.ToShortTimeString() + ")";
			else if (pattern == SchemeFormatPattern.NameAndDescription)
				return Name + " (" + Description + ")";
			else if (pattern == SchemeFormatPattern.TimeAndDays)
			{
				string display;
				// With no day bits set there is no time to show. Otherwise, for example, Monday
				// and Friday at 07:30 gives "every mo fr @ " followed by the short time in the
				// current culture.
				if (this.StartDays == 0)
					return "never occurs";
				else
				{
					display = "every ";
					if ((StartDays & DaysOfWeek.Sunday) == DaysOfWeek.Sunday)
						display += "su ";
					if ((StartDays & DaysOfWeek.Monday) == DaysOfWeek.Monday)
						display += "mo ";
					if ((StartDays & DaysOfWeek.Tuesday) == DaysOfWeek.Tuesday)
						display += "tu ";
					if ((StartDays & DaysOfWeek.Wednesday) == DaysOfWeek.Wednesday)
						display += "we ";
					if ((StartDays & DaysOfWeek.Thursday) == DaysOfWeek.Thursday)
						display += "th ";
					if ((StartDays & DaysOfWeek.Friday) == DaysOfWeek.Friday)
						display += "fr ";
					if ((StartDays & DaysOfWeek.Saturday) == DaysOfWeek.Saturday)
						display += "sa ";

					display += "@ " + StartTime.ToShortTimeString();
					return display;
						
				}
			}
			else
				return Name;
		}


		/// <summary>
		/// Integer division truncates: 0 gives "Never", 90 gives "1 mins", 600 gives "10 mins".
		/// </summary>
		public string TimeValueToString(uint value)
		{
			if (value == 0)
				return "Never";
			else
				return (value / 60) + " mins";
		}

		#endregion

		#region Equality Members

		/// <summary>
		/// Only Id is compared, so a scheme edited in place or copied still equals the original.
		/// GetHashCode uses the same Id to stay consistent.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is PowerScheme)
			{
				PowerScheme other = (PowerScheme)obj;
				if (other.Id.Equals(Id))
					return true;
			}
			return false;
		}

		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}

		#endregion

		#region IXmlSerializable Members

		public XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			// Nothing is read unless the reader sits on a PowerScheme element; otherwise both
			// reader and object are left unchanged.
			if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == "PowerScheme")
			{
				// A missing attribute yields null: new Guid and Enum.Parse then throw,
				// Convert.ToUInt32 and Convert.ToInt32 give 0, and Convert.ToDateTime gives
				// DateTime.MinValue.
				this.Id = new Guid(reader["Id"]);
				this.Name = reader["Name"];
				this.Description = reader["Description"];
				// BasedOn, MediaSharingSleepBehavior and the lock settings are stored as their
				// integer values, matching WriteXml.
				this.BasedOn = (BasedOnScheme)Convert.ToInt32(reader["BasedOn"]);
				this.ACDisplayValue = Convert.ToUInt32(reader["ACDisplayValue"]);
				this.ACDriveValue = Convert.ToUInt32(reader["ACDriveValue"]);
				this.ACHibernateValue = Convert.ToUInt32(reader["ACHibernateValue"]);
				this.ACSleepValue = Convert.ToUInt32(reader["ACSleepValue"]);
				this.ACUnattendedSleepValue = Convert.ToUInt32(reader["ACUnattendedSleepValue"]);
				this.DCDisplayValue = Convert.ToUInt32(reader["DCDisplayValue"]);
				this.DCDriveValue = Convert.ToUInt32(reader["DCDriveValue"]);
				this.DCHibernateValue = Convert.ToUInt32(reader["DCHibernateValue"]);
				this.DCSleepValue = Convert.ToUInt32(reader["DCSleepValue"]);
				this.MediaSharingSleepBehavior = (MediaSharingSleepBehavior)Convert.ToInt32(reader["MediaSharingSleepBehavior"]);
				// When a lock attribute is absent, it defaults to LockTheConsole instead of the
				// value 0.
				if (reader["ACLockConsole"] == null)
					ACLockConsole = ConsoleLockBehavior.LockTheConsole;
				else
					this.ACLockConsole = (ConsoleLockBehavior)Convert.ToInt32(reader["ACLockConsole"]);
				if (reader["DCLockConsole"] == null)
					DCLockConsole = ConsoleLockBehavior.LockTheConsole;
				else
					this.DCLockConsole = (ConsoleLockBehavior)Convert.ToInt32(reader["DCLockConsole"]);
				this.StartTime = Convert.ToDateTime(reader["StartTime"]);
				// StartDays is written by enum name, so a combination appears as a comma list such
				// as "Monday, Friday", which Enum.Parse accepts.
				this.StartDays = (DaysOfWeek)Enum.Parse(typeof(DaysOfWeek), reader["StartDays"]);
				ModificationInfo.ReadModInfo(reader, this);

				// This advances past the element so the caller's reader moves on to the next node.
				reader.Read();
			}
		}

		/// <summary>
		/// Only attributes are written; the enclosing element comes from the caller, as usual for
		/// IXmlSerializable.
		/// </summary>
		public void WriteXml(XmlWriter writer)
		{
			writer.WriteAttributeString("Id", this.Id.ToString());
			writer.WriteAttributeString("Name", this.Name);
			writer.WriteAttributeString("Description", this.Description);
			writer.WriteAttributeString("BasedOn", ((int)this.BasedOn).ToString());
			writer.WriteAttributeString("ACDisplayValue", this.ACDisplayValue.ToString());
			writer.WriteAttributeString("ACDriveValue", this.ACDriveValue.ToString());
			writer.WriteAttributeString("ACHibernateValue", this.ACHibernateValue.ToString());
			writer.WriteAttributeString("ACSleepValue", this.ACSleepValue.ToString());
			writer.WriteAttributeString("ACUnattendedSleepValue", this.ACUnattendedSleepValue.ToString());
			writer.WriteAttributeString("DCDisplayValue", this.DCDisplayValue.ToString());
			writer.WriteAttributeString("DCDriveValue", this.DCDriveValue.ToString());
			writer.WriteAttributeString("DCHibernateValue", this.DCHibernateValue.ToString());
			writer.WriteAttributeString("DCSleepValue", this.DCSleepValue.ToString());
			writer.WriteAttributeString("MediaSharingSleepBehavior", ((int)this.MediaSharingSleepBehavior).ToString());
			writer.WriteAttributeString("ACLockConsole", ((int)this.ACLockConsole).ToString());
			writer.WriteAttributeString("DCLockConsole", ((int)this.DCLockConsole).ToString());
			// The sortable "s" format parses back through Convert.ToDateTime in ReadXml, but
			// fractional seconds are dropped.
			writer.WriteAttributeString("StartTime", this.StartTime.ToString("s"));
			writer.WriteAttributeString("StartDays", this.StartDays.ToString());
			ModificationInfo.WriteModInfo(writer, this);
		}

		#endregion

		#region IDataErrorInfo Members

		/// <summary>
		/// When invalid, every validated property adds its message and a newline; a property that
		/// passes adds a null, which concatenates as empty, leaving a blank line.
		/// </summary>
		public string Error
		{
			get 
			{
				if (IsValid == true)
					return null;
				else
				{
					string er = "";
					foreach (string property in ValidatedProperties)
					{
						er += this[property] + "\n";
					}
					return er;
					
				}
			}
		}
		/// <summary>
		/// Name must be non-empty and at most 30 characters, and StartDays must not be 0; any other
		/// column name always passes with null.
		/// </summary>
		public string this[string columnName]
		{
			get 
			{
				if (columnName == "Name")
				{
					if (string.IsNullOrEmpty(Name))
						return CommonStrings.ServerPowerScheme_NeedName;
					if (Name.Length > 30)
						return CommonStrings.PowerScheme_NameLengthLimit;
				}
				if (columnName == "StartDays")
				{
					if (StartDays == 0)
						return CommonStrings.PowerScheme_StartDaysMustHaveValue;
				}
				return null; 
			}
		}

		/// <summary>
		/// Shared by Error and IsValid; a name added here also needs a case in the indexer, or it
		/// always passes.
		/// </summary>
		private string[] ValidatedProperties = new string[] { "Name", "StartDays" };
		public bool IsValid
		{
			get 
			{
				// Returns false at the first property whose indexer message is not null.
				foreach (string property in ValidatedProperties)
				{
					if (this[property] != null)
						return false;

				}
				return true;

			}
		}


		#endregion
	}
}
