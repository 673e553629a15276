using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace MellaLio.Enterprise.ClientApp
{
    /// <summary>
    /// Used to set various settings that you want loaded across execution/reboot
    /// timespans.  Must be serializable.
    /// </summary>
    public class ClientConfiguration : IXmlSerializable
    {
        public static TimeSpan DefaultUpdateInterval = new TimeSpan(1, 0, 0);
        public const string DefaultServerName = "MellaLio";
        public const int DefaultServerPort = 6975;

        private string _serverName;


        /// <summary>
        /// Initialize a new instance of the Configuration class.
        /// </summary>
        internal ClientConfiguration()
        {
            // These defaults remain for any value that ReadXml cannot parse.
            ServerName = DefaultServerName;
            UpdateInterval = DefaultUpdateInterval;
        }

        #region Properties
        private static ClientConfiguration _instance;

        /// <summary>
        /// Gets an instance of the ClientConfiguration, loads the existing configuration
        /// if one is availible, creates a new one otherwise.
        /// </summary> 
        public static ClientConfiguration Instance
        {
            get
            {
                if (_instance == null)
                {
                    if (File.Exists(FilePath))
                    {
                        // Load returns null on any read error, and the defaults below are then
                        // used.
                        _instance = Load();
                        if (_instance != null)
                            return _instance;
                    }

                    _instance = new ClientConfiguration();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Gets or sets the server name.
        /// </summary>
        public string ServerName
        {
            get { return _serverName; }
            set { _serverName = value; }
        }

        private TimeSpan _updateInterval;
        /// <summary>
        /// Gets or sets the amount of time between scheduled updates.
        /// </summary>
        public TimeSpan UpdateInterval
        {
            get { return _updateInterval; }
            set { _updateInterval = value; }
        }

        private bool _debugOn;
        /// <summary>
        /// Gets or sets whether debugging is on.
        /// </summary>
        public bool DebugOn
        {
            get { return _debugOn; }
            set { _debugOn = value; }
        }

        private Guid _currentPowerScheduleId;
        /// <summary>
        /// Gets or sets the current Power Schedule ID
        /// </summary>
        public Guid CurrentPowerScheduleId
        {
            get { return _currentPowerScheduleId; }
            set { _currentPowerScheduleId = value; }
        }


        /// <summary>
        /// Gets the configuration file's base path, namely, the configuration file's directory.
        /// </summary>
        public static string BasePath
        {
            get
            {
                // The file lives beside the executing assembly, whatever the working directory is.
                FileInfo fi = new FileInfo(Assembly.GetExecutingAssembly().Location);
                return fi.DirectoryName;
            }
        }

        /// <summary>
        /// Gets the configuration file's absolute path.
        /// </summary>
        public static string FilePath
        {
            get { return BasePath + @"\client.config"; }
        }

        /// <summary>
        /// Gets the path to the schemes configuration
        /// </summary>
        public static string SchemesPath
        {
            get { return BasePath + @"\PowerSchedule.config"; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Loads the settings from the file specfied by FilePath and returns
        /// a Configuration object containing them.  Returns null if the
        /// settings can't be loaded.
        /// </summary>
        public static ClientConfiguration Load()
        {
            XmlSerializer xs = new XmlSerializer(typeof(ClientConfiguration));

            XmlTextReader tr = new XmlTextReader(FilePath);
            // This stops the reader from resolving external resources that the file refers to.
            tr.XmlResolver = null;

            ClientConfiguration result;
            try
            {
                result = (ClientConfiguration) xs.Deserialize(tr);
                tr.Close();
            }
            catch (Exception e)
            {
                Logger.LogMessage(string.Format("Error loading configuration:\n{0}", e), 
                    System.Diagnostics.EventLogEntryType.Error);
                return null;
            }
            finally
            {
                tr.Close();
            }

            return result;
        }

        /// <summary>
        /// Saves the current settings to the file specified by FilePath.
        /// </summary>
        public void Save()
        {
            // This always writes the shared Instance, not necessarily this object.
            Save(ClientConfiguration.Instance);
        }

        /// <summary>
        /// Saves the current settings to the file specified by FilePath.
        /// </summary>
        private static void Save(ClientConfiguration config)
        {
            XmlSerializer xs = new XmlSerializer(typeof(ClientConfiguration));

            XmlWriter tw = new XmlTextWriter(FilePath, Encoding.UTF8);

            try
            {
                xs.Serialize(tw, config);
                tw.Close();
            }
            catch (IOException ioe)
            {
                Logger.LogMessage(string.Format("Exception committing changes to client.config:\n{0}", ioe), 
                    System.Diagnostics.EventLogEntryType.Error);
                throw ioe;
            }
            catch (Exception e)
            {
                Logger.LogMessage(string.Format("Unknown Exception committing changes to client.config:\n{0}", e), 
                    System.Diagnostics.EventLogEntryType.Error);
                throw e;
            }
            finally
            {
                tw.Close();
            }
        }

        #endregion

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            XmlNodeType nType = reader.MoveToContent();

            // Any root element other than ClientConfiguration throws here. Load catches that and
            // returns null, so Instance falls back to defaults.
            if (nType == XmlNodeType.Element && reader.LocalName == "ClientConfiguration")
            {
                // A missing attribute keeps the constructor's default name.
                ServerName = reader["ServerName"] ?? ServerName;
                try
                {
                    // A missing attribute makes Parse throw ArgumentNullException, which the
                    // ArgumentException handler catches. A failure here also skips DebugOn and
                    // CurrentPowerScheduleId, so they keep their constructor values.
                    UpdateInterval = TimeSpan.Parse(reader["UpdateInterval"]);
                    bool b;
                    // A missing or unparsable value leaves b false, so debugging is off.
                    Boolean.TryParse(reader["DebugOn"], out b);
                    DebugOn = b;
                    try
                    {
                        // A missing or malformed id is ignored, and the property keeps its current
                        // value.
                        CurrentPowerScheduleId = new Guid(reader["CurrentPowerScheduleId"]);
                    }
                    catch (Exception)
                    {
                        // IGNORE
                    }
                }
                catch (ArgumentException ae)
                {
                    HandleSerializationException(ae);
                }
                catch (FormatException fe)
                {
                    HandleSerializationException(fe);
                }

                // All data sits in attributes, so this moves the reader past the element for the
                // serializer to continue.
                reader.Read();
            }
            else
                throw (new System.Runtime.Serialization.SerializationException(
                    "Invalid XML in configuration file.  Could not load"));
        }

        /// <summary>
        /// Handles an exception thrown during serialization
        /// </summary>
        /// <param name="e">exception during serialization</param>
        public void HandleSerializationException(Exception e)
        {
            Logger.LogMessage("Error Loading Configuration:\n"+e, System.Diagnostics.EventLogEntryType.Error);
        }

        public void WriteXml(XmlWriter writer)
        {
            // Only attributes are written here, because the serializer writes the
            // ClientConfiguration element around them.
            writer.WriteAttributeString("ServerName", ServerName);
            // The default interval of one hour is written as "01:00:00", which TimeSpan.Parse
            // reads back.
            writer.WriteAttributeString("UpdateInterval", UpdateInterval.ToString());
            // This writes "True" or "False", and Boolean.TryParse accepts either case.
            writer.WriteAttributeString("DebugOn", DebugOn.ToString());
            writer.WriteAttributeString("CurrentPowerScheduleId", CurrentPowerScheduleId.ToString());
        }
        #endregion
    }
}
