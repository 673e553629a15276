/*
 * Calls the manager service contract directly, through channels from ServerFixture, to check the
 * server side of rule and schedule editing, directory look-ups, licence checks and wake requests.
 * The rule test also restarts the server to show that the changes are stored, not just kept in
 * memory. The wake test listens on the fixture's wake port for the packets the server sends.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using MellaLio.Common;
using MellaLio.Server;
using MellaLio.Server.Rules;
using Xunit;

[Collection("Directory")]
public class ServiceManagerTests
{
    /// <summary>
    /// A specific-computers rule with no computers is used here only for ordering, editing and
    /// storage.
    /// </summary>
    static IRule Rule(string name, PowerSchedule schedule)
    {
        IRule rule = new SpecificComputersRule().NewInstance(name);
        rule.PowerSchedule = schedule;
        return rule;
    }

    static string[] RuleNames(IManagerService manager)
    {
        return manager.GetConfiguration().Rules.Select(r => r.Name).ToArray();
    }

    [Fact]
    public void RulesAddedMovedEditedAndDeletedComeBackSoAlsoAfterARestart()
    {
        using (ServerFixture server = new ServerFixture())
        {
            IManagerService manager = ServerFixture.Channel<IManagerService>(server.ManagerServiceUrl);
            PowerSchedule schedule = manager.GetConfiguration().PowerSchedules.Single();
            IRule a = Rule("A", schedule), b = Rule("B", schedule);
            manager.AddRule(new RuleHolder(a));
            manager.AddRule(new RuleHolder(b));
            // The rule added last is on top, and the default rule stays last.
            Assert.Equal(new[] { "B", "A", "Default Rule" }, RuleNames(manager));

            // MoveRuleUp returns true only when the rule moved, so a second move from the top
            // gives false. B, now just above the default, cannot move down.
            Assert.True(manager.MoveRuleUp(new RuleHolder(a)));
            Assert.False(manager.MoveRuleUp(new RuleHolder(a)));
            Assert.False(manager.MoveRuleDown(new RuleHolder(b)));
            Assert.Equal(new[] { "A", "B", "Default Rule" }, RuleNames(manager));

            a.Name = "A edited";
            // EditRule returns the stored rule, so the new name can be read from its reply.
            Assert.Equal("A edited", manager.EditRule(new RuleHolder(a)).Rule.Name);
            manager.DeleteRule(new RuleHolder(b));
            Assert.Equal(new[] { "A edited", "Default Rule" }, RuleNames(manager));

            // After a restart, the existing channel still works, and the configuration loaded from
            // storage keeps the rule order, the names and the schedule Ids.
            server.Stop();
            server.Start();
            PowerConfiguration restarted = manager.GetConfiguration();
            Assert.Equal(new[] { "A edited", "Default Rule" }, restarted.Rules.Select(r => r.Name));
            Assert.All(restarted.Rules, r => Assert.Equal(schedule.Id, r.PowerSchedule.Id));
        }
    }

    [Fact]
    public void ScheduleAddedEditedInPlaceAndDeleted()
    {
        using (ServerFixture server = new ServerFixture())
        {
            IManagerService manager = ServerFixture.Channel<IManagerService>(server.ManagerServiceUrl);
            IClientService clients = ServerFixture.Channel<IClientService>(server.ClientServiceUrl);
            manager.GetConfiguration();
            PowerSchedule schedule = manager.AddPowerSchedule(PowerSchedule.NewInstance("Weekdays"));
            SpecificComputersRule rule = (SpecificComputersRule)Rule("WS01", schedule);
            rule.Computers.Add(manager.GetADComputer(@"CORP\WS01"));
            manager.AddRule(new RuleHolder(rule));

            // The schedule is changed on the caller's copy and then sent. WS01's served schedule
            // shows the new name and interval, so the rule follows the edit.
            schedule.Name = "Workdays";
            schedule.UpdateInterval = TimeSpan.FromHours(2);
            Assert.Equal("Workdays", manager.EditPowerSchedule(schedule).Name);
            // The rule keeps pointing at the edited schedule.
            PowerSchedule served = ServiceClientTests.Schedule(clients.GetPowerSchedule(ServiceClientTests.Info(@"CORP\WS01")));
            Assert.Equal("Workdays", served.Name);
            Assert.Equal(TimeSpan.FromHours(2), served.UpdateInterval);

            // The rule that uses the schedule is deleted first, so no rule points at the schedule
            // when it goes.
            manager.DeleteRule(new RuleHolder(rule));
            manager.DeletePowerSchedule(schedule);
            Assert.Equal(new[] { "Default Schedule" }, manager.GetConfiguration().PowerSchedules.Select(s => s.Name));
        }
    }

    [Fact]
    public void DirectoryLookUpsAnswerFromTheDirectoryAndAnInvalidLicenceKeyIsRefused()
    {
        using (ServerFixture server = new ServerFixture())
        {
            IManagerService manager = ServerFixture.Channel<IManagerService>(server.ManagerServiceUrl);
            // This fixture's directory has the single domain corp.test, and a search for "WS" with
            // a limit of 10 returns six computers.
            Assert.Equal(new[] { "corp.test" }, manager.GetDomains());
            Assert.Equal("corp.test", manager.GetDefaultDomain());
            Assert.True(manager.ValidateADDomain("corp.test"));
            Assert.False(manager.ValidateADDomain("elsewhere.test"));
            Assert.Equal(6, manager.FindADComputers("corp.test", "WS", 10).Length);
            Assert.Equal("WS02", manager.GetADComputer(@"CORP\WS02").Name);
            // Server-side failures, such as an unknown computer or a bad key, reach the caller as
            // FaultException. A refused key leaves no licence stored.
            Assert.Throws<FaultException>(() => manager.GetADComputer(@"CORP\NOPE"));

            Assert.Throws<FaultException>(() => manager.AddLicense("not-a-licence-key"));
            Assert.Empty(manager.GetLicenses());
        }
    }

    [Fact]
    public void WakePacketForEachMacAddressOfAClientReachesTheWakeAddress()
    {
        // The listener is bound to the wake port before the wake request, so no packet arrives
        // before it is listening.
        using (ServerFixture server = new ServerFixture())
        using (UdpClient listener = new UdpClient(new IPEndPoint(IPAddress.Loopback, server.WakePort)))
        {
            IManagerService manager = ServerFixture.Channel<IManagerService>(server.ManagerServiceUrl);
            ClientInfo info = ServiceClientTests.Info(@"CORP\WS01");
            // Each line of MACAddress holds one address after a prefix and a colon. One packet is
            // expected per line, in order.
            info.MACAddress = "E:001122334455\nW:AABBCCDDEEFF\n";
            ServerFixture.Channel<IClientService>(server.ClientServiceUrl).GetPowerSchedule(info);

            manager.WakeClients(new[] { manager.GetClients().Single().Id });
            // The timeout makes Receive throw after 10 seconds instead of blocking the test
            // forever.
            listener.Client.ReceiveTimeout = 10000;
            foreach (string mac in new[] { "001122334455", "AABBCCDDEEFF" })
            {
                IPEndPoint from = null;
                byte[] packet = listener.Receive(ref from);
                // A Wake-on-LAN magic packet is six 0xFF bytes followed by the MAC sixteen times,
                // 6 + 96 = 102 bytes. It is compared as hex with the dashes from BitConverter
                // removed.
                string expected = "FFFFFFFFFFFF" + string.Concat(Enumerable.Repeat(mac, 16));
                Assert.Equal(expected, BitConverter.ToString(packet).Replace("-", ""));
            }
        }
    }
}
