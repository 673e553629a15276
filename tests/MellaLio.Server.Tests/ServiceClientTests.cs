/*
 * Talks to the server's client and manager service contracts over channels from ServerFixture. The
 * tests cover how a schedule is chosen for a computer, how licence seats are handed out and freed,
 * and how status reports and pings are stored. Info and Schedule are public so that the manager
 * service tests can reuse them.
 */
using System;
using System.Linq;
using MellaLio.Common;
using MellaLio.Server;
using MellaLio.Server.Repository;
using MellaLio.Server.Rules;
using Xunit;

// In "Directory" because the rules and configurations read here go through the process-wide
// PowerConfiguration.Instance.
[Collection("Directory")]
public class ServiceClientTests
{
    /// <summary>
    /// The "Get Schedule" status is stored as the client's first access, as the last test checks.
    /// </summary>
    public static ClientInfo Info(string machine)
    {
        return new ClientInfo { MachineName = machine, Status = "Get Schedule" };
    }

    /// <summary>
    /// The assertion message shows ErrorDetails if the call failed. Otherwise Payload holds the
    /// schedule as XML.
    /// </summary>
    public static PowerSchedule Schedule(ScheduleResult result)
    {
        Assert.True(result.Success, result.ErrorDetails);
        return (PowerSchedule)SerializationUtil.DeserializeObject(result.Payload, typeof(PowerSchedule));
    }

    [Fact]
    public void KnownComputerGetsTheFirstMatchingRulesScheduleAndAnUnknownOneNotFound()
    {
        using (ServerFixture server = new ServerFixture())
        {
            IManagerService manager = ServerFixture.Channel<IManagerService>(server.ManagerServiceUrl);
            IClientService clients = ServerFixture.Channel<IClientService>(server.ClientServiceUrl);
            manager.GetConfiguration();
            PowerSchedule night = manager.AddPowerSchedule(PowerSchedule.NewInstance("Night"));
            SpecificComputersRule rule = (SpecificComputersRule)new SpecificComputersRule().NewInstance("WS01 only");
            rule.PowerSchedule = night;
            rule.Computers.Add(manager.GetADComputer(@"CORP\WS01"));
            manager.AddRule(new RuleHolder(rule));

            // WS01 matches the specific rule before the default rule, and WS02 falls through to
            // the default.
            ScheduleResult ws01 = clients.GetPowerSchedule(Info(@"CORP\WS01"));
            Assert.Equal(night.Id, Schedule(ws01).Id);
            // With the starting monitor method no pings are asked for. After ClientMessage is set,
            // pings are asked for with an interval of 15.
            Assert.False(ws01.SendPings);
            Assert.Equal("Default Schedule", Schedule(clients.GetPowerSchedule(Info(@"CORP\WS02"))).Name);

            // An unknown computer gets a failure naming the exception type, with its account in
            // the details, and is not registered. Only WS01 and WS02 appear as clients.
            ScheduleResult unknown = clients.GetPowerSchedule(Info(@"CORP\NOPE"));
            Assert.False(unknown.Success);
            Assert.Equal("ComputerAccountNotFoundException", unknown.Result);
            Assert.Contains(@"CORP\NOPE", unknown.ErrorDetails);
            Assert.Equal(new[] { @"CORP\WS01", @"CORP\WS02" }, manager.GetClients().Select(c => c.Account).OrderBy(a => a));

            manager.SetMonitorMethod(ClientMonitorMethod.ClientMessage);
            ScheduleResult pinging = clients.GetPowerSchedule(Info(@"CORP\WS01"));
            Assert.True(pinging.SendPings);
            Assert.Equal(15, pinging.PingInterval);
        }
    }

