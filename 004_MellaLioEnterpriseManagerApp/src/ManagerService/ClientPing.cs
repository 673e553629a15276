namespace MellaLio.Enterprise.ManagerApp.ManagerService {
    using System.Runtime.Serialization;
    using System;

    /// <summary>
    /// A client's power state at one moment.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ClientPing", Namespace="http://schemas.datacontract.org/2004/07/MellaLio.Server.Repository", IsReference=true)]
    public partial class ClientPing : EntityObject {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ClientIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime PingDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private MellaLio.Server.PowerStatus StatusField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ClientId {
            get {
                return this.ClientIdField;
            }
            set {
                if ((object.ReferenceEquals(this.ClientIdField, value) != true)) {
                    this.ClientIdField = value;
                    this.RaisePropertyChanged("ClientId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime PingDate {
            get {
                return this.PingDateField;
            }
            set {
                if ((this.PingDateField.Equals(value) != true)) {
                    this.PingDateField = value;
                    this.RaisePropertyChanged("PingDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public MellaLio.Server.PowerStatus Status {
            get {
                return this.StatusField;
            }
            set {
                if ((this.StatusField.Equals(value) != true)) {
                    this.StatusField = value;
                    this.RaisePropertyChanged("Status");
                }
            }
        }
    }
}
