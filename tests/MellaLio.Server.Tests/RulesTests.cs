/*
 * Checks rule matching against the test directory, how RulesSet orders rules, and the XML round
 * trip of a whole PowerConfiguration. Rules are made through the Rule helper and tested with
 * ClientInfo values built by Client. The last test serializes a full configuration and compares
 * each part after reading it back.
 */
using System;
using System.Linq;
using MellaLio.Common;
using MellaLio.Server;
using MellaLio.Server.AD;
using MellaLio.Server.PowerSchemes;
using MellaLio.Server.Rules;
using Xunit;

// The rules read their schedules from PowerConfiguration.Instance, which is process-wide, so
// these tests share the "Directory" collection with every other user of it.
[Collection("Directory")]
public class RulesTests
{
    /// <summary>
    /// Every test runs against the same test directory, which is set up again before each one.
    /// </summary>
    public RulesTests()
    {
        TestDirectory.Use();
    }

    static ClientInfo Client(string machine, string user)
    {
        return new ClientInfo { MachineName = machine, UserName = user };
    }

    /// <summary>
    /// NewInstance is called on a throwaway T, and its result is cast back to T.
    /// </summary>
    static T Rule<T>(string name) where T : IRule, new()
    {
        return (T)new T().NewInstance(name);
    }

    [Fact]
    public void GroupRulesMatchByDirectGroupMembership()
    {
        UserGroupRule sales = Rule<UserGroupRule>("sales");
        // A user group rule with no group matches nobody.
        Assert.False(sales.TestRule(Client(@"CORP\WS01", @"CORP\alice")));
        sales.Group = ADGroup.FromDomainAccount(@"CORP\Sales");
        // Only the user in Sales matches, and the machine makes no difference.
        Assert.True(sales.TestRule(Client(@"CORP\WS01", @"CORP\alice")));
        Assert.False(sales.TestRule(Client(@"CORP\WS01", @"CORP\bob")));

        UserGroupRule staff = Rule<UserGroupRule>("staff");
        staff.Group = ADGroup.FromDomainAccount(@"CORP\All Staff");
        Assert.True(staff.TestRule(Client(@"CORP\WS01", @"CORP\bob")));

        ComputerGroupRule office = Rule<ComputerGroupRule>("office");
        // A computer group rule matches on the machine. WS01 matches with either user, and LAB01
        // does not match even with a user that Sales matched.
        office.Group = (ADGroup)ADTools.FindADObjects("CORP", "Office", DomainObjectClass.group, 5).Single();
        Assert.True(office.TestRule(Client(@"CORP\WS01", @"CORP\bob")));
        Assert.False(office.TestRule(Client(@"CORP\LAB01", @"CORP\alice")));
    }

    [Fact]
    public void UnknownAccountsGiveWhatTheRulesGive()
    {
        UserGroupRule sales = Rule<UserGroupRule>("sales");
        sales.Group = ADGroup.FromDomainAccount(@"CORP\Sales");
        // Unknown users and computers give false, not an exception.
        Assert.False(sales.TestRule(Client(@"CORP\WS01", @"CORP\nobody")));
        ComputerGroupRule office = Rule<ComputerGroupRule>("office");
        office.Group = ADGroup.FromDomainAccount(@"CORP\Office PCs");
        Assert.False(office.TestRule(Client(@"CORP\NOPE", @"CORP\alice")));

        SpecificComputersRule specific = Rule<SpecificComputersRule>("specific");
        specific.Computers.Add(ADComputer.FromDomainAccount(@"CORP\WS02$"));
        Assert.False(specific.TestRule(Client(@"CORP\NOPE", @"CORP\alice")));
        // The domain counts: OTHER\WS02 does not match the listed CORP\WS02$. The default rule
        // matches even an empty ClientInfo.
        Assert.False(specific.TestRule(Client(@"OTHER\WS02", @"CORP\alice")));
        Assert.True(Rule<DefaultRule>("default").TestRule(new ClientInfo()));
    }

    [Fact]
    public void SpecificComputersRuleMatchesItsListedComputers()
    {
        SpecificComputersRule rule = Rule<SpecificComputersRule>("specific");
        // Accounts listed with or without a trailing "$" both match machine names given without
        // it.
        rule.Computers.Add(ADComputer.FromDomainAccount(@"CORP\WS02"));
        rule.Computers.Add(ADComputer.FromDomainAccount(@"CORP\LAB01$"));
        Assert.True(rule.TestRule(Client(@"CORP\WS02", null)));
        Assert.True(rule.TestRule(Client(@"CORP\LAB01", null)));
        Assert.False(rule.TestRule(Client(@"CORP\WS01", null)));
    }

    [Fact]
    public void AddsAndMovesKeepTheDefaultRuleLast()
    {
        // AddNewRule puts each rule on top but keeps the default last. Adding def, a, b gives b,
        // a, def, and a second default rule throws.
        RulesSet set = new RulesSet();
        DefaultRule def = Rule<DefaultRule>("default");
        UserGroupRule a = Rule<UserGroupRule>("a");
        ComputerGroupRule b = Rule<ComputerGroupRule>("b");
        set.AddNewRule(def);
        set.AddNewRule(a);
        set.AddNewRule(b);
        Assert.Equal(new IRule[] { b, a, def }, set);
        Assert.Throws<ArgumentException>(() => set.AddNewRule(Rule<DefaultRule>("second")));

        // a sits just above the default, so it cannot move down, and MoveDown on it throws instead
        // of doing nothing. The default rule moves neither way.
        Assert.False(set.CanMoveDown(a));
        Assert.Throws<ArgumentException>(() => set.MoveDown(a));
        Assert.False(set.CanMoveUp(b));
        Assert.False(set.CanMoveUp(def));
        Assert.False(set.CanMoveDown(def));
        // Moving b down swaps it with a, giving a, b, def, and moving it up restores b, a, def.
        set.MoveDown(b);
        Assert.Equal(new IRule[] { a, b, def }, set);
        set.MoveUp(b);
        Assert.Equal(new IRule[] { b, a, def }, set);
    }

