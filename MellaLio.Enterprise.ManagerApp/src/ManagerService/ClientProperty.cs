namespace MellaLio.Enterprise.ManagerApp.ManagerService {
    using System.Runtime.Serialization;
    using System;

    /// <summary>
    /// A named property recorded for a client.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ClientProperty", Namespace="http://schemas.datacontract.org/2004/07/MellaLio.Server.Repository", IsReference=true)]
    public partial class ClientProperty : EntityObject {
    }
}
