/*
 * Runs the agent's Repository against an in-process ServerFixture whose directory XML is built
 * here. The first test sets up a schedule, a rule naming this computer and message-based
 * monitoring through the manager service. It then checks the schedule the agent receives and the
 * reports the server records. The second test spends the trial seats on other computers, then
 * rewrites the directory without this computer.
 */
using System;
using System.IO;
using System.Linq;
using MellaLio.Common;
using MellaLio.Enterprise.ClientApp;
using MellaLio.Server;
using MellaLio.Server.Rules;
using Xunit;
using ClientStatus = MellaLio.Enterprise.ClientApp.ClientStatus;
using Repository = MellaLio.Enterprise.ClientApp.Repository;

/// <summary>
/// The agent's Repository against the real server. Under Mono the agent reports itself as
/// MACHINE\MACHINE, so the server's directory holds a domain of that name with this computer.
/// </summary>
[Collection("Agent")]
public class RepositoryTests : AgentTestBase
{
    /// <summary>
    /// The rule below looks up this computer by this account, and the server later records its
    /// client under the same string.
    /// </summary>
    static readonly string Account = Environment.UserDomainName + "\\" + Environment.MachineName;

    static string DirectoryXml(bool withThisComputer)
    {
        // Produces five other computers, WS01 to WS05, which the second test uses to take the
        // trial seats.
        string others = string.Concat(Enumerable.Range(1, 5).Select(i => "<computer name='WS0" + i + "'/>"));
        // The netbios name equals Environment.UserDomainName, so an account of the form
        // "domain\machine" resolves inside this domain.
        return "<directory><domain name='" + Environment.UserDomainName + ".test' netbios='" + Environment.UserDomainName + "'>"
            + (withThisComputer ? "<computer name='" + Environment.MachineName + "'/>" : "") + others + "</domain></directory>";
    }

    [Fact]
    public void ScheduleOfTheMatchingRuleWithPingSettingsAndReportsReachTheServer()
    {
        using (ServerFixture server = new ServerFixture(DirectoryXml(true)))
        {
            IManagerService manager = ServerFixture.Channel<IManagerService>(server.ManagerServiceUrl);
            manager.GetConfiguration();
            PowerSchedule night = manager.AddPowerSchedule(PowerSchedule.NewInstance("Night"));
            SpecificComputersRule rule = (SpecificComputersRule)new SpecificComputersRule().NewInstance("This computer");
            rule.PowerSchedule = night;
            rule.Computers.Add(manager.GetADComputer(Account));
            manager.AddRule(new RuleHolder(rule));
            // The assertions below expect this setting to turn pings on with an interval of 15.
            manager.SetMonitorMethod(ClientMonitorMethod.ClientMessage);
            Repository.SetConfiguration(server.Address);

            ClientPowerSchedule schedule = Repository.GetSchedule();
            Assert.Equal(night.Id, schedule.PowerSchedule.Id);
            Assert.Equal(ClientStatus.Active, schedule.Status);
            Assert.True(schedule.SendPings);
            Assert.Equal(15, schedule.PingInterval);
            // GetSchedule also stores the received schedule id in client.config, and Load reads it
            // back from there.
            Assert.Equal(night.Id, ClientConfiguration.Load().CurrentPowerScheduleId);

            // The time taken before sending bounds the window in which exactly one ping must fall.
            DateTime before = DateTime.Now;
            Repository.SendPowerStatus();
            Repository.SendClientPing();
            MellaLio.Server.Repository.Client client = manager.GetClients().Single();
            Assert.Equal(Account, client.Account);
            Assert.Equal("Home/Office Desk", client.LastPowerPlan);
            // The server keeps the accesses in order: first the schedule fetch, then the
            // applied-plan report.
            Assert.Equal(new[] { "Get Schedule", "Power Plan Applied" }, manager.GetClientAccesses(client.Id).Select(a => a.Status));
            Assert.Single(manager.GetPingData(client.Id, before, DateTime.Now));
        }
    }

    [Fact]
    public void UnlicensedWhenTheSeatsAreTakenAndNotFoundOutsideTheDirectory()
    {
        using (ServerFixture server = new ServerFixture(DirectoryXml(true)))
        {
            // No licence key: the trial licence's seats go to the first five computers.
            IClientService others = ServerFixture.Channel<IClientService>(server.ClientServiceUrl);
            // Each of these calls registers a client and takes one seat, so this computer arrives
            // after the seats are gone.
            for (int i = 1; i <= 5; i++)
                others.GetPowerSchedule(new MellaLio.Server.ClientInfo { MachineName = Environment.UserDomainName + @"\WS0" + i });
            Repository.SetConfiguration(server.Address);

            ClientPowerSchedule schedule = Repository.GetSchedule();
            Assert.Equal(ClientStatus.Unlicensed, schedule.Status);
            // An unlicensed reply carries an empty PowerSchedule rather than null.
            Assert.Empty(schedule.PowerSchedule);

            // With this computer dropped from the directory file, the next fetch throws instead of
            // returning a status.
            File.WriteAllText(server.DirectoryFile, DirectoryXml(false));
            Assert.Throws<ComputerAccountNotFoundException>(() => Repository.GetSchedule());
        }
    }
}
