using System;
using System.Runtime.Serialization;

namespace MellaLio.Server.Repository
{
    /// <summary>
    /// One report of a client to the server.
    /// </summary>
    [DataContract(IsReference = true)]
    public class ClientAccess
    {
        [DataMember]
        public DateTime AccessDate { get; set; }

        [DataMember]
        public string ClientId { get; set; }

        /// <summary>
        /// The power plan active on the client.
        /// </summary>
        [DataMember]
        public string PowerScheme { get; set; }

        /// <summary>
        /// The Id of the schedule the client runs, as text.
        /// </summary>
        [DataMember]
        public string Schedule { get; set; }

        /// <summary>
        /// What the client reported, e.g. "Get Schedule".
        /// </summary>
        [DataMember]
        public string Status { get; set; }
    }
}
