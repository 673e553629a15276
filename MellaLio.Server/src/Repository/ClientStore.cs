using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;

namespace MellaLio.Server.Repository
{
    /// <summary>
    /// The server's client records (clients, their accesses and pings), kept in one XML file.
    /// Callers save after each change.
    /// </summary>
    [DataContract(Name = "ClientRecords")]
    public class ClientStore
    {
        private string _fileName;

        [DataMember]
        public List<Client> Clients { get; set; }

        [DataMember]
        public List<ClientAccess> Accesses { get; set; }

        [DataMember]
        public List<ClientPing> Pings { get; set; }

        /// <summary>
        /// Reads the records from the file, or starts empty records where there is no file yet.
        /// </summary>
        public static ClientStore Load(string fileName)
        {
            ClientStore store;
            if (File.Exists(fileName))
                using (XmlReader reader = XmlReader.Create(fileName))
                    store = (ClientStore)new DataContractSerializer(typeof(ClientStore)).ReadObject(reader);
            else
                store = new ClientStore() { Clients = new List<Client>(), Accesses = new List<ClientAccess>(), Pings = new List<ClientPing>() };
            store._fileName = fileName;
            return store;
        }

        public void Save()
        {
            using (XmlWriter writer = XmlWriter.Create(_fileName, new XmlWriterSettings() { Indent = true }))
                new DataContractSerializer(typeof(ClientStore)).WriteObject(writer, this);
        }

        public Client Find(string id)
        {
            return Clients.FirstOrDefault(c => c.Id == id);
        }

        /// <summary>
        /// Finds a client by its computer account (DOMAIN\NAME), ignoring case.
        /// </summary>
        public Client FindByAccount(string account)
        {
            return Clients.FirstOrDefault(c => string.Equals(c.Account, account, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Adds a new client; it holds no licence seat yet.
        /// </summary>
        public Client Add(string account)
        {
            Client client = new Client() { Id = Guid.NewGuid().ToString(), Account = account, Status = ClientStatus.Unlicensed };
            Clients.Add(client);
            return client;
        }

        /// <summary>
        /// Takes what the client reports into its record and keeps the report as an access.
        /// </summary>
        public void RecordAccess(Client client, ClientInfo info)
        {
            client.Users = info.UserName;
            client.MacAddresses = info.MACAddress;
            client.LastConnect = DateTime.Now;
            client.LastPowerPlan = info.CurrentPowerPlan;

            Accesses.Add(new ClientAccess()
            {
                AccessDate = client.LastConnect,
                ClientId = client.Id,
                PowerScheme = info.CurrentPowerPlan,
                Schedule = info.CurrentPowerSchedule.ToString(),
                Status = info.Status
            });
        }

        public void AddPing(Client client, PowerStatus status)
        {
            Pings.Add(new ClientPing() { ClientId = client.Id, PingDate = DateTime.Now, Status = status });
        }

        /// <summary>
        /// The number of clients that hold a licence seat.
        /// </summary>
        public int ActiveCount
        {
            get { return Clients.Count(c => c.Status == ClientStatus.Active); }
        }

        /// <summary>
        /// Removes the client with its accesses and pings.
        /// </summary>
        public void Delete(Client client)
        {
            Clients.Remove(client);
            Accesses.RemoveAll(a => a.ClientId == client.Id);
            Pings.RemoveAll(p => p.ClientId == client.Id);
        }

        public ClientAccess[] GetAccesses(string clientId)
        {
            return Accesses.Where(a => a.ClientId == clientId).ToArray();
        }

        /// <summary>
        /// The client's pings from start to end (both included), oldest first.
        /// </summary>
        public PingData[] GetPingData(string clientId, DateTime start, DateTime end)
        {
            return Pings.Where(p => p.ClientId == clientId && p.PingDate >= start && p.PingDate <= end)
                .OrderBy(p => p.PingDate)
                .Select(p => new PingData() { Status = p.Status, StatusDate = p.PingDate })
                .ToArray();
        }
    }
}
