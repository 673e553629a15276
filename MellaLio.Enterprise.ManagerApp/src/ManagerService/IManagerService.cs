namespace MellaLio.Enterprise.ManagerApp.ManagerService
{


    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ManagerService.IManagerService")]
    public interface IManagerService
    {

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IManagerService/GetConfiguration", ReplyAction="http://tempuri.org/IManagerService/GetConfigurationResponse")]
        MellaLio.Server.PowerConfiguration GetConfiguration();

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IManagerService/GetConfiguration", ReplyAction="http://tempuri.org/IManagerService/GetConfigurationResponse")]
        System.IAsyncResult BeginGetConfiguration(System.AsyncCallback callback, object asyncState);

        MellaLio.Server.PowerConfiguration EndGetConfiguration(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IManagerService/AddRule", ReplyAction="http://tempuri.org/IManagerService/AddRuleResponse")]
        MellaLio.Server.Rules.RuleHolder AddRule(MellaLio.Server.Rules.RuleHolder rule);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IManagerService/AddRule", ReplyAction="http://tempuri.org/IManagerService/AddRuleResponse")]
        System.IAsyncResult BeginAddRule(MellaLio.Server.Rules.RuleHolder rule, System.AsyncCallback callback, object asyncState);

        MellaLio.Server.Rules.RuleHolder EndAddRule(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IManagerService/EditRule", ReplyAction="http://tempuri.org/IManagerService/EditRuleResponse")]
        MellaLio.Server.Rules.RuleHolder EditRule(MellaLio.Server.Rules.RuleHolder rule);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IManagerService/EditRule", ReplyAction="http://tempuri.org/IManagerService/EditRuleResponse")]
        System.IAsyncResult BeginEditRule(MellaLio.Server.Rules.RuleHolder rule, System.AsyncCallback callback, object asyncState);

        MellaLio.Server.Rules.RuleHolder EndEditRule(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IManagerService/DeleteRule", ReplyAction="http://tempuri.org/IManagerService/DeleteRuleResponse")]
        void DeleteRule(MellaLio.Server.Rules.RuleHolder rule);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IManagerService/DeleteRule", ReplyAction="http://tempuri.org/IManagerService/DeleteRuleResponse")]
        System.IAsyncResult BeginDeleteRule(MellaLio.Server.Rules.RuleHolder rule, System.AsyncCallback callback, object asyncState);

        void EndDeleteRule(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IManagerService/MoveRuleUp", ReplyAction="http://tempuri.org/IManagerService/MoveRuleUpResponse")]
        bool MoveRuleUp(MellaLio.Server.Rules.RuleHolder ruleHolder);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IManagerService/MoveRuleUp", ReplyAction="http://tempuri.org/IManagerService/MoveRuleUpResponse")]
        System.IAsyncResult BeginMoveRuleUp(MellaLio.Server.Rules.RuleHolder ruleHolder, System.AsyncCallback callback, object asyncState);

        bool EndMoveRuleUp(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IManagerService/MoveRuleDown", ReplyAction="http://tempuri.org/IManagerService/MoveRuleDownResponse")]
        bool MoveRuleDown(MellaLio.Server.Rules.RuleHolder ruleHolder);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IManagerService/MoveRuleDown", ReplyAction="http://tempuri.org/IManagerService/MoveRuleDownResponse")]
        System.IAsyncResult BeginMoveRuleDown(MellaLio.Server.Rules.RuleHolder ruleHolder, System.AsyncCallback callback, object asyncState);

        bool EndMoveRuleDown(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IManagerService/ValidateADDomain", ReplyAction="http://tempuri.org/IManagerService/ValidateADDomainResponse")]
        bool ValidateADDomain(string domainName);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IManagerService/ValidateADDomain", ReplyAction="http://tempuri.org/IManagerService/ValidateADDomainResponse")]
        System.IAsyncResult BeginValidateADDomain(string domainName, System.AsyncCallback callback, object asyncState);

        bool EndValidateADDomain(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IManagerService/GetADGroup", ReplyAction="http://tempuri.org/IManagerService/GetADGroupResponse")]
        MellaLio.Server.AD.ADGroup GetADGroup(string groupName);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IManagerService/GetADGroup", ReplyAction="http://tempuri.org/IManagerService/GetADGroupResponse")]
        System.IAsyncResult BeginGetADGroup(string groupName, System.AsyncCallback callback, object asyncState);

        MellaLio.Server.AD.ADGroup EndGetADGroup(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IManagerService/GetADUser", ReplyAction="http://tempuri.org/IManagerService/GetADUserResponse")]
        MellaLio.Server.AD.ADUser GetADUser(string userName);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IManagerService/GetADUser", ReplyAction="http://tempuri.org/IManagerService/GetADUserResponse")]
        System.IAsyncResult BeginGetADUser(string userName, System.AsyncCallback callback, object asyncState);

        MellaLio.Server.AD.ADUser EndGetADUser(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IManagerService/GetADComputer", ReplyAction="http://tempuri.org/IManagerService/GetADComputerResponse")]
        MellaLio.Server.AD.ADComputer GetADComputer(string computerName);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IManagerService/GetADComputer", ReplyAction="http://tempuri.org/IManagerService/GetADComputerResponse")]
        System.IAsyncResult BeginGetADComputer(string computerName, System.AsyncCallback callback, object asyncState);

        MellaLio.Server.AD.ADComputer EndGetADComputer(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IManagerService/FindADComputers", ReplyAction="http://tempuri.org/IManagerService/FindADComputersResponse")]
        MellaLio.Server.AD.ADComputer[] FindADComputers(string domain, string computer, int maxResults);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IManagerService/FindADComputers", ReplyAction="http://tempuri.org/IManagerService/FindADComputersResponse")]
        System.IAsyncResult BeginFindADComputers(string domain, string computer, int maxResults, System.AsyncCallback callback, object asyncState);

        MellaLio.Server.AD.ADComputer[] EndFindADComputers(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IManagerService/GetDefaultDomain", ReplyAction="http://tempuri.org/IManagerService/GetDefaultDomainResponse")]
        string GetDefaultDomain();

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IManagerService/GetDefaultDomain", ReplyAction="http://tempuri.org/IManagerService/GetDefaultDomainResponse")]
        System.IAsyncResult BeginGetDefaultDomain(System.AsyncCallback callback, object asyncState);

        string EndGetDefaultDomain(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IManagerService/GetDomains", ReplyAction="http://tempuri.org/IManagerService/GetDomainsResponse")]
        string[] GetDomains();

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IManagerService/GetDomains", ReplyAction="http://tempuri.org/IManagerService/GetDomainsResponse")]
        System.IAsyncResult BeginGetDomains(System.AsyncCallback callback, object asyncState);

        string[] EndGetDomains(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IManagerService/AddPowerSchedule", ReplyAction="http://tempuri.org/IManagerService/AddPowerScheduleResponse")]
        MellaLio.Common.PowerSchedule AddPowerSchedule(MellaLio.Common.PowerSchedule schedule);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IManagerService/AddPowerSchedule", ReplyAction="http://tempuri.org/IManagerService/AddPowerScheduleResponse")]
        System.IAsyncResult BeginAddPowerSchedule(MellaLio.Common.PowerSchedule schedule, System.AsyncCallback callback, object asyncState);

        MellaLio.Common.PowerSchedule EndAddPowerSchedule(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IManagerService/EditPowerSchedule", ReplyAction="http://tempuri.org/IManagerService/EditPowerScheduleResponse")]
        MellaLio.Common.PowerSchedule EditPowerSchedule(MellaLio.Common.PowerSchedule schedule);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IManagerService/EditPowerSchedule", ReplyAction="http://tempuri.org/IManagerService/EditPowerScheduleResponse")]
        System.IAsyncResult BeginEditPowerSchedule(MellaLio.Common.PowerSchedule schedule, System.AsyncCallback callback, object asyncState);

        MellaLio.Common.PowerSchedule EndEditPowerSchedule(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IManagerService/DeletePowerSchedule", ReplyAction="http://tempuri.org/IManagerService/DeletePowerScheduleResponse")]
        void DeletePowerSchedule(MellaLio.Common.PowerSchedule schedule);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IManagerService/DeletePowerSchedule", ReplyAction="http://tempuri.org/IManagerService/DeletePowerScheduleResponse")]
        System.IAsyncResult BeginDeletePowerSchedule(MellaLio.Common.PowerSchedule schedule, System.AsyncCallback callback, object asyncState);

        void EndDeletePowerSchedule(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IManagerService/GetClients", ReplyAction="http://tempuri.org/IManagerService/GetClientsResponse")]
        Client[] GetClients();

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IManagerService/GetClients", ReplyAction="http://tempuri.org/IManagerService/GetClientsResponse")]
        System.IAsyncResult BeginGetClients(System.AsyncCallback callback, object asyncState);

        Client[] EndGetClients(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IManagerService/GetClientAccesses", ReplyAction="http://tempuri.org/IManagerService/GetClientAccessesResponse")]
        ClientAccess[] GetClientAccesses(string clientId);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IManagerService/GetClientAccesses", ReplyAction="http://tempuri.org/IManagerService/GetClientAccessesResponse")]
        System.IAsyncResult BeginGetClientAccesses(string clientId, System.AsyncCallback callback, object asyncState);

        ClientAccess[] EndGetClientAccesses(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IManagerService/DeleteClient", ReplyAction="http://tempuri.org/IManagerService/DeleteClientResponse")]
        void DeleteClient(string clientId);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IManagerService/DeleteClient", ReplyAction="http://tempuri.org/IManagerService/DeleteClientResponse")]
        System.IAsyncResult BeginDeleteClient(string clientId, System.AsyncCallback callback, object asyncState);

        void EndDeleteClient(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IManagerService/ChangeClientStatus", ReplyAction="http://tempuri.org/IManagerService/ChangeClientStatusResponse")]
        int ChangeClientStatus(string clientId, int status);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IManagerService/ChangeClientStatus", ReplyAction="http://tempuri.org/IManagerService/ChangeClientStatusResponse")]
        System.IAsyncResult BeginChangeClientStatus(string clientId, int status, System.AsyncCallback callback, object asyncState);

        int EndChangeClientStatus(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IManagerService/GetPingData", ReplyAction="http://tempuri.org/IManagerService/GetPingDataResponse")]
        MellaLio.Server.PingData[] GetPingData(string clientId, System.DateTime start, System.DateTime end);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IManagerService/GetPingData", ReplyAction="http://tempuri.org/IManagerService/GetPingDataResponse")]
        System.IAsyncResult BeginGetPingData(string clientId, System.DateTime start, System.DateTime end, System.AsyncCallback callback, object asyncState);

        MellaLio.Server.PingData[] EndGetPingData(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IManagerService/GetLicenses", ReplyAction="http://tempuri.org/IManagerService/GetLicensesResponse")]
        string[] GetLicenses();

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IManagerService/GetLicenses", ReplyAction="http://tempuri.org/IManagerService/GetLicensesResponse")]
        System.IAsyncResult BeginGetLicenses(System.AsyncCallback callback, object asyncState);

        string[] EndGetLicenses(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IManagerService/GetServerName", ReplyAction="http://tempuri.org/IManagerService/GetServerNameResponse")]
        string GetServerName();

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IManagerService/GetServerName", ReplyAction="http://tempuri.org/IManagerService/GetServerNameResponse")]
        System.IAsyncResult BeginGetServerName(System.AsyncCallback callback, object asyncState);

        string EndGetServerName(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IManagerService/AddLicense", ReplyAction="http://tempuri.org/IManagerService/AddLicenseResponse")]
        void AddLicense(string licenseKey);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IManagerService/AddLicense", ReplyAction="http://tempuri.org/IManagerService/AddLicenseResponse")]
        System.IAsyncResult BeginAddLicense(string licenseKey, System.AsyncCallback callback, object asyncState);

        void EndAddLicense(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IManagerService/RemoveLicense", ReplyAction="http://tempuri.org/IManagerService/RemoveLicenseResponse")]
        void RemoveLicense(string licenseKey);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IManagerService/RemoveLicense", ReplyAction="http://tempuri.org/IManagerService/RemoveLicenseResponse")]
        System.IAsyncResult BeginRemoveLicense(string licenseKey, System.AsyncCallback callback, object asyncState);

        void EndRemoveLicense(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IManagerService/SetMonitorMethod", ReplyAction="http://tempuri.org/IManagerService/SetMonitorMethodResponse")]
        void SetMonitorMethod(MellaLio.Server.ClientMonitorMethod monitorMethod);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IManagerService/SetMonitorMethod", ReplyAction="http://tempuri.org/IManagerService/SetMonitorMethodResponse")]
        System.IAsyncResult BeginSetMonitorMethod(MellaLio.Server.ClientMonitorMethod monitorMethod, System.AsyncCallback callback, object asyncState);

        void EndSetMonitorMethod(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IManagerService/GetMonitorMethod", ReplyAction="http://tempuri.org/IManagerService/GetMonitorMethodResponse")]
        MellaLio.Server.ClientMonitorMethod GetMonitorMethod();

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IManagerService/GetMonitorMethod", ReplyAction="http://tempuri.org/IManagerService/GetMonitorMethodResponse")]
        System.IAsyncResult BeginGetMonitorMethod(System.AsyncCallback callback, object asyncState);

        MellaLio.Server.ClientMonitorMethod EndGetMonitorMethod(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IManagerService/SetAdminGroup", ReplyAction="http://tempuri.org/IManagerService/SetAdminGroupResponse")]
        void SetAdminGroup(string adminGroup);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IManagerService/SetAdminGroup", ReplyAction="http://tempuri.org/IManagerService/SetAdminGroupResponse")]
        System.IAsyncResult BeginSetAdminGroup(string adminGroup, System.AsyncCallback callback, object asyncState);

        void EndSetAdminGroup(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IManagerService/GetAdminGroup", ReplyAction="http://tempuri.org/IManagerService/GetAdminGroupResponse")]
        string GetAdminGroup();

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IManagerService/GetAdminGroup", ReplyAction="http://tempuri.org/IManagerService/GetAdminGroupResponse")]
        System.IAsyncResult BeginGetAdminGroup(System.AsyncCallback callback, object asyncState);

        string EndGetAdminGroup(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IManagerService/WakeClients", ReplyAction="http://tempuri.org/IManagerService/WakeClientsResponse")]
        void WakeClients(string[] clientIds);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IManagerService/WakeClients", ReplyAction="http://tempuri.org/IManagerService/WakeClientsResponse")]
        System.IAsyncResult BeginWakeClients(string[] clientIds, System.AsyncCallback callback, object asyncState);

        void EndWakeClients(System.IAsyncResult result);
    }

}
