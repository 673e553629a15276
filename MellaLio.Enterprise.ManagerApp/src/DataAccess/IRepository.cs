/*
 * Declares what the manager's view models call to read and change the server's setup: the
 * configuration load, an ordered rule list moved one step at a time, power schedules, directory
 * lookups, the monitor method and admin group, clients and licences. Most mutating methods return
 * nothing, so callers follow their effects through the paired events or by reading again.
 */
using System;
using System.Collections.Generic;
using MellaLio.Common;
using MellaLio.Enterprise.ManagerApp.ManagerService;
using MellaLio.Server;
using MellaLio.Server.AD;
using MellaLio.Server.PowerSchemes;
using MellaLio.Server.Rules;

namespace MellaLio.Enterprise.ManagerApp.DataAccess
{
    /// <summary>
    /// What the view models ask of the server's configuration, clients and licences, and the
    /// events that tell them of each change made through it.
    /// </summary>
    public interface IRepository
    {
        event EventHandler<EventArgs> ConfigurationReloaded;
        void LoadConfiguration();
        /// <summary>
        /// Takes the server to load from; the parameterless overload names none, so its target is
        /// left to the implementation.
        /// </summary>
        void LoadConfiguration(string server);
        bool Connected { get; }

        #region Rules
        RulesSet GetRules();
        bool ContainsRule(IRule rule);
        event EventHandler<RuleAddedEventArgs> RuleAdded;
        void AddRule(IRule rule);
        void EditRule(IRule rule);
        event EventHandler<RuleDeletedEventArgs> RuleDeleted;
        void DeleteRule(IRule rule);
        event EventHandler<RuleMovedEventArgs> RuleMoved;
        /// <summary>
        /// Returns nothing, unlike the proxy's MoveRuleUp and MoveRuleDown, which return bool;
        /// whether a rule moved shows through RuleMoved or a fresh GetRules.
        /// </summary>
        void MoveRuleUp(IRule rule);
        void MoveRuleDown(IRule rule);
        #endregion

        #region Schedules
        PowerScheduleCollection GetSchedules();
        bool ContainsSchedule(PowerSchedule schedule);
        event EventHandler<ScheduleAddedEventArgs> ScheduleAdded;
        void AddSchedule(PowerSchedule sched);
        void EditSchedule(PowerSchedule sched);
        event EventHandler<ScheduleDeletedEventArgs> ScheduleDeleted;
        void DeleteSchedule(PowerSchedule sched);
        #endregion

        #region AD-related
        ADGroup GetADGroup(string groupAccount);
        IADObject GetADObject(string objectAccount, DomainObjectClass oClass);
        string GetDefaultDomain();
        List<string> GetDomains();
        /// <summary>
        /// Takes no result limit, unlike the proxy's FindADComputers, so any cap on the number of
        /// matches is the implementation's.
        /// </summary>
        List<ADComputer> FindComputers(string domain, string computer);
        #endregion

        void ExportConfiguration(string fileName);
        void SetClientMonitorMethod(ClientMonitorMethod monitorMethod);
        ClientMonitorMethod GetMonitorMethod();
        void SetAdminGroup(string adminGroupName);
        string GetAdminGroup();

        #region Clients
        Client[] GetAllClients();
        /// <summary>
        /// Client calls here take the whole Client, where the proxy's matching calls take only a
        /// client id string.
        /// </summary>
        ClientAccess[] GetClientAccesses(Client client);
        void DeleteClient(Client client);
        event EventHandler<ClientDeletedEventArgs> ClientDeleted;
        int ChangeClientStatus(Client client, int status);
        event EventHandler<ClientStatusChangedEventArgs> ClientStatusChanged;
        PingData[] GetClientPingData(Client client, DateTime start, DateTime end);
        void WakeClients(List<string> clientIds);
        #endregion

        #region Licenses
        List<string> GetLicenses();
        string GetServerName();
        void AddLicense(string licenseKey);
        void DeleteLicense(string licenseKey);
        event EventHandler<LicenseAddedEventArgs> LicenseAdded;
        event EventHandler<LicenseDeletedEventArgs> LicenseDeleted;
        #endregion
    }
}