    [Fact]
    public void ConfigurationWithItsRulesSurvivesItsXmlForm()
    {
        // Builds a configuration with two schedules, a rule of every kind, two licence keys, an
        // admin group and a monitor method, so that every part is checked after the round trip.
        PowerConfiguration config = new PowerConfiguration();
        config.PowerSchedules = new PowerScheduleCollection();
        PowerSchedule day = PowerSchedule.NewInstance("Day"), night = PowerSchedule.NewInstance("Night");
        night.Add(PowerScheme.NewInstance("Sleep early"));
        config.PowerSchedules.Add(day);
        config.PowerSchedules.Add(night);

        config.Rules = new RulesSet();
        UserGroupRule users = Rule<UserGroupRule>("users");
        users.Group = ADGroup.FromDomainAccount(@"CORP\Sales");
        users.PowerSchedule = night;
        ComputerGroupRule pcs = Rule<ComputerGroupRule>("pcs");
        pcs.Group = ADGroup.FromDomainAccount(@"CORP\Office PCs");
        pcs.PowerSchedule = night;
        SpecificComputersRule specific = Rule<SpecificComputersRule>("specific");
        specific.Computers.Add(ADComputer.FromDomainAccount(@"CORP\WS01$"));
        specific.Computers.Add(ADComputer.FromDomainAccount(@"CORP\WS02$"));
        specific.PowerSchedule = night;
        DefaultRule def = Rule<DefaultRule>("default");
        def.PowerSchedule = day;
        // Each new rule goes above the others, except that the default stays last. Adding def,
        // specific, pcs, users therefore gives users, pcs, specific, default, as checked below.
        foreach (IRule r in new IRule[] { def, specific, pcs, users })
            config.Rules.AddNewRule(r);
        config.LicenseKeys.Add("first key");
        config.LicenseKeys.Add("second key");
        config.AdminGroup = @"CORP\MellaLio Admins";
        config.MonitorMethod = ClientMonitorMethod.ServerPing;

        string xml = SerializationUtil.SerializeObject(config);
        PowerConfiguration back = (PowerConfiguration)SerializationUtil.DeserializeObject(xml, typeof(PowerConfiguration));

        // Deserializing makes the result the process-wide instance.
        Assert.Same(back, PowerConfiguration.Instance);
        Assert.Equal(new[] { day.Id, night.Id }, back.PowerSchedules.Select(s => s.Id));
        Assert.Equal("Sleep early", back.PowerSchedules[night.Id].Single().Name);
        Assert.Equal(config.Rules.Select(r => r.GetType()), back.Rules.Select(r => r.GetType()));
        Assert.Equal(config.Rules.Select(r => r.Id), back.Rules.Select(r => r.Id));
        Assert.Equal(new[] { "users", "pcs", "specific", "default" }, back.Rules.Select(r => r.Name));
        // The rules read back point at the same schedule objects found by Id in the read
        // configuration, not at separate copies.
        Assert.All(back.Rules.Take(3), r => Assert.Same(back.PowerSchedules[night.Id], r.PowerSchedule));
        Assert.Same(back.PowerSchedules[day.Id], back.Rules[3].PowerSchedule);
        ADGroup group = ((UserGroupRule)back.Rules[0]).Group;
        Assert.Equal(users.Group.ObjectGuid, group.ObjectGuid);
        // The group keeps its name, domain account and DN as well as its GUID.
        Assert.Equal(new[] { "Sales", @"CORP\Sales", users.Group.ObjectDn },
            new[] { group.Name, group.DomainAccount, group.ObjectDn });
        Assert.Equal(pcs.Group.ObjectGuid, ((ComputerGroupRule)back.Rules[1]).Group.ObjectGuid);
        Assert.Equal(new[] { "WS01", "WS02" }, ((SpecificComputersRule)back.Rules[2]).Computers.Select(c => c.Name));
        // Computers read back compare equal to the ones added, in the same order.
        Assert.Equal(specific.Computers, ((SpecificComputersRule)back.Rules[2]).Computers);
        Assert.Equal(new[] { "first key", "second key" }, back.LicenseKeys);
        Assert.Equal(@"CORP\MellaLio Admins", back.AdminGroup);
        Assert.Equal(ClientMonitorMethod.ServerPing, back.MonitorMethod);

        // A new configuration has empty schedules and rules, and is written and read back so.
        back = (PowerConfiguration)SerializationUtil.DeserializeObject(SerializationUtil.SerializeObject(new PowerConfiguration()), typeof(PowerConfiguration));
        // A new configuration writes and reads back with empty schedules and rules.
        Assert.Empty(back.PowerSchedules);
        Assert.Empty(back.Rules);
    }
}
