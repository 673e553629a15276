namespace MellaLio.Enterprise.ManagerApp.ManagerService
{


    /// <summary>
    /// Proxy for the server's ManagerService; each call goes over the channel of the endpoint
    /// configuration it was made from, to the address given.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public partial class ManagerServiceClient : System.ServiceModel.ClientBase<MellaLio.Enterprise.ManagerApp.ManagerService.IManagerService>
    {

        private BeginOperationDelegate onBeginValidateADDomainDelegate;

        private EndOperationDelegate onEndValidateADDomainDelegate;

        private System.Threading.SendOrPostCallback onValidateADDomainCompletedDelegate;

        public ManagerServiceClient(string endpointConfigurationName, string remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public MellaLio.Server.PowerConfiguration GetConfiguration()
        {
            return base.Channel.GetConfiguration();
        }

        public MellaLio.Server.Rules.RuleHolder AddRule(MellaLio.Server.Rules.RuleHolder rule)
        {
            return base.Channel.AddRule(rule);
        }

        public MellaLio.Server.Rules.RuleHolder EditRule(MellaLio.Server.Rules.RuleHolder rule)
        {
            return base.Channel.EditRule(rule);
        }

        public void DeleteRule(MellaLio.Server.Rules.RuleHolder rule)
        {
            base.Channel.DeleteRule(rule);
        }

        public bool MoveRuleUp(MellaLio.Server.Rules.RuleHolder ruleHolder)
        {
            return base.Channel.MoveRuleUp(ruleHolder);
        }

        public bool MoveRuleDown(MellaLio.Server.Rules.RuleHolder ruleHolder)
        {
            return base.Channel.MoveRuleDown(ruleHolder);
        }

        public MellaLio.Server.AD.ADGroup GetADGroup(string groupName)
        {
            return base.Channel.GetADGroup(groupName);
        }

        public MellaLio.Server.AD.ADUser GetADUser(string userName)
        {
            return base.Channel.GetADUser(userName);
        }

        public MellaLio.Server.AD.ADComputer GetADComputer(string computerName)
        {
            return base.Channel.GetADComputer(computerName);
        }

        public MellaLio.Server.AD.ADComputer[] FindADComputers(string domain, string computer, int maxResults)
        {
            return base.Channel.FindADComputers(domain, computer, maxResults);
        }

        public string GetDefaultDomain()
        {
            return base.Channel.GetDefaultDomain();
        }

        public string[] GetDomains()
        {
            return base.Channel.GetDomains();
        }

        public MellaLio.Common.PowerSchedule AddPowerSchedule(MellaLio.Common.PowerSchedule schedule)
        {
            return base.Channel.AddPowerSchedule(schedule);
        }

        public MellaLio.Common.PowerSchedule EditPowerSchedule(MellaLio.Common.PowerSchedule schedule)
        {
            return base.Channel.EditPowerSchedule(schedule);
        }

        public void DeletePowerSchedule(MellaLio.Common.PowerSchedule schedule)
        {
            base.Channel.DeletePowerSchedule(schedule);
        }

        public Client[] GetClients()
        {
            return base.Channel.GetClients();
        }

        public ClientAccess[] GetClientAccesses(string clientId)
        {
            return base.Channel.GetClientAccesses(clientId);
        }

        public void DeleteClient(string clientId)
        {
            base.Channel.DeleteClient(clientId);
        }

        public int ChangeClientStatus(string clientId, int status)
        {
            return base.Channel.ChangeClientStatus(clientId, status);
        }

        public MellaLio.Server.PingData[] GetPingData(string clientId, System.DateTime start, System.DateTime end)
        {
            return base.Channel.GetPingData(clientId, start, end);
        }

        public string[] GetLicenses()
        {
            return base.Channel.GetLicenses();
        }

        public string GetServerName()
        {
            return base.Channel.GetServerName();
        }

        public void AddLicense(string licenseKey)
        {
            base.Channel.AddLicense(licenseKey);
        }

        public void RemoveLicense(string licenseKey)
        {
            base.Channel.RemoveLicense(licenseKey);
        }

        public void SetMonitorMethod(MellaLio.Server.ClientMonitorMethod monitorMethod)
        {
            base.Channel.SetMonitorMethod(monitorMethod);
        }

        public MellaLio.Server.ClientMonitorMethod GetMonitorMethod()
        {
            return base.Channel.GetMonitorMethod();
        }

        public void SetAdminGroup(string adminGroup)
        {
            base.Channel.SetAdminGroup(adminGroup);
        }

        public string GetAdminGroup()
        {
            return base.Channel.GetAdminGroup();
        }

        public void WakeClients(string[] clientIds)
        {
            base.Channel.WakeClients(clientIds);
        }

        public event System.EventHandler<ValidateADDomainCompletedEventArgs> ValidateADDomainCompleted;

        private System.IAsyncResult OnBeginValidateADDomain(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            string domainName = ((string)(inValues[0]));
            return base.Channel.BeginValidateADDomain(domainName, callback, asyncState);
        }

        private object[] OnEndValidateADDomain(System.IAsyncResult result)
        {
            bool retVal = base.Channel.EndValidateADDomain(result);
            return new object[] {
                    retVal};
        }

        private void OnValidateADDomainCompleted(object state)
        {
            if ((this.ValidateADDomainCompleted != null))
            {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.ValidateADDomainCompleted(this, new ValidateADDomainCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void ValidateADDomainAsync(string domainName)
        {
            this.ValidateADDomainAsync(domainName, null);
        }

        /// <summary>
        /// Starts the call and returns at once; ValidateADDomainCompleted is raised on the caller's
        /// synchronization context when the answer or an error arrives.
        /// </summary>
        public void ValidateADDomainAsync(string domainName, object userState)
        {
            if ((this.onBeginValidateADDomainDelegate == null))
            {
                this.onBeginValidateADDomainDelegate = new BeginOperationDelegate(this.OnBeginValidateADDomain);
            }
            if ((this.onEndValidateADDomainDelegate == null))
            {
                this.onEndValidateADDomainDelegate = new EndOperationDelegate(this.OnEndValidateADDomain);
            }
            if ((this.onValidateADDomainCompletedDelegate == null))
            {
                this.onValidateADDomainCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnValidateADDomainCompleted);
            }
            base.InvokeAsync(this.onBeginValidateADDomainDelegate, new object[] {
                        domainName}, this.onEndValidateADDomainDelegate, this.onValidateADDomainCompletedDelegate, userState);
        }
    }
}
