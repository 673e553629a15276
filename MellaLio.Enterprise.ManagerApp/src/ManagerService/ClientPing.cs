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
    }
}
