/*
 * Stamps an object with the current Windows account name and local time, and writes those two
 * values to, or reads them from, the "User" and "ChangeDate" attributes of the element the XML
 * writer or reader is on. Errors in either direction are logged as warnings instead of being
 * thrown.
 */
using System;
using System.Diagnostics;
using System.Xml;
using System.Security.Principal;

namespace MellaLio.Common
{
	namespace IDomain
	{
		/// <summary>
		/// Standard member used to track when and by whom an object was changed.
		/// </summary>
		public class ModificationInfo
		{
			public static string GetCurrentUser()
			{
				return WindowsIdentity.GetCurrent().Name;
			}

			public static void SetModificationInfo(IModificationInfo target)
			{
				target.User = GetCurrentUser();
				target.ChangeDate = DateTime.Now;
			}

			#region XmlFunctions
			public static void WriteModInfo(XmlWriter writer, IModificationInfo target)
			{
				try 
				{ 
					writer.WriteAttributeString("User", target.User);
					writer.WriteAttributeString("ChangeDate", target.ChangeDate.ToString("s")); 
				}
				catch (Exception ex)
				{ 
					Logger.LogMessage("Unable to save ModificationInfo:\n" + ex.ToString(), EventLogEntryType.Warning);
				}
			}

			public static void ReadModInfo(XmlReader reader, IModificationInfo target)
			{ 
				try
				{ 
					target.User = reader["User"];

					DateTime cDate = DateTime.MinValue;
					// A missing or unparseable attribute makes TryParse return DateTime.MinValue,
					// so ChangeDate becomes MinValue instead of raising.
					DateTime.TryParse(reader["ChangeDate"], out cDate);
					target.ChangeDate = cDate; 
				}
				catch(Exception ex) 
				{ 
					Logger.LogMessage("Unable to load ModificationInfo:\n" + ex.ToString(), EventLogEntryType.Warning);
				}
			}
			#endregion
		}
	}
}
