using System;
using System.Linq;
using MellaLio.Common;
using MellaLio.Server;
using MellaLio.Server.AD;
using MellaLio.Server.PowerSchemes;
using MellaLio.Server.Rules;
using Xunit;

// PowerConfiguration.Instance is process-wide: every test that makes a configuration is in the
// "Directory" collection.
[Collection("Directory")]
public class ConfigurationTests
{
    [Fact]
    public void ConfigurationSurvivesItsXmlForm()
    {
        PowerConfiguration config = new PowerConfiguration();
        config.PowerSchedules = new PowerScheduleCollection();
        PowerSchedule day = PowerSchedule.NewInstance("Day"), night = PowerSchedule.NewInstance("Night");
        night.Add(PowerScheme.NewInstance("Sleep early"));
        config.PowerSchedules.Add(day);
        config.PowerSchedules.Add(night);
        UserGroupRule users = (UserGroupRule)new UserGroupRule().NewInstance("users");
        users.Group = new ADGroup { Name = "Sales", DomainAccount = @"CORP\Sales", ObjectGuid = Guid.NewGuid().ToString(), ObjectDn = "CN=Sales,DC=corp,DC=test" };
        users.PowerSchedule = night;
        DefaultRule def = (DefaultRule)new DefaultRule().NewInstance("default");
        def.PowerSchedule = day;
        config.Rules = new RulesSet();
        config.Rules.AddNewRule(def);
        config.Rules.AddNewRule(users);
        config.LicenseKeys.Add("first key");
        config.LicenseKeys.Add("second key");
        config.AdminGroup = @"CORP\MellaLio Admins";
        config.MonitorMethod = ClientMonitorMethod.ServerPing;

        string xml = SerializationUtil.SerializeObject(config);
        PowerConfiguration back = (PowerConfiguration)SerializationUtil.DeserializeObject(xml, typeof(PowerConfiguration));

        Assert.Same(back, PowerConfiguration.Instance);
        Assert.Equal(new[] { day.Id, night.Id }, back.PowerSchedules.Select(s => s.Id));
        Assert.Equal("Sleep early", back.PowerSchedules[night.Id].Single().Name);
        Assert.Equal(new[] { "users", "default" }, back.Rules.Select(r => r.Name));
        Assert.Same(back.PowerSchedules[night.Id], back.Rules[0].PowerSchedule);
        Assert.Same(back.PowerSchedules[day.Id], back.Rules[1].PowerSchedule);
        Assert.Equal(users.Group.ObjectGuid, ((UserGroupRule)back.Rules[0]).Group.ObjectGuid);
        Assert.Equal(new[] { "first key", "second key" }, back.LicenseKeys);
        Assert.Equal(@"CORP\MellaLio Admins", back.AdminGroup);
        Assert.Equal(ClientMonitorMethod.ServerPing, back.MonitorMethod);
    }
}
