using System;
using System.Configuration;
using System.IO;
using System.Net.NetworkInformation;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Threading;
using Microsoft.Win32;
using MellaLio.Common;
using MellaLio.Server.AD;
using MellaLio.Server.PowerSchemes;
using MellaLio.Server.Repository;
using MellaLio.Server.Rules;

namespace MellaLio.Server
{
    /// <summary>
    /// The MellaLio server: serves the client agents at http://HOST:PORT/ClientService and the
    /// manager at http://HOST:PORT/ManagerService/ until it is stopped.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Held by the service calls and the ping timer while they change or list the configuration
        /// or the client records.
        /// </summary>
        public static readonly object SyncRoot = new object();

        public static PowerConfiguration Configuration;
        public static ClientStore Clients;
        public static string ConfigurationFile;

        /// <summary>
        /// Minutes between pings, the clients' own or the server's.
        /// </summary>
        public static int PingInterval;

        /// <summary>
        /// Where Wake-on-LAN packets are sent.
        /// </summary>
        public static string WakeAddress;
        public static int WakePort;

        private static Timer _pingTimer;

        static void Main(string[] args)
        {
            // License.NewTrialLicense opens HKLM\Software\Microsoft, which every Windows machine has.
            Registry.LocalMachine.CreateSubKey(@"Software\Microsoft").Close();

            int port = int.Parse(Setting("Port", "6975"));
            ConfigurationFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Setting("ConfigurationFile", "PowerConfiguration.xml"));
            string clientsFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Setting("ClientsFile", "Clients.xml"));
            PingInterval = int.Parse(Setting("PingInterval", "15"));
            WakeAddress = Setting("WakeAddress", "255.255.255.255");
            WakePort = int.Parse(Setting("WakePort", "9"));

            Configuration = LoadConfiguration(ConfigurationFile);
            Clients = ClientStore.Load(clientsFile);

            string baseAddress = "http://" + Environment.MachineName + ":" + port + "/";
            ServiceHost clientHost = new ServiceHost(new ClientService(), new Uri(baseAddress + "ClientService"));
            clientHost.AddServiceEndpoint(typeof(IClientService), new BasicHttpBinding(), "");
            clientHost.Description.Behaviors.Add(new ServiceMetadataBehavior() { HttpGetEnabled = true });
            // The manager brings its own proxy, so no WSDL is served for it: exporting one makes a
            // new PowerConfiguration, which would become PowerConfiguration.Instance.
            ServiceHost managerHost = new ServiceHost(new ManagerService(), new Uri(baseAddress + "ManagerService/"));
            managerHost.AddServiceEndpoint(typeof(IManagerService), new BasicHttpBinding(), "");
            clientHost.Open();
            managerHost.Open();

            TimeSpan interval = TimeSpan.FromMinutes(PingInterval);
            _pingTimer = new Timer(PingClients, null, interval, interval);

            Console.WriteLine("MellaLio Server listening at " + baseAddress + "ClientService and " + baseAddress + "ManagerService/");
            Thread.Sleep(Timeout.Infinite);
        }

        private static string Setting(string key, string defaultValue)
        {
            return ConfigurationManager.AppSettings[key] ?? defaultValue;
        }

        /// <summary>
        /// Reads the configuration file, or creates it with one empty schedule and a DefaultRule
        /// pointing at it.
        /// </summary>
        private static PowerConfiguration LoadConfiguration(string fileName)
        {
            if (File.Exists(fileName))
                return (PowerConfiguration)SerializationUtil.DeserializeObjectFromFile(fileName, typeof(PowerConfiguration));

            PowerConfiguration config = new PowerConfiguration();
            PowerSchedule schedule = PowerSchedule.NewInstance("Default Schedule");
            config.PowerSchedules = new PowerScheduleCollection();
            config.PowerSchedules.Add(schedule);
            IRule rule = new DefaultRule().NewInstance("Default Rule");
            rule.PowerSchedule = schedule;
            config.Rules = new RulesSet();
            config.Rules.AddNewRule(rule);
            SerializationUtil.SerializeObjectToFile(config, fileName);
            return config;
        }

        public static void SaveConfiguration()
        {
            SerializationUtil.SerializeObjectToFile(Configuration, ConfigurationFile);
        }

        /// <summary>
        /// The licence seats: the sum of Count over the keys that decode for this server and have
        /// not expired, or the trial licence's where there is no such key.
        /// </summary>
        public static int GetLicenseSeats()
        {
            int seats = 0;
            bool anyKey = false;
            foreach (string key in Configuration.LicenseKeys)
            {
                try
                {
                    License license = new License(key, Environment.MachineName);
                    if (!license.IsExpired)
                    {
                        seats += license.Count;
                        anyKey = true;
                    }
                }
                catch (KeyParseException)
                { }
            }
            if (!anyKey)
            {
                License trial = License.NewTrialLicense();
                if (!trial.IsExpired)
                    seats = trial.Count;
            }
            return seats;
        }

        /// <summary>
        /// With the monitor method ServerPing, pings each known client and records it awake or
        /// asleep.
        /// </summary>
        private static void PingClients(object state)
        {
            Client[] clients;
            lock (SyncRoot)
            {
                if (Configuration.MonitorMethod != ClientMonitorMethod.ServerPing)
                    return;
                clients = Clients.Clients.ToArray();
            }

            foreach (Client client in clients)
            {
                PowerStatus status = PowerStatus.Sleeping;
                try
                {
                    string domain, name;
                    ADTools.ParseDomainAccount(client.Account, out domain, out name);
                    if (new Ping().Send(name, 5000).Status == IPStatus.Success)
                        status = PowerStatus.Awake;
                }
                catch (Exception e)
                {
                    Logger.LogDebug("Could not ping " + client.Account + "\n" + e.Message);
                }

                lock (SyncRoot)
                {
                    if (Clients.Clients.Contains(client))
                    {
                        Clients.AddPing(client, status);
                        Clients.Save();
                    }
                }
            }
        }
    }
}