    [Fact]
    public void SeatsRunOutAndADeactivatedClientFreesOneUntilActivatedAgain()
    {
        using (ServerFixture server = new ServerFixture())
        {
            IManagerService manager = ServerFixture.Channel<IManagerService>(server.ManagerServiceUrl);
            IClientService clients = ServerFixture.Channel<IClientService>(server.ClientServiceUrl);
            // No key: the trial licence's 5 seats.
            for (int i = 1; i <= 5; i++)
                Assert.Equal("AcquiredLicense", clients.GetPowerSchedule(Info(@"CORP\WS0" + i)).Result);
            // With the five seats taken, a sixth computer gets an empty schedule that updates
            // hourly. A computer that already holds a seat then gets OK.
            ScheduleResult sixth = clients.GetPowerSchedule(Info(@"CORP\WS06"));
            Assert.Equal("UnlicensedClient", sixth.Result);
            Assert.Empty(Schedule(sixth));
            Assert.Equal(TimeSpan.FromHours(1), Schedule(sixth).UpdateInterval);
            Assert.Equal("OK", clients.GetPowerSchedule(Info(@"CORP\WS01")).Result);

            Client[] all = manager.GetClients();
            string ws01 = all.Single(c => c.Account == @"CORP\WS01").Id, ws06 = all.Single(c => c.Account == @"CORP\WS06").Id;
            // Activating WS06 while no seat is free leaves it Unlicensed. Deactivating WS01 frees
            // a seat, WS06 takes it on its next request, and activating WS01 again then fails and
            // leaves it Deactivated.
            Assert.Equal(ClientStatus.Unlicensed, manager.ChangeClientStatus(ws06, ClientStatus.Active));
            Assert.Equal(ClientStatus.Deactivated, manager.ChangeClientStatus(ws01, ClientStatus.Deactivated));
            Assert.Equal("DeactivatedClient", clients.GetPowerSchedule(Info(@"CORP\WS01")).Result);
            Assert.Equal("AcquiredLicense", clients.GetPowerSchedule(Info(@"CORP\WS06")).Result);
            Assert.Equal(ClientStatus.Deactivated, manager.ChangeClientStatus(ws01, ClientStatus.Active));

            // Once WS06 gives up its seat, WS01 activates and is served a named schedule again.
            Assert.Equal(ClientStatus.Deactivated, manager.ChangeClientStatus(ws06, ClientStatus.Deactivated));
            Assert.Equal(ClientStatus.Active, manager.ChangeClientStatus(ws01, ClientStatus.Active));
            Assert.NotEmpty(Schedule(clients.GetPowerSchedule(Info(@"CORP\WS01"))).Name);
        }
    }

    [Fact]
    public void StatusReportsAndPingsAreRecordedAndComeBackBetweenTwoDates()
    {
        using (ServerFixture server = new ServerFixture())
        {
            IManagerService manager = ServerFixture.Channel<IManagerService>(server.ManagerServiceUrl);
            IClientService clients = ServerFixture.Channel<IClientService>(server.ClientServiceUrl);
            // Before a computer has asked for a schedule, it is unknown, so pings and status
            // reports are not answered OK.
            Assert.NotEqual("OK", clients.SendClientPing(Info(@"CORP\WS01")));
            Assert.NotEqual("OK", clients.SetClientStatus(Info(@"CORP\WS01")));

            // before and after bracket the ping, so the first window must hold it and the window
            // after must be empty.
            DateTime before = DateTime.Now;
            clients.GetPowerSchedule(Info(@"CORP\WS01"));
            Assert.Equal("OK", clients.SendClientPing(Info(@"CORP\WS01")));
            ClientInfo report = Info(@"CORP\WS01");
            report.Status = "Power Plan Applied";
            report.CurrentPowerPlan = "Home/Office Desk";
            Assert.Equal("OK", clients.SetClientStatus(report));
            DateTime after = DateTime.Now;

            Client client = manager.GetClients().Single();
            // The status report sets LastPowerPlan, and the accesses come back in order with the
            // status each one carried.
            Assert.Equal("Home/Office Desk", client.LastPowerPlan);
            Assert.Equal(new[] { "Get Schedule", "Power Plan Applied" }, manager.GetClientAccesses(client.Id).Select(a => a.Status));
            Assert.Equal(PowerStatus.Awake, Assert.Single(manager.GetPingData(client.Id, before, after)).Status);
            Assert.Empty(manager.GetPingData(client.Id, after, after.AddHours(1)));

            // Deleting a client also removes its access records.
            manager.DeleteClient(client.Id);
            Assert.Empty(manager.GetClients());
            Assert.Empty(manager.GetClientAccesses(client.Id));
        }
    }
}
