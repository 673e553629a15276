using System;
using System.Collections.Generic;
using System.Linq;
using MellaLio.Enterprise.ManagerApp.DataAccess;
using MellaLio.Enterprise.ManagerApp.ManagerService;
using MellaLio.Server;

namespace MellaLio.Enterprise.ManagerApp.ViewModel
{
    /// <summary>
    /// For each chosen client, the share (0 to 1) of each of the last seven days, today last, that
    /// it was awake. A ping's status holds until the next ping, the last one until now; time
    /// before a day's first known status counts as not awake.
    /// </summary>
    public class WeekPowerChartViewModel : WorkspaceViewModel
    {
        public WeekPowerChartViewModel(IRepository repo, List<Client> clients)
            : base(repo)
        {
            DisplayName = Strings.WeekPowerChartViewModel_DisplayName;
            DateTime now = DateTime.Now;
            DateTime start = DateTime.Today.AddDays(-6);
            Days = Enumerable.Range(0, 7).Select(i => start.AddDays(i)).ToList();
            Clients = clients.Select(c => new ClientWeek
                {
                    Name = c.Name,
                    AwakeShares = AwakeShares(_repo.GetClientPingData(c, start, now), Days, now)
                }).ToList();
        }

        /// <summary>
        /// The seven days shown, oldest first.
        /// </summary>
        public List<DateTime> Days { get; private set; }

        public List<ClientWeek> Clients { get; private set; }

        static List<double> AwakeShares(PingData[] pingData, List<DateTime> days, DateTime now)
        {
            List<PingData> pings = pingData.OrderBy(p => p.StatusDate).ToList();
            List<double> shares = new List<double>();
            foreach (DateTime dayStart in days)
            {
                DateTime dayEnd = dayStart.AddDays(1) < now ? dayStart.AddDays(1) : now;
                double awake = 0;
                for (int i = 0; i < pings.Count; i++)
                {
                    if (pings[i].Status != PowerStatus.Awake) continue;
                    DateTime from = pings[i].StatusDate > dayStart ? pings[i].StatusDate : dayStart;
                    DateTime to = i + 1 < pings.Count ? pings[i + 1].StatusDate : now;
                    if (to > dayEnd) to = dayEnd;
                    if (to > from) awake += (to - from).TotalSeconds;
                }
                shares.Add(awake / (dayEnd - dayStart).TotalSeconds);
            }
            return shares;
        }

        /// <summary>
        /// One row of the chart: a client's name and its seven awake shares.
        /// </summary>
        public class ClientWeek
        {
            public string Name { get; set; }
            public List<double> AwakeShares { get; set; }
        }
    }
}
