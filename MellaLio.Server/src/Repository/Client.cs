using System;
using System.Runtime.Serialization;

namespace MellaLio.Server.Repository
{
    /// <summary>
    /// A computer known to the server, as the manager lists it.
    /// </summary>
    [DataContract(IsReference = true)]
    public class Client
    {
        /// <summary>
        /// The record's own identifier.
        /// </summary>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// The computer's name in the directory.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// The computer account as the client reports it: DOMAIN\NAME.
        /// </summary>
        [DataMember]
        public string Account { get; set; }

        [DataMember]
        public DateTime LastConnect { get; set; }

        [DataMember]
        public string LastPowerPlan { get; set; }

        /// <summary>
        /// The logged on users, one DOMAIN\USER a line.
        /// </summary>
        [DataMember]
        public string Users { get; set; }

        /// <summary>
        /// The MAC addresses, one "E:001122334455" a line.
        /// </summary>
        [DataMember]
        public string MacAddresses { get; set; }

        /// <summary>
        /// One of the ClientStatus values.
        /// </summary>
        [DataMember]
        public int Status { get; set; }
    }
}
