/*
 * ClientInfo is a set of properties describing one client, and AbstractRule.TestRule evaluates
 * rules against it. License reads a key by decrypting it into three pipe-separated fields:
 * expiration, count and name. It can also build a 30-day trial that counts from a first-use time
 * stored in the registry, and ToFinalLicenseKey encrypts the same three fields back into a key.
 * RequestFinalLicenseKey sends a key, an email and a server name to a licensing web service and
 * returns the reply text.
 */
using System;

namespace MellaLio.Server
{
    public class ClientInfo
    {
        private string machineName;
        public string MachineName
        {
            get { return machineName; }
            set { machineName = value; }
        }

        private string userName;
        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }
        private string macAddress;
        public string MACAddress
        {
            get { return macAddress; }
            set { macAddress = value; }
        }

        private string currentPowerPlan;

        public string CurrentPowerPlan
        {
            get { return currentPowerPlan; }
            set { currentPowerPlan = value; }
        }

        private Guid currentPowerSchedule;

        public Guid CurrentPowerSchedule
        {
            get { return currentPowerSchedule; }
            set { currentPowerSchedule = value; }
        }

        private string status;

        public string Status
        {
            get { return status; }
            set { status = value; }
        }
    }

    public class License
    {
        /// <summary>
        /// Only NewTrialLicense calls this, and it sets every field directly instead of parsing a
        /// key.
        /// </summary>
        private License() 
        { 
        }
        /// <summary>
        /// The key is decrypted with serverName, and the result must split into exactly three '|'
        /// fields: a sortable timestamp, an integer count and a name. For example, a timestamp,
        /// then "5", then "Site" gives Count 5 and Name "Site". A decryption error, a parse error
        /// or a wrong field count all come out as a KeyParseException that wraps the original
        /// exception.
        /// </summary>
        public License(string key, string serverName)
        {
            try
            {
                string encoded = EncDec.Decrypt(key, serverName);
                string[] pieces = encoded.Split(new char[] { '|' });
                // Throwing here makes the catch below turn a wrong field count into the same
                // KeyParseException as any other failure.
                if (pieces.Length != 3) throw new Exception();

                // ToFinalLicenseKey writes the timestamp in UTC, so converting it here keeps
                // Expiration in local time for IsExpired.
                Expiration = DateTime.Parse(pieces[0]).ToLocalTime();
                Count = int.Parse(pieces[1]);
                Name = pieces[2];
            }
            catch (Exception ex)
            {
                throw new KeyParseException("Error decoding or parsing license key", ex);
            }
        }
        public static License NewTrialLicense() 
        {
            // The key is opened writable under the local machine hive, so this needs rights to
            // write there.
            Microsoft.Win32.RegistryKey softwareKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Microsoft", true);
            DateTime licenseDate = DateTime.Now;

            // On first use the subkey is missing, so it is created and the current time is stored.
            // Later calls read that stored time back, so the 30 days count from the first call.
            Microsoft.Win32.RegistryKey SPSkey = softwareKey.OpenSubKey("SPS", true);
            if (SPSkey == null)
            {
                SPSkey = softwareKey.CreateSubKey("SPS", Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree);
                SPSkey.SetValue("ELD", licenseDate.ToString("s"),
                    Microsoft.Win32.RegistryValueKind.String);
            }
            else
            {
                // If the value is missing or does not parse, it is rewritten with the current
                // time, and the trial counts from now.
                try
                {
                    string key = SPSkey.GetValue("ELD", null,
                        Microsoft.Win32.RegistryValueOptions.None) as string;
                    licenseDate = DateTime.Parse(key);
                }
                catch
                {
                    SPSkey.SetValue("ELD", licenseDate.ToString("s"),
                        Microsoft.Win32.RegistryValueKind.String);
                }
            }

            License license = new License();
            license.Count = 5;
            // Going through the "s" format drops fractions of a second, so the expiration is a
            // whole second exactly 30 days after the stored time.
            license.Expiration = DateTime.Parse(licenseDate.ToString("s")).AddDays(30);
            license.Name = "30 Day Evaluation License";
            return license;
        }

        public string ToFinalLicenseKey()
        {
            // This uses the same field order the constructor parses, with the expiration in UTC.
            // It encrypts with this machine's name, so the constructor can only read the result
            // when it is given the same name as serverName.
            string encoded = "" + Expiration.ToUniversalTime().ToString("s") + "|" + Count + "|" + Name;
            return EncDec.Encrypt(encoded, Environment.MachineName);
        }

        public static string RequestFinalLicenseKey(string licenseKey, string email, string serverName)
        {
            // Each value is URL-encoded so that characters such as '&' or '=' in a key or email
            // cannot break the query string.
            string url = string.Format(
                    "http://www.licensing.example/fl.aspx?key={0}&email={1}&servername={2}",
                    System.Web.HttpUtility.UrlEncode(licenseKey),
                    System.Web.HttpUtility.UrlEncode(email),
                    System.Web.HttpUtility.UrlEncode(serverName)
                    );
            
            System.Net.WebRequest req = System.Net.WebRequest.Create(url);
            System.Net.HttpWebResponse resp = req.GetResponse() as System.Net.HttpWebResponse;
            // The whole response body is returned as text.
            string result = new System.IO.StreamReader(resp.GetResponseStream()).ReadToEnd();
            return result;
        }

        private string _name;

        public string Name
        {
            get { return _name; }
            set {
                // The name is cut to 30 characters, and then every '|' becomes a space. This stops
                // a name from adding a field separator, which would make the constructor see more
                // than three pieces.
                if (value != null && value.Length > 30)
                    _name = value.Substring(0, 30);
                else
                    _name = value;

                // Replace invalid chars
                if( _name != null )
                    _name = _name.Replace('|', ' ');
                }
        }
        private int _count;

        public int Count
        {
            get { return _count; }
            set { _count = value; }
        }
        private DateTime _expiration;

        public DateTime Expiration
        {
            get { return _expiration; }
            set { _expiration = value; }
        }

        public bool IsExpired
        {
            get
            {
                // The check includes the exact moment of expiration. Both values are local time,
                // since the constructor and the trial path both set Expiration in local time.
                if (DateTime.Now >= Expiration)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Two licenses are equal when Name and Expiration match, and Count is ignored.
        /// </summary>
        public override bool Equals(object obj)
        {
            if( obj != null && obj is License)
            {
                License compared = obj as License;
                if( compared.Name == this.Name && compared.Expiration == this.Expiration )
                    return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            // This uses the same two fields as Equals, so equal licenses get equal hashes.
            return this.Name.GetHashCode() + this.Expiration.GetHashCode();
        }
    }

    /// <summary>
    /// The License constructor throws this when a key cannot be decrypted or parsed.
    /// </summary>
    public class KeyParseException : ApplicationException
    {
        public KeyParseException(string message, Exception innerException) : base(message, innerException) { }
    }
}
