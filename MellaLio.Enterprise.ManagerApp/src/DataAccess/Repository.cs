/*
 * Acts as the manager app's gateway to the remote ManagerService. It opens a WCF client to a
 * server, pulls the whole PowerConfiguration once, and then serves rules and schedules from that
 * local copy. Most changing calls go to the server first, then update the local copy and raise a
 * matching event, so a call that throws leaves both the copy and listeners untouched.
 * LoadConfiguration(string) creates the client and must run before the other server members; the
 * parameterless overload reloads through that client. Default domain, server name and monitor
 * method are cached, and each successful load resets those caches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using MellaLio.Server;
using MellaLio.Enterprise.ManagerApp.ManagerService;
using MellaLio.Server.Rules;
using MellaLio.Server.PowerSchemes;
using MellaLio.Common;
using MellaLio.Server.AD;
using MellaLio.Common.IDomain;
using System.ServiceModel;

namespace MellaLio.Enterprise.ManagerApp.DataAccess
{
    public class Repository : IRepository
    {
        /// <summary>
        /// Local copy of the server configuration; rules and schedules are read from it and kept in
        /// step by the methods below rather than refetched.
        /// </summary>
        private PowerConfiguration _powerConfig;
        /// <summary>
        /// Created by LoadConfiguration(string) and replaced on each such call; every other server
        /// member goes through it.
        /// </summary>
        private ManagerServiceClient _client;
        private string _defaultDomain;
        private ClientMonitorMethod _monitorMethod;
        /// <summary>
        /// True once GetMonitorMethod has fetched from the server; ClearCachedValues resets it.
        /// </summary>
        private bool _monitorCached;
        private string _serverName;

        public Repository() 
        {
            // Starts from the application settings; the MaxADSearchResults property can change it
            // later and FindComputers reads it on each search.
            MaxADSearchResults = Properties.Settings.Default.MaxADSearchResults;
        }

        public static string ConstructServerUri(string server)
        {
            return "http://" + (server.Contains(":") ? server : server + ":6975") + "/ManagerService/";
        }

        public event EventHandler<EventArgs> ConfigurationReloaded;

        public void LoadConfiguration()
        {
            try
            {
                // Relies on the _client created by an earlier LoadConfiguration(string); if there
                // is none, the resulting exception is caught below and Connected becomes false.
                _powerConfig = _client.GetConfiguration();

                //if it didn't go through an exception would have been thrown by now
                //so we can safely assume we're connected here
                Connected = true;

                // Cleared only after a successful fetch, so the domain and server name are
                // requested again from the freshly loaded server.
                ClearCachedValues();

                // Subscribers run after Connected is set and the cached values are cleared.
                if (ConfigurationReloaded != null)
                    ConfigurationReloaded(this, null);
            }
            catch (Exception e)
            {
                // The failure is logged and swallowed, so callers of this overload check Connected
                // instead of catching.
                Logger.LogMessage("Error Loading Configuration:\n" + e.ToString(), EventLogEntryType.Warning);
                Connected = false;
            }
        }

        public void LoadConfiguration(string server)
        {
            try
            {
                // The previous channel is aborted before it is replaced, so switching servers does
                // not leave the old connection open.
                if (_client != null)
                    _client.Abort();
                // The endpoint configuration named httpManager supplies the binding, while the
                // address comes from ConstructServerUri.
                _client = new ManagerServiceClient("httpManager", ConstructServerUri(server));
                _powerConfig = _client.GetConfiguration();
                // Unlike the parameterless overload, this one does not raise
                // ConfigurationReloaded.
                Connected = true;
                ClearCachedValues();
            }
            catch (Exception e)
            {
                Logger.LogMessage("Error Loading Configuration:\n" + e.ToString(), EventLogEntryType.Warning);
                Connected = false;
                // Rethrown after logging, so a caller connecting to a new server sees the failure
                // directly, with Connected already false.
                throw e;
            }
        }

        /// <summary>
        /// The monitor method cache is reset too, so GetLastMonitorMethod asks the server again.
        /// </summary>
        private void ClearCachedValues()
        {
            _defaultDomain = null;
            _serverName = null;
            _monitorCached = false;
        }

        private bool _connected;

        public bool Connected 
        { 
            get { return _connected; }
            set { _connected = value; }
        }

        #region Rules

        public RulesSet GetRules()
        {
            // Returns the cached list itself, so changes made by the methods below show up here
            // without a reload.
            return _powerConfig.Rules;
        }

        public bool ContainsRule(IRule rule)
        {
            return _powerConfig.Rules.Contains(rule);
        }

        public event EventHandler<RuleAddedEventArgs> RuleAdded;

        public void AddRule(IRule rule)
        {
            // Stamped before sending, so the server receives the modification details with the
            // rule.
            ModificationInfo.SetModificationInfo(rule);
            IRule newRule = _client.AddRule(new RuleHolder(rule)).Rule;

            // The server's version is copied into the caller's instance instead of storing
            // newRule, so views already holding this object see the values the server assigned.
            newRule.CopyInto(rule);

            // Inserted at index 0, so a newly added rule comes first in the local list.
            _powerConfig.Rules.Insert(0, rule);

            if (RuleAdded != null)
                RuleAdded(this, new RuleAddedEventArgs(rule));
        }

        public event EventHandler<RuleEditedEventArgs> RuleEdited;

        public void EditRule(IRule rule)
        {
            ModificationInfo.SetModificationInfo(rule);

            //rule.CopyInto accessible from IRule interface
            IRule newRule = _client.EditRule(new RuleHolder(rule)).Rule;

            // No list update is needed: the cached list holds this same instance, which now
            // carries the server's values.
            newRule.CopyInto(rule);

            if (RuleEdited != null)
                RuleEdited(this, new RuleEditedEventArgs(rule));

        }

        public event EventHandler<RuleDeletedEventArgs> RuleDeleted;

        public void DeleteRule(IRule rule)
        {
            RuleHolder holder = new RuleHolder(rule);
            _client.DeleteRule(holder);

            // Removed locally only after the server call returns; if that call throws, the cached
            // list and RuleDeleted listeners stay unchanged.
            _powerConfig.Rules.Remove(rule);

            if (RuleDeleted != null)
                RuleDeleted(this, new RuleDeletedEventArgs(rule));
        }

        public event EventHandler<RuleMovedEventArgs> RuleMoved;

        public void MoveRuleUp(IRule rule)
        {
            // The server's bool decides: on false the local order is left as it is and no event is
            // raised.
            if (_client.MoveRuleUp(new RuleHolder(rule)))
            {
                GetRules().MoveUp(rule);
                // RuleMovedEventArgs gets true, false here and false, true in MoveRuleDown.
                if (RuleMoved != null)
                    RuleMoved(this, new RuleMovedEventArgs(rule, true, false));
            }
        }

        public void MoveRuleDown(IRule rule)
        {
            if (_client.MoveRuleDown(new RuleHolder(rule)))
            {
                GetRules().MoveDown(rule);
                if (RuleMoved != null)
                    RuleMoved(this, new RuleMovedEventArgs(rule, false, true));
            }
        }

        #endregion // Rules

        #region Schedules
        public PowerScheduleCollection GetSchedules()
        {
            return _powerConfig.PowerSchedules;
        }

        public bool ContainsSchedule(PowerSchedule schedule)
        {
            return _powerConfig.PowerSchedules.Contains(schedule);
        }

        public event EventHandler<ScheduleAddedEventArgs> ScheduleAdded;

        public void AddSchedule(PowerSchedule sched)
        {
            ModificationInfo.SetModificationInfo(sched);
            PowerSchedule newSched = _client.AddPowerSchedule(sched);

            newSched.CopyInto(sched);

            // Appended at the end, unlike rules, which are inserted first.
            _powerConfig.PowerSchedules.Add(sched);

            if (ScheduleAdded != null)
                ScheduleAdded(this, new ScheduleAddedEventArgs(sched));
        }

        public event EventHandler<ScheduleEditedEventArgs> ScheduleEdited;

        public void EditSchedule(PowerSchedule sched)
        {
            ModificationInfo.SetModificationInfo(sched);
            PowerSchedule newSched = _client.EditPowerSchedule(sched);

            newSched.CopyInto(sched);

            if (ScheduleEdited != null)
                ScheduleEdited(this, new ScheduleEditedEventArgs(sched));
        }

        public event EventHandler<ScheduleDeletedEventArgs> ScheduleDeleted;

        public void DeleteSchedule(PowerSchedule sched)
        {
            // The server is asked to delete only schedules present in the local copy;
            // ScheduleDeleted is raised either way.
            if (_powerConfig.PowerSchedules.Contains(sched))
            {
                _client.DeletePowerSchedule(sched);
                _powerConfig.PowerSchedules.Remove(sched);
            }

            if (ScheduleDeleted != null)
                ScheduleDeleted(this, new ScheduleDeletedEventArgs(sched));
        }
        #endregion // Schedules

        #region AD-related
        public int MaxADSearchResults { get; set; }

        public ADGroup GetADGroup(string groupAccount)
        {
            return _client.GetADGroup(groupAccount);
        }

        public IADObject GetADObject(string objectAccount, DomainObjectClass oClass)
        {
            // Only group, user and computer are handled; any other class returns null without
            // contacting the server.
            switch (oClass)
            {
                case DomainObjectClass.group:
                    return _client.GetADGroup(objectAccount);
                case DomainObjectClass.user:
                    return _client.GetADUser(objectAccount);
                case DomainObjectClass.computer:
                    return _client.GetADComputer(objectAccount);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Asynchronous; the result arrives via ValidateADDomainCompleted. The handler is attached
        /// before the call and removed if starting the call throws, so it is not left attached; the
        /// domain is then reported as not valid.
        /// </summary>
        public void ValidateADDomain(string domainName)
        {
            _client.ValidateADDomainCompleted += new EventHandler<ValidateADDomainCompletedEventArgs>(AsyncValidateADDomainCompleted);
            try
            {
                _client.ValidateADDomainAsync(domainName);
            }
            catch
            {
                _client.ValidateADDomainCompleted -= new EventHandler<ValidateADDomainCompletedEventArgs>(AsyncValidateADDomainCompleted);
                if (ValidateADDomainCompleted != null)
                    ValidateADDomainCompleted(this, new ValidateADDomainEventArgs(false));
            }
        }

        public event EventHandler<ValidateADDomainEventArgs> ValidateADDomainCompleted;

        private void AsyncValidateADDomainCompleted(object sender, ValidateADDomainCompletedEventArgs e)
        {
            // Detached on completion so repeated validations each get one callback. A failed call
            // reports the domain as not valid.
            _client.ValidateADDomainCompleted -= new EventHandler<ValidateADDomainCompletedEventArgs>(AsyncValidateADDomainCompleted);
            if (ValidateADDomainCompleted != null)
                ValidateADDomainCompleted(this, new ValidateADDomainEventArgs(e.Error == null && e.Result));
        }

        public string GetDefaultDomain()
        {
            // Fetched once per load and reset by ClearCachedValues; a null reply is not cached, so
            // it is fetched again on the next call.
            if (_defaultDomain == null)
                _defaultDomain = _client.GetDefaultDomain();
            return _defaultDomain;
        }

        public List<string> GetDomains()
        {
            return _client.GetDomains().ToList();
        }

        public List<ADComputer> FindComputers(string domain, string computer)
        {
            try
            {
                // Results are capped at MaxADSearchResults. Only a FaultException becomes an empty
                // list; other failures, such as communication errors, reach the caller.
                return _client.FindADComputers(domain, computer, MaxADSearchResults).ToList();
            }
            catch (FaultException fe)
            {
                Logger.LogDebug("Error finding computers\n" + fe.ToString());

                return new List<ADComputer>();
            }
        }
        #endregion

        public void ExportConfiguration(string fileName)
        {
            // Writes the locally cached configuration, including the changes mirrored by the
            // methods above, not a fresh copy from the server.
            SerializationUtil.SerializeObjectToFile(_powerConfig, fileName);
        }

        public void SetClientMonitorMethod(ClientMonitorMethod monitorMethod)
        {
            _client.SetMonitorMethod(monitorMethod);
            // Updated after the server call succeeds, but _monitorCached is left as it is, so
            // GetLastMonitorMethod still asks the server if nothing was fetched since the last
            // load.
            _monitorMethod = monitorMethod;
        }

        public ClientMonitorMethod GetMonitorMethod()
        {
            // Always asks the server and refreshes the cache that GetLastMonitorMethod reads.
            _monitorMethod = _client.GetMonitorMethod();
            _monitorCached = true;
            return _monitorMethod;
        }

        public ClientMonitorMethod GetLastMonitorMethod()
        {
            if (_monitorCached)
                return _monitorMethod;
            else
                return GetMonitorMethod();
        }

        public void SetAdminGroup(string adminGroupName)
        {
            _client.SetAdminGroup(adminGroupName);
        }

        public string GetAdminGroup()
        {
            return _client.GetAdminGroup();
        }

        public Client[] GetAllClients() 
        {
            return _client.GetClients();
        }

        public ClientAccess[] GetClientAccesses(Client client)
        {
            // Only the client's Id is sent to the server.
            return _client.GetClientAccesses(client.Id);
        }
        
        /// <summary>
        /// Delete this client.
        /// </summary>
        public void DeleteClient(Client client) 
        {
            // ClientDeleted is raised only if the server call returns without throwing; no local
            // client list is kept here.
            _client.DeleteClient(client.Id);

            if (ClientDeleted != null)
                ClientDeleted(this, new ClientDeletedEventArgs() { Client = client });
        }

        public event EventHandler<ClientDeletedEventArgs> ClientDeleted;

        public int ChangeClientStatus(Client client, int status) 
        {
            try
            {
                // ClientStatusChanged carries the status the server returned, which may differ
                // from the status requested.
                int newStatus = _client.ChangeClientStatus(client.Id, status);
                if (ClientStatusChanged != null)
                    ClientStatusChanged(this, new ClientStatusChangedEventArgs() { Client = client, Status = newStatus });
                
                return newStatus;
            }
            catch
            {
                // On any failure the client's current Status is both broadcast and returned, so
                // bound views can fall back to it; the Client object is not modified in either
                // branch.
                if (ClientStatusChanged != null)
                    ClientStatusChanged(this, new ClientStatusChangedEventArgs() { Client = client, Status = client.Status });
                
                return client.Status;
            }
                        
        }

        public event EventHandler<ClientStatusChangedEventArgs> ClientStatusChanged;

        public PingData[] GetClientPingData(Client client, DateTime start, DateTime end) 
        {
            return _client.GetPingData(client.Id, start, end);
        }

        public List<string> GetLicenses()
        {
            return _client.GetLicenses().ToList();
        }

        public string GetServerName()
        {
            // Cached like the default domain: fetched once per load, and a null reply is fetched
            // again.
            if (_serverName == null)
                _serverName = _client.GetServerName();
            return _serverName;
        }

        public void AddLicense(string licenseKey)
        {
            _client.AddLicense(licenseKey);
            // The event follows the server call, so a thrown error means no LicenseAdded;
            // DeleteLicense works the same way.
            if (LicenseAdded != null)
                LicenseAdded(this, new LicenseAddedEventArgs() { LicenseKey = licenseKey });
        }

        public void DeleteLicense(string licenseKey)
        {
            _client.RemoveLicense(licenseKey);
            if (LicenseDeleted != null)
                LicenseDeleted(this, new LicenseDeletedEventArgs() { LicenseKey = licenseKey });
        }

        public event EventHandler<LicenseAddedEventArgs> LicenseAdded;

        public event EventHandler<LicenseDeletedEventArgs> LicenseDeleted;

        public void WakeClients(List<string> clientIds)
        {
            // The ids are passed to the server as one array in a single call.
            _client.WakeClients(clientIds.ToArray());
        }
    }
}
