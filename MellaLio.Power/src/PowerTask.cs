/*
 * Links a power scheme to a Windows Task Scheduler task that reruns MellaLio.exe with a "/set:"
 * argument on the scheme's weekly days and start time. Saving or deleting goes first through the
 * adapter from OSProvider, then creates or removes the scheduled task, whose name comes from the
 * scheme Id. The class also reads and writes itself as XML: attributes on the PowerTask element
 * plus a nested PowerScheme element.
 */
using Microsoft.Win32.TaskScheduler;
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace MellaLio
{
	using Common;

	public class PowerTask : IXmlSerializable {
		#region Properties

		public OSSchemeId OSSchemeId { get; set; }
		public int TaskId { get; set; }
		public string TaskName { get; set; }
		public PowerScheme PowerScheme { get; set; }
		#endregion

		/// <summary>
		/// Both members start non-null, so the Id and Name wrappers and ReadXml can set their
		/// fields without assigning them first.
		/// </summary>
		public PowerTask() {
			OSSchemeId = new OSSchemeId();
			PowerScheme = new PowerScheme();
		}

		#region PowerScheme Wrappers

		public Guid Id { get { return PowerScheme.Id; } set { PowerScheme.Id = value; } }

		public string Name { get { return PowerScheme.Name; } set { PowerScheme.Name = value; } }

		public string TimeSummary { get { return PowerScheme.ToString(SchemeFormatPattern.TimeAndDays); } }

		#endregion

		public override string ToString() {
			return Name;
		}

		public void ApplyPowerScheme() {
			IOSPowerAdapter os = OSProvider.GetAdapter();
			os.ApplyPowerScheme(this);
		}

		/// <summary>
		/// The adapter call runs first, so if it throws, the scheduled task is not rewritten.
		/// </summary>
		public void SavePowerScheme() {
			IOSPowerAdapter os = OSProvider.GetAdapter();
			os.SavePowerScheme(this);
			WriteTask();
		}

		public void DeletePowerScheme() {
			IOSPowerAdapter os = OSProvider.GetAdapter();
			os.DeletePowerScheme(this);
			DeleteTask();
		}

		public void WriteTask() {
			// The name is rebuilt from the scheme Id on every call, so each scheme maps to one
			// task; any existing task is deleted first, and a missing one is ignored.
			TaskName = "MellaLio Task - " + PowerScheme.Id.ToString();

			using (TaskService ts = new TaskService()) {
				if (TaskName != null) {
					try {
						ts.RootFolder.DeleteTask(TaskName);
					} catch (FileNotFoundException) {
						// ignore
					}
				}

				TaskDefinition td = ts.NewTask();
				td.RegistrationInfo.Description = "MellaLio applies a power scheme at this tasks scheduled time.";
				td.Triggers.Add(new WeeklyTrigger {
					DaysOfWeek = (DaysOfTheWeek)PowerScheme.StartDays,
					StartBoundary = DateTime.Now.Date.Add(PowerScheme.StartTime.TimeOfDay)
				});
				// The working directory is the assembly's own folder.
				td.Actions.Add(new ExecAction(BasePath + "\\MellaLio.exe", "/set:" + PowerScheme.Id, BasePath));
				td.Principal.LogonType = TaskLogonType.InteractiveToken;
				td.Principal.UserId = @"NT AUTHORITY\SYSTEM";
				td.Settings.RunOnlyIfLoggedOn = false;
				td.Settings.WakeToRun = true;
				td.Settings.DisallowStartIfOnBatteries = true;
				if (!OSProvider.IsXP) {
					td.Settings.StartWhenAvailable = true;
				}
				td.Settings.DisallowStartIfOnBatteries = false;
				td.Settings.StopIfGoingOnBatteries = false;

				ts.RootFolder.RegisterTaskDefinition(TaskName, td,
					TaskCreation.CreateOrUpdate, null, null,
					TaskLogonType.ServiceAccount);
			}
		}

		public void DeleteTask() {
			TaskName = "MellaLio Task - " + PowerScheme.Id.ToString();

			using (TaskService ts = new TaskService()) {
				if (TaskName != null) {
					try {
						ts.RootFolder.DeleteTask(TaskName);
					} catch (FileNotFoundException) {
						// ignore
						// Since we are deleting it, it probably doesn't exist, so we sould not worry about it trying to delete it.
					}
				}
			}
		}

		public static string BasePath {
			// The folder holding the executing assembly file.
			get { return new FileInfo(Assembly.GetExecutingAssembly().Location).DirectoryName; }
		}

		#region Serialization

		XmlSchema IXmlSerializable.GetSchema() {
			return null;
		}

		void IXmlSerializable.ReadXml(XmlReader reader) {
			XmlNodeType nType = reader.MoveToContent();
			// Only a PowerTask element is read; Convert.ToInt32 turns a missing attribute into 0,
			// but a missing OSGuid throws.
			if (nType == XmlNodeType.Element && reader.LocalName == "PowerTask") {
				decimal version = Convert.ToDecimal(reader["Version"]);

				OSSchemeId.OSSchemeIndex = Convert.ToInt32(reader["OSSchemeIndex"]);
				OSSchemeId.OSGuid = new Guid(reader["OSGuid"]);

				TaskId = Convert.ToInt32(reader["TaskId"]);
				TaskName = reader["TaskName"];

				// Replaces the constructor's scheme with one read from the nested element.
				if (reader.ReadToDescendant("PowerScheme")) {
					PowerScheme = new PowerScheme();
					PowerScheme.ReadXml(reader);
				}

				reader.Read(); // advance the reader and land after the close tag
			}
		}

		void IXmlSerializable.WriteXml(XmlWriter writer) {
			// Only attributes and the child are written here; the caller opens and closes the
			// PowerTask element itself.
			writer.WriteAttributeString("Version", "1.0");

			writer.WriteAttributeString("OSSchemeIndex", OSSchemeId.OSSchemeIndex.ToString());
			writer.WriteAttributeString("OSGuid", OSSchemeId.OSGuid.ToString());

			writer.WriteAttributeString("TaskId", TaskId.ToString());
			writer.WriteAttributeString("TaskName", TaskName);

			if (PowerScheme != null) {
				writer.WriteStartElement("PowerScheme");
				PowerScheme.WriteXml(writer);
				writer.WriteEndElement();
			}
		}

		#endregion
	}
}
