using System;
using System.ServiceModel;
using MellaLio.Common;
using MellaLio.Server.AD;
using MellaLio.Server.Repository;
using MellaLio.Server.Rules;

namespace MellaLio.Server
{
    /// <summary>
    /// The service the manager calls to read and change the server's configuration and clients.
    /// </summary>
    [ServiceContract]
    public interface IManagerService
    {
        [OperationContract]
        PowerConfiguration GetConfiguration();

        /// <summary>
        /// Adds the rule at the front of the rules, as RulesSet.AddNewRule does.
        /// </summary>
        [OperationContract]
        RuleHolder AddRule(RuleHolder rule);

        /// <summary>
        /// Copies the rule into the one with the same Id.
        /// </summary>
        [OperationContract]
        RuleHolder EditRule(RuleHolder rule);

        [OperationContract]
        void DeleteRule(RuleHolder rule);

        /// <summary>
        /// Answers whether the rule moved.
        /// </summary>
        [OperationContract]
        bool MoveRuleUp(RuleHolder ruleHolder);

        /// <summary>
        /// Answers whether the rule moved.
        /// </summary>
        [OperationContract]
        bool MoveRuleDown(RuleHolder ruleHolder);

        [OperationContract]
        bool ValidateADDomain(string domainName);

        [OperationContract]
        ADGroup GetADGroup(string groupName);

        [OperationContract]
        ADUser GetADUser(string userName);

        [OperationContract]
        ADComputer GetADComputer(string computerName);

        [OperationContract]
        ADComputer[] FindADComputers(string domain, string computer, int maxResults);

        [OperationContract]
        string GetDefaultDomain();

        [OperationContract]
        string[] GetDomains();

        [OperationContract]
        PowerSchedule AddPowerSchedule(PowerSchedule schedule);

        /// <summary>
        /// Copies the schedule into the one with the same Id, which the rules keep pointing at.
        /// </summary>
        [OperationContract]
        PowerSchedule EditPowerSchedule(PowerSchedule schedule);

        [OperationContract]
        void DeletePowerSchedule(PowerSchedule schedule);

        [OperationContract]
        Client[] GetClients();

        [OperationContract]
        ClientAccess[] GetClientAccesses(string clientId);

        [OperationContract]
        void DeleteClient(string clientId);

        /// <summary>
        /// Sets the client's status, if the licence seats allow it, and answers the status it now
        /// has.
        /// </summary>
        [OperationContract]
        int ChangeClientStatus(string clientId, int status);

        [OperationContract]
        PingData[] GetPingData(string clientId, DateTime start, DateTime end);

        [OperationContract]
        string[] GetLicenses();

        [OperationContract]
        string GetServerName();

        /// <summary>
        /// Adds a key that decodes for this server, has not expired and is not held already.
        /// </summary>
        [OperationContract]
        void AddLicense(string licenseKey);

        [OperationContract]
        void RemoveLicense(string licenseKey);

        [OperationContract]
        void SetMonitorMethod(ClientMonitorMethod monitorMethod);

        [OperationContract]
        ClientMonitorMethod GetMonitorMethod();

        [OperationContract]
        void SetAdminGroup(string adminGroup);

        [OperationContract]
        string GetAdminGroup();

        /// <summary>
        /// Sends a Wake-on-LAN packet for each MAC address of each client.
        /// </summary>
        [OperationContract]
        void WakeClients(string[] clientIds);
    }
}
