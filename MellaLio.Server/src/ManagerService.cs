/*
 * Implements the calls the management console makes to the server: editing rules and power
 * schedules, directory look-ups, the client list, wake-on-LAN, licence keys and server options. A
 * single instance serves all calls, and every method that changes Program's configuration or
 * client list takes Program.SyncRoot, the lock ClientService also holds while serving clients, and
 * saves before releasing it. Rules and schedules sent by the console are matched to the server's
 * own objects by Id and changed in place, so their positions in the stored lists stay the same.
 * Failed look-ups become FaultException so the console receives the message.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.ServiceModel;
using MellaLio.Common;
using MellaLio.Server.AD;
using MellaLio.Server.Repository;
using MellaLio.Server.Rules;

namespace MellaLio.Server
{
    /// <summary>
    /// Serves the manager. Every change is saved at once.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class ManagerService : IManagerService
    {
        #region Configuration and rules

        public PowerConfiguration GetConfiguration()
        {
            // Returned without taking the lock.
            return Program.Configuration;
        }

        public RuleHolder AddRule(RuleHolder rule)
        {
            lock (Program.SyncRoot)
            {
                // The holder passed in is returned, wrapping the same rule object that was just
                // added.
                Program.Configuration.Rules.AddNewRule(rule.Rule);
                Program.SaveConfiguration();
                return rule;
            }
        }

        public RuleHolder EditRule(RuleHolder rule)
        {
            lock (Program.SyncRoot)
            {
                IRule existing = FindRule(rule);
                // Copying into the existing rule keeps its place in the ordered list, and that
                // place sets its priority in ClientService.
                rule.Rule.CopyInto(existing);
                Program.SaveConfiguration();
                // A new holder wraps the server's own rule, so the console gets the stored state
                // back.
                return new RuleHolder(existing);
            }
        }

        public void DeleteRule(RuleHolder rule)
        {
            lock (Program.SyncRoot)
            {
                // FindRule throws for an unknown Id, so then nothing is removed or saved.
                Program.Configuration.Rules.Remove(FindRule(rule));
                Program.SaveConfiguration();
            }
        }

        public bool MoveRuleUp(RuleHolder ruleHolder)
        {
            lock (Program.SyncRoot)
            {
                IRule existing = FindRule(ruleHolder);
                // When the move is refused, false is returned and nothing is saved.
                if (!Program.Configuration.Rules.CanMoveUp(existing))
                    return false;
                Program.Configuration.Rules.MoveUp(existing);
                Program.SaveConfiguration();
                return true;
            }
        }

        public bool MoveRuleDown(RuleHolder ruleHolder)
        {
            lock (Program.SyncRoot)
            {
                IRule existing = FindRule(ruleHolder);
                if (!Program.Configuration.Rules.CanMoveDown(existing))
                    return false;
                Program.Configuration.Rules.MoveDown(existing);
                Program.SaveConfiguration();
                return true;
            }
        }

        /// <summary>
        /// The server's own rule with the Id of the one sent.
        /// </summary>
        private static IRule FindRule(RuleHolder holder)
        {
            // Matched by Id alone, so the rule sent in only has to carry the right Id.
            IRule rule = Program.Configuration.Rules.FirstOrDefault(r => r.Id == holder.Rule.Id);
            if (rule == null)
                throw new FaultException("No rule has the Id " + holder.Rule.Id);
            return rule;
        }

        #endregion

        #region Directory

        public bool ValidateADDomain(string domainName)
        {
            try
            {
                // Only whether the conversion throws matters; its result is discarded.
                ADTools.FriendlyDomainToLdapDomain(domainName);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public ADGroup GetADGroup(string groupName)
        {
            return LookUp(() => ADGroup.FromDomainAccount(groupName));
        }

        public ADUser GetADUser(string userName)
        {
            return LookUp(() => ADUser.FromDomainAccount(userName));
        }

        public ADComputer GetADComputer(string computerName)
        {
            return LookUp(() => ADComputer.FromDomainAccount(computerName));
        }

        public ADComputer[] FindADComputers(string domain, string computer, int maxResults)
        {
            // Cast throws if the search returns an object that is not an ADComputer, and LookUp
            // turns that into a FaultException like any other failure.
            return LookUp(() => ADTools.FindADObjects(domain, computer, DomainObjectClass.computer, maxResults).Cast<ADComputer>().ToArray());
        }

        public string GetDefaultDomain()
        {
            return LookUp(() => ADTools.GetComputerDomain());
        }

        public string[] GetDomains()
        {
            return LookUp(() => ADTools.GetDomains().ToArray());
        }

        /// <summary>
        /// Runs a directory look-up; its failure reaches the manager with its message.
        /// </summary>
        private static T LookUp<T>(Func<T> lookUp)
        {
            try
            {
                return lookUp();
            }
            catch (Exception e)
            {
                // Only the message is carried over; the exception type and stack trace stay on the
                // server.
                throw new FaultException(e.Message);
            }
        }

        #endregion

        #region Schedules

        public PowerSchedule AddPowerSchedule(PowerSchedule schedule)
        {
            lock (Program.SyncRoot)
            {
                Program.Configuration.PowerSchedules.Add(schedule);
                Program.SaveConfiguration();
                return schedule;
            }
        }

        public PowerSchedule EditPowerSchedule(PowerSchedule schedule)
        {
            lock (Program.SyncRoot)
            {
                // Checked first, so an unknown Id gives a FaultException naming that Id.
                if (!Program.Configuration.PowerSchedules.Contains(schedule.Id))
                    throw new FaultException("No schedule has the Id " + schedule.Id);
                PowerSchedule existing = Program.Configuration.PowerSchedules[schedule.Id];
                // The stored schedule receives the changes and is the one returned, not the object
                // sent.
                schedule.CopyInto(existing);
                Program.SaveConfiguration();
                return existing;
            }
        }

        public void DeletePowerSchedule(PowerSchedule schedule)
        {
            lock (Program.SyncRoot)
            {
                // Removed by Id; the configuration is saved in every case.
                Program.Configuration.PowerSchedules.Remove(schedule.Id);
                Program.SaveConfiguration();
            }
        }

        #endregion

        #region Clients

        public Client[] GetClients()
        {
            // The array is built while the lock is held, so the console gets the list as it stood
            // between changes.
            lock (Program.SyncRoot)
                return Program.Clients.Clients.ToArray();
        }

        public ClientAccess[] GetClientAccesses(string clientId)
        {
            lock (Program.SyncRoot)
                return Program.Clients.GetAccesses(clientId);
        }

        public void DeleteClient(string clientId)
        {
            lock (Program.SyncRoot)
            {
                Program.Clients.Delete(FindClient(clientId));
                Program.Clients.Save();
            }
        }

        public int ChangeClientStatus(string clientId, int status)
        {
            lock (Program.SyncRoot)
            {
                Client client = FindClient(clientId);
                // Activating takes a seat, so it needs a free one.
                if (status == ClientStatus.Active && client.Status != ClientStatus.Active
                    && Program.Clients.ActiveCount >= Program.GetLicenseSeats())
                    return client.Status;
                // Example: with 10 seats all taken, activating an inactive client returns its old
                // status unchanged. Deactivating, or setting Active on a client already active,
                // always goes through; the caller compares the returned status with the one it
                // asked for.
                client.Status = status;
                Program.Clients.Save();
                return client.Status;
            }
        }

        public PingData[] GetPingData(string clientId, DateTime start, DateTime end)
        {
            lock (Program.SyncRoot)
                return Program.Clients.GetPingData(clientId, start, end);
        }

        private static Client FindClient(string clientId)
        {
            Client client = Program.Clients.Find(clientId);
            if (client == null)
                throw new FaultException("No client has the Id " + clientId);
            return client;
        }

        /// <summary>
        /// Sends a magic packet (six 0xFF bytes, then the MAC address sixteen times) for each MAC
        /// address of each client to the wake address and port of the server's config.
        /// </summary>
        public void WakeClients(string[] clientIds)
        {
            // The lock is held for all sends; an unknown Id throws a FaultException after the
            // packets for earlier Ids were already sent.
            lock (Program.SyncRoot)
                using (UdpClient udp = new UdpClient())
                {
                    udp.EnableBroadcast = true;
                    // IPAddress.Parse throws if the configured wake address is not a valid IP
                    // address, before anything is sent.
                    IPEndPoint target = new IPEndPoint(IPAddress.Parse(Program.WakeAddress), Program.WakePort);
                    foreach (string clientId in clientIds)
                    {
                        string macAddresses = FindClient(clientId).MacAddresses ?? "";
                        // Each line is e.g. "E:001122334455" (Ethernet) or "W:..." (wireless).
                        foreach (string line in macAddresses.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            // Tracing E:001122334455: the text after the first colon is
                            // 001122334455, Trim drops surrounding whitespace such as a carriage
                            // return, and Parse gives 6 bytes, so the packet is 6 + 16 × 6 = 102
                            // bytes.
                            byte[] mac = PhysicalAddress.Parse(line.Substring(line.IndexOf(':') + 1).Trim()).GetAddressBytes();
                            byte[] packet = new byte[6 + 16 * mac.Length];
                            for (int i = 0; i < 6; i++)
                                packet[i] = 0xFF;
                            for (int i = 0; i < 16; i++)
                                mac.CopyTo(packet, 6 + i * mac.Length);
                            udp.Send(packet, packet.Length, target);
                        }
                    }
                }
        }

        #endregion

        #region Licences and options

        public string[] GetLicenses()
        {
            lock (Program.SyncRoot)
                return Program.Configuration.LicenseKeys.ToArray();
        }

        public string GetServerName()
        {
            return Environment.MachineName;
        }

        public void AddLicense(string licenseKey)
        {
            lock (Program.SyncRoot)
            {
                License license;
                try
                {
                    // The key is checked against this machine's name, the same name GetServerName
                    // reports.
                    license = new License(licenseKey, Environment.MachineName);
                }
                catch (KeyParseException e)
                {
                    throw new FaultException("The licence key is not valid for this server: " + e.Message);
                }
                if (license.IsExpired)
                    throw new FaultException("The licence key has expired");
                // Checks run in order: the key must parse for this server, must not be expired and
                // must not be present already; only then is it added and saved.
                if (Program.Configuration.LicenseKeys.DetailedContains(licenseKey))
                    throw new FaultException("The licence key is already added");
                Program.Configuration.LicenseKeys.Add(licenseKey);
                Program.SaveConfiguration();
            }
        }

        public void RemoveLicense(string licenseKey)
        {
            lock (Program.SyncRoot)
            {
                // Saved even when the key was not in the list.
                Program.Configuration.LicenseKeys.Remove(licenseKey);
                Program.SaveConfiguration();
            }
        }

        public void SetMonitorMethod(ClientMonitorMethod monitorMethod)
        {
            lock (Program.SyncRoot)
            {
                // Takes effect for each client at its next schedule request, where it decides
                // whether that client is told to send pings.
                Program.Configuration.MonitorMethod = monitorMethod;
                Program.SaveConfiguration();
            }
        }

        public ClientMonitorMethod GetMonitorMethod()
        {
            // Read without taking the lock.
            return Program.Configuration.MonitorMethod;
        }

        public void SetAdminGroup(string adminGroup)
        {
            lock (Program.SyncRoot)
            {
                Program.Configuration.AdminGroup = adminGroup;
                Program.SaveConfiguration();
            }
        }

        public string GetAdminGroup()
        {
            // Read without taking the lock.
            return Program.Configuration.AdminGroup;
        }

        #endregion
    }
}
