/*
 * Talks to the server's ClientService web service. SetConfiguration builds the endpoint URL in a
 * static field, so it must run before any call. GetSchedule, SendPowerStatus and SendClientPing
 * each create a new service proxy, point it at that URL and send a ClientInfo snapshot.
 * GetClientInfo builds that snapshot from the owners of explorer processes, the domain-qualified
 * machine name, the MAC addresses of active adapters, and the current power plan and schedule id.
 * GetSchedule turns server failures into exceptions and saves the received schedule id. The status
 * and ping sends only log their failures.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Diagnostics;
using MellaLio.Common;
using MellaLio.Enterprise.ClientApp.MellaLioServer;
using System.Management;
using System.Net.NetworkInformation;

namespace MellaLio.Enterprise.ClientApp
{
    public class Repository
    {
        /// <summary>
        /// Stays null until SetConfiguration assigns it, and every service call reads it.
        /// </summary>
        static string endpointUrl;

        public static void SetConfiguration(string serverAddress)
        {
            // A port is added only when the address has no colon: "server" becomes "server:" plus
            // DefaultServerPort, while "server:8080" is left as it is.
            if (!serverAddress.Contains(":"))
                serverAddress += ":" + ClientConfiguration.DefaultServerPort;

            endpointUrl = "http://" + serverAddress + "/ClientService"; 
        }

        public static ClientPowerSchedule GetSchedule()
        {
            try
            {
                ClientPowerSchedule schedule = new ClientPowerSchedule();

                MellaLioServer.ClientService service = new MellaLio.Enterprise.ClientApp.MellaLioServer.ClientService();
                service.Url = endpointUrl;

                ClientInfo clientInfo = GetClientInfo();
                    // The Status text tells the server why this ClientInfo is being sent.
                    clientInfo.Status = "Get Schedule";

                ScheduleResult result = service.GetPowerSchedule(clientInfo);
                if (!result.Success)
                {
                    // The failure code picks the exception type: only
                    // "ComputerAccountNotFoundException" gets its own type, and any other failure
                    // becomes ConfigurationServerUnknownException carrying the server's details.
                    if (result.Result == "ComputerAccountNotFoundException")
                        throw new ComputerAccountNotFoundException(result.ErrorDetails);
                    else
                        throw new ConfigurationServerUnknownException(result.ErrorDetails);
                }

                // On success, Result carries the licensing state. Unlicensed and deactivated
                // clients get a Status on the returned schedule, and any other value leaves Status
                // at its default.
                if (result.Result == "AcquiredLicense")
                    Logger.LogMessage(ClientStrings.PowerScheduleProcessor_AcquiredLicense, EventLogEntryType.Information);
                else if (result.Result == "UnlicensedClient")
                    schedule.Status = ClientStatus.Unlicensed;
                else if (result.Result == "DeactivatedClient")
                    schedule.Status = ClientStatus.Deactivated;

                PowerSchedule ps = SerializationUtil.DeserializeObject(result.Payload, typeof(PowerSchedule)) as PowerSchedule;
                
                // The id is persisted so that later GetClientInfo calls report it as
                // CurrentPowerSchedule.
                ClientConfiguration.Instance.CurrentPowerScheduleId = ps.Id;
                ClientConfiguration.Instance.Save();
                schedule.PowerSchedule = ps;

                schedule.SendPings = result.SendPings;
                schedule.PingInterval = result.PingInterval;

                return schedule;
            }
            catch (SerializationException e)
            {
                // Deserialization and SOAP errors are rewrapped so callers handle one exception
                // type. Other exceptions pass through unchanged.
                throw new ConfigurationServerUnknownException("Error Deserialization message\n" + e.ToString());
            }
            catch (SoapException e)
            {
                throw new ConfigurationServerUnknownException("Error on MellaLio Server" + e.ToString());
            }
        }

        public static void SendPowerStatus(string status)
        {
            ClientInfo info = GetClientInfo();
            info.Status = status;

            try
            {
                MellaLioServer.ClientService service = new MellaLio.Enterprise.ClientApp.MellaLioServer.ClientService();
                service.Url = endpointUrl;

                string result = service.SetClientStatus(info);

                // Any reply other than "OK" is treated as error text. It is logged, and the method
                // does not throw.
                if (result != "OK")
                    Logger.LogMessage("Could not send client status to server\n" + result, EventLogEntryType.Information);
            }
            catch (Exception e)
            {
                // Every exception is caught and logged at Information level, so a failed status
                // report never reaches the caller.
                Logger.LogMessage("Could not send client status to server\n" + e.ToString(), EventLogEntryType.Information);
            }
        }

        public static void SendPowerStatus()
        {
            SendPowerStatus("Power Plan Applied");
        }

        public static void SendClientPing()
        {
            ClientInfo info = GetClientInfo();

            try
            {
                MellaLioServer.ClientService service = new MellaLio.Enterprise.ClientApp.MellaLioServer.ClientService();
                service.Url = endpointUrl;

                string result = service.SendClientPing(info);

                // Ping failures are logged only at debug level, both for a non-"OK" reply and,
                // below, for exceptions.
                if (result != "OK")
                    Logger.LogDebug("Could not send client ping to server\n" + result);
            }
            catch (Exception e)
            {
                Logger.LogDebug("Could not send client ping to server\n" + e.ToString());
            }
        }

        public static string GetLocalUsers()
        {
            try
            {
                // This stays null when no explorer process is running, so callers get null rather
                // than an empty string.
                string users = null;

                Process[] allProcs = Process.GetProcessesByName("explorer");

                for (int i = 0; i < allProcs.Length; i++)
                {
                    Process p = allProcs[i];
                    int pId = p.Id;

                    // Each explorer process is looked up in WMI by its id so that GetOwner can be
                    // invoked on it.
                    using (ManagementObjectSearcher Search = new ManagementObjectSearcher("Select * from Win32_Process Where ProcessID='" + pId + "'"))
                    using (ManagementObjectCollection Procs = Search.Get())
                    {
                        foreach (ManagementObject Proc in Procs)
                        {
                            string[] s = new string[2];
                            // GetOwner fills the array with the user at index 0 and the domain at
                            // index 1. For example, two explorer processes give "D\a\nD\b", and an
                            // owner with two sessions appears twice.
                            Proc.InvokeMethod("GetOwner", s);
                            if (users != null)
                                users += "\n";
                            users += s[1] + "\\" + s[0];
                        }
                    }
                }
                return users;
            }
            catch (Exception e)
            {
                // Any failure is logged as an error and reported to the caller as null users.
                Logger.LogMessage(e.ToString(), EventLogEntryType.Error);
                return null;
            }
        }

        public static ClientInfo GetClientInfo()
        {
            ClientInfo info = new ClientInfo();
            info.UserName = GetLocalUsers();
            Logger.LogDebug(info.UserName);

            // The result has the form "domain\machine", built from the same two values that
            // EnterpriseClientValidator compares.
            info.MachineName = Environment.UserDomainName + "\\" + Environment.MachineName;

            try
            {
                //Retrieves the MAC addresses of all active Ethernet and wireless adapters
                string addr = null;
                // Only adapters that are up and are Ethernet or Wi-Fi add a line, "E:<mac>\n" or
                // "W:<mac>\n". If none qualify, addr stays null.
                foreach (NetworkInterface n in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (n.OperationalStatus == OperationalStatus.Up)
                    {
                        string prefix = null;
                        if (n.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                            prefix = "E:";
                        else if (n.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                            prefix = "W:";

                        if (prefix != null)
                        {
                            string macAddr = n.GetPhysicalAddress().ToString();
                            if (prefix != String.Empty)
                                prefix = prefix + macAddr + "\n"; //converts ETHERNET to E and WIFI to W
                        }
                        else
                            prefix = null;

                        if (prefix != null)
                            addr += prefix;

                    }
                }

                // If enumerating the adapters throws, MACAddress is left unset while the rest of
                // the ClientInfo is still filled in.
                info.MACAddress = addr;
            }
            catch (Exception e)
            {
                Logger.LogMessage("Error retrieving MAC address for ClientInfo\n" + e.ToString(), EventLogEntryType.Error);
            }

            try
            {
                info.CurrentPowerPlan = OSProvider.GetAdapter().GetCurrentPowerPlan();
                // This sends the schedule id that GetSchedule last saved to the configuration.
                info.CurrentPowerSchedule = ClientConfiguration.Instance.CurrentPowerScheduleId.ToString();
            }
            catch (Exception e)
            {
                // A failure here leaves both fields unset and is only debug-logged, so the
                // ClientInfo is still returned.
                Logger.LogDebug("Error settings ClientInfo.CurrentPowerPlan or CurrentPowerSchedule\n" + e.ToString());
            }

            return info;
        }
    }

    public class ConfigurationServerConnectionException : ApplicationException
    {
        public ConfigurationServerConnectionException(string message)
            : base(message)
        { }
    }

    public class ConfigurationServerUnknownException : ApplicationException
    {
        public ConfigurationServerUnknownException(string message)
            : base(message)
        { }
    }

    public class ComputerAccountNotFoundException : ApplicationException
    {
        public ComputerAccountNotFoundException(string message)
            : base(message)
        { }
    }
}
