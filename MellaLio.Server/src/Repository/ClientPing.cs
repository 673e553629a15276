using System;
using System.Runtime.Serialization;

namespace MellaLio.Server.Repository
{
    /// <summary>
    /// A client's power state at one moment.
    /// </summary>
    [DataContract(IsReference = true)]
    public class ClientPing
    {
        [DataMember]
        public string ClientId { get; set; }

        [DataMember]
        public DateTime PingDate { get; set; }

        [DataMember]
        public PowerStatus Status { get; set; }
    }
}
