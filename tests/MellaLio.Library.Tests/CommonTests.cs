using System;
using System.Linq;
using MellaLio;
using MellaLio.Common;
using Xunit;

public class CommonTests
{
    /// <summary>
    /// Gives every scheme the same 7:30 start, so the tests differ only in name and days.
    /// </summary>
    static PowerScheme Scheme(string name, DaysOfWeek days)
    {
        PowerScheme s = PowerScheme.NewInstance(name);
        s.StartDays = days;
        s.StartTime = new DateTime(2020, 1, 6, 7, 30, 0);
        return s;
    }

    [Fact]
    public void ScheduleAndSchemesSurviveTheirXmlForm()
    {
        PowerSchedule schedule = PowerSchedule.NewInstance("Office");
        schedule.User = "alice";
        schedule.ChangeDate = new DateTime(2021, 3, 4, 5, 6, 7);
        PowerScheme day = Scheme("Day", DaysOfWeek.Monday | DaysOfWeek.Friday);
        SchemeDefaults.ApplyDefaults(BasedOnScheme.PowerSaver, day);
        day.Description = "desc";
        day.ACLockConsole = ConsoleLockBehavior.DoNotLock;
        day.MediaSharingSleepBehavior = MediaSharingSleepBehavior.AllowTheComputerToEnterAwayMode;
        schedule.Add(day);
        schedule.Add(Scheme("Night", DaysOfWeek.Sunday));

        string xml = SerializationUtil.SerializeObject(schedule);
        PowerSchedule back = (PowerSchedule)SerializationUtil.DeserializeObject(xml, typeof(PowerSchedule));

        Assert.Equal(schedule.Id, back.Id);
        Assert.Equal("Office", back.Name);
        // UpdateInterval is never set on this schedule, so one hour is the value the round trip
        // yields when it is left alone.
        Assert.Equal(TimeSpan.FromHours(1), back.UpdateInterval);
        Assert.Equal("alice", back.User);
        Assert.Equal(schedule.ChangeDate, back.ChangeDate);
        Assert.Equal(new[] { "Day", "Night" }, back.Select(s => s.Name));
        // Indexing by a scheme's Guid finds it regardless of position, while Select above shows
        // that the add order was kept.
        PowerScheme d = back[day.Id];
        Assert.Equal("desc", d.Description);
        Assert.Equal(DaysOfWeek.Monday | DaysOfWeek.Friday, d.StartDays);
        Assert.Equal(day.StartTime, d.StartTime);
        Assert.Equal(BasedOnScheme.PowerSaver, d.BasedOn);
        // These are the PowerSaver defaults, listed display before drive, whereas the theory below
        // lists drive before display (180 and 600 swap places). The DC lock stays at the default
        // because only the AC lock was changed.
        Assert.Equal(new uint[] { 600, 180, 0, 1200, 120, 60, 180, 3600, 120 },
            new[] { d.ACDisplayValue, d.ACDriveValue, d.ACHibernateValue, d.ACSleepValue, d.ACUnattendedSleepValue,
                d.DCDisplayValue, d.DCDriveValue, d.DCHibernateValue, d.DCSleepValue });
        Assert.Equal(ConsoleLockBehavior.DoNotLock, d.ACLockConsole);
        Assert.Equal(ConsoleLockBehavior.LockTheConsole, d.DCLockConsole);
        Assert.Equal(MediaSharingSleepBehavior.AllowTheComputerToEnterAwayMode, d.MediaSharingSleepBehavior);
    }

    [Fact]
    public void ValidationReportsNameAndStartDays()
    {
        PowerScheme s = Scheme("", 0);
        Assert.False(s.IsValid);
        Assert.Equal("A schedule name is required.", s["Name"]);
        Assert.Equal("At least one START DAY must be selected.", s["StartDays"]);
        // Error ends every message with "\n", including the last one, and is null once the scheme
        // is valid.
        Assert.Equal("A schedule name is required.\nAt least one START DAY must be selected.\n", s.Error);
        s.Name = new string('x', 31);
        Assert.Equal("Name can be up to 100 characters in length.", s["Name"]);
        s.Name = "Ok";
        s.StartDays = DaysOfWeek.Saturday;
        Assert.True(s.IsValid);
        Assert.Null(s.Error);

        // A schedule without a name and without schemes reports both problems, yet naming it alone
        // makes it valid.
        PowerSchedule schedule = PowerSchedule.NewInstance(null);
        Assert.False(schedule.IsValid);
        Assert.Equal("A schedule name is required.", schedule["Name"]);
        Assert.StartsWith("There must be at least one power scheme", schedule["Children"]);
        schedule.Name = "Empty";
        Assert.True(schedule.IsValid);
    }

    /// <summary>
    /// Each row lists, in order: AC drive, display, hibernate, sleep, unattended sleep, then DC
    /// drive, display, hibernate, sleep, matching the array built below.
    /// </summary>
    [Theory]
    [InlineData(BasedOnScheme.Balanced, new uint[] { 0, 600, 0, 0, 120, 600, 300, 1200, 300 })]
    [InlineData(BasedOnScheme.HighPerformance, new uint[] { 1200, 1200, 0, 0, 120, 1200, 1200, 0, 3600 })]
    [InlineData(BasedOnScheme.PowerSaver, new uint[] { 180, 600, 0, 1200, 120, 180, 60, 3600, 120 })]
    public void SchemeDefaultsSetEveryTimeout(BasedOnScheme basis, uint[] expected)
    {
        PowerScheme s = new PowerScheme();
        SchemeDefaults.ApplyDefaults(basis, s);
        Assert.Equal(expected, new[] { s.ACDriveValue, s.ACDisplayValue, s.ACHibernateValue, s.ACSleepValue,
            s.ACUnattendedSleepValue, s.DCDriveValue, s.DCDisplayValue, s.DCHibernateValue, s.DCSleepValue });
        Assert.Equal(basis, s.BasedOn);
        Assert.Equal(ConsoleLockBehavior.LockTheConsole, s.ACLockConsole);
    }

    [Fact]
    public void DurationLabels()
    {
        Assert.Equal(new[] { "Never", "1 minute", "2 minutes", "3 minutes", "5 minutes", "10 minutes", "15 minutes",
            "20 minutes", "25 minutes", "30 minutes", "45 minutes", "1 hour", "2 hours", "3 hours", "4 hours", "5 hours" },
            Duration.CreateStandardDurationsSet().Select(d => d.ToString()));
        // In the forever set a zero duration reads "Ever", whereas zero in the standard set reads
        // "Never"; it still equals new Duration(0).
        Duration ever = Duration.CreateForeverDurationSet()[0];
        Assert.Equal("Ever", ever.ToString());
        Assert.Equal(new Duration(0), ever);
    }
}
