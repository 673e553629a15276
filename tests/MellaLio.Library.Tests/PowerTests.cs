using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MellaLio;
using MellaLio.Common;
using Microsoft.Win32.TaskScheduler;
using Xunit;

public class ScheduleTests
{
    static PowerTask Plan(string name, DateTime start, DaysOfWeek days = (DaysOfWeek)127)
    {
        PowerTaskCollection ptc = new PowerTaskCollection();
        PowerTask pt = ptc.NewPowerSchemeInstance();
        pt.Name = name;
        pt.PowerScheme.StartTime = start;
        pt.PowerScheme.StartDays = days;
        return pt;
    }

    [Fact]
    public void CalculatorPicksThePlanThatStartedLast()
    {
        DateTime now = DateTime.Now;
        PowerTaskCollection ptc = new PowerTaskCollection();
        // All starts are relative to now: the one an hour ahead has not started yet, so the plan
        // from an hour ago wins over the one from two hours ago.
        ptc.Add(Plan("later today", now.AddHours(1)));
        ptc.Add(Plan("last", now.AddHours(-1)));
        ptc.Add(Plan("earlier", now.AddHours(-2)));
        // With no start days this plan never applies, even though it started most recently.
        ptc.Add(Plan("never", now.AddMinutes(-1), 0));
        Assert.Equal("last", ScheduleCalculator.GetCurrentlyApplicablePowerTask(ptc).Name);
        Assert.Null(ScheduleCalculator.GetCurrentlyApplicablePowerTask(new PowerTaskCollection()));
    }

    [Fact]
    public void CollectionSavesLoadsAndRefusesTwoPlansAtOnce()
    {
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
        // The file does not exist yet, so the collection starts empty; SaveToXml() without an
        // argument writes back to this path.
        PowerTaskCollection ptc = new PowerTaskCollection(path);
        Assert.Empty(ptc);
        PowerTask late = Plan("late", new DateTime(2020, 1, 1, 18, 0, 0), DaysOfWeek.Monday | DaysOfWeek.Tuesday);
        PowerTask early = Plan("early", new DateTime(2020, 1, 1, 8, 0, 0));
        // Only "late" gets an OS scheme index, so after reloading "early" still reports IsNew.
        late.OSSchemeId.OSSchemeIndex = 7;
        ptc.Add(late);
        ptc.Add(early);
        ptc.SaveToXml();

        PowerTaskCollection back = new PowerTaskCollection(path);
        // The file is deleted once loaded, so Path.Combine(path, ...) names a folder that does not
        // exist, and saving there fails with an IOException.
        File.Delete(path);
        Assert.ThrowsAny<IOException>(() => back.SaveToXml(Path.Combine(path, "no folder.xml")));
        // The plans return in a different order from the one they were added in, so back[1] is the
        // 18:00 plan "late".
        Assert.Equal(new[] { "early", "late" }, back.Select(p => p.Name));
        Assert.Equal(7, back[1].OSSchemeId.OSSchemeIndex);
        Assert.True(back[0].OSSchemeId.IsNew);
        Assert.Equal(late.Id, back[1].Id);
        Assert.Equal(DaysOfWeek.Monday | DaysOfWeek.Tuesday, back[1].PowerScheme.StartDays);

        // Validating a plan already in the collection does not count it as clashing with itself.
        Assert.Null(back.Validate(back[1]));
        // Same start time and a shared Tuesday give a message naming the day; with Sunday only,
        // the days no longer overlap and there is no clash.
        PowerTask clash = Plan("clash", late.PowerScheme.StartTime, DaysOfWeek.Tuesday | DaysOfWeek.Sunday);
        Assert.Contains("Two power plans", back.Validate(clash));
        Assert.Contains("Tuesday", back.Validate(clash));
        clash.PowerScheme.StartDays = DaysOfWeek.Sunday;
        Assert.Null(back.Validate(clash));
    }
}

/// <summary>
/// Tests through the power-profile and task-scheduler stand-ins, each with its own store; they share
/// the process's environment variables, so they run one at a time.
/// </summary>
[CollectionDefinition("OS", DisableParallelization = true)]
public class OSCollection { }

[Collection("OS")]
public class OSTests : IDisposable
{
    readonly string dir = Path.Combine(Path.GetTempPath(), "mellalio-test-" + Guid.NewGuid());

    public OSTests()
    {
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("MELLALIO_POWER", Path.Combine(dir, "power.txt"));
        Environment.SetEnvironmentVariable("MELLALIO_TASKS", Path.Combine(dir, "tasks"));
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("MELLALIO_POWER", null);
        Environment.SetEnvironmentVariable("MELLALIO_TASKS", null);
        Directory.Delete(dir, true);
    }

    static PowerTask NewPlan(string name, BasedOnScheme basis = BasedOnScheme.Balanced)
    {
        PowerTask pt = new PowerTask();
        pt.PowerScheme = PowerScheme.NewInstance(name);
        SchemeDefaults.ApplyDefaults(basis, pt.PowerScheme);
        pt.PowerScheme.StartDays = DaysOfWeek.Monday | DaysOfWeek.Friday;
        pt.PowerScheme.StartTime = new DateTime(2020, 1, 1, 7, 30, 0);
        return pt;
    }

    static PowerTask OSScheme(string name)
    {
        return OSProvider.GetAdapter().GetLocalSchemes().SingleOrDefault(p => p.Name == name);
    }

    /// <summary>
    /// Bit 4 of the global flags follows ACLockConsole in the test below: 0 after saving with
    /// DoNotLock and 4 after saving with LockTheConsole.
    /// </summary>
    static uint GlobalFlags()
    {
        GLOBAL_POWER_POLICY g;
        Assert.True(PwrProf.ReadGlobalPwrPolicy(out g));
        return g.user.GlobalFlags;
    }

    static List<Task> Tasks()
    {
        return new TaskService().RootFolder.Tasks.ToList();
    }

    [Fact]
    public void AdapterSavesAppliesAndDeletesAPlan()
    {
        IOSPowerAdapter os = OSProvider.GetAdapter();
        Assert.Equal("Home/Office Desk", os.GetCurrentPowerPlan());
        int builtIn = os.GetLocalSchemes().Count;
        PowerTask pt = NewPlan("Quiet");
        pt.PowerScheme.ACLockConsole = ConsoleLockBehavior.DoNotLock;
        os.SavePowerScheme(pt);
        Assert.Equal(0u, GlobalFlags() & 4);

        PowerTask saved = OSScheme("Quiet");
        Assert.Equal(pt.Id + " (MellaLio)", saved.PowerScheme.Description);
        // The new scheme's index equals the count of schemes before it, so it is appended after
        // the existing ones.
        Assert.Equal(builtIn, saved.OSSchemeId.OSSchemeIndex);
        // These are the Balanced defaults read back from the OS store in the order display, drive,
        // hibernate, sleep for AC and then DC; unattended sleep is not among them.
        Assert.Equal(new uint[] { 600, 0, 0, 0, 300, 600, 1200, 300 },
            new[] { saved.PowerScheme.ACDisplayValue, saved.PowerScheme.ACDriveValue, saved.PowerScheme.ACHibernateValue,
                saved.PowerScheme.ACSleepValue, saved.PowerScheme.DCDisplayValue, saved.PowerScheme.DCDriveValue,
                saved.PowerScheme.DCHibernateValue, saved.PowerScheme.DCSleepValue });

        pt.PowerScheme.ACDisplayValue = 900;
        pt.PowerScheme.ACLockConsole = ConsoleLockBehavior.LockTheConsole;
        // Saving the same plan again updates its scheme in place: the count grows by one in total,
        // not two, and the new 900 display value is read back.
        os.SavePowerScheme(pt);
        Assert.Equal(4u, GlobalFlags() & 4);
        Assert.Equal(builtIn + 1, os.GetLocalSchemes().Count);
        Assert.Equal(900u, OSScheme("Quiet").PowerScheme.ACDisplayValue);

        pt.ApplyPowerScheme();
        Assert.Equal("Quiet", os.GetCurrentPowerPlan());
        // Deleting the active plan makes "Home/Office Desk" current again, and deleting it a
        // second time throws LocalSchemeNotFoundException.
        os.DeletePowerScheme(pt);
        Assert.Null(OSScheme("Quiet"));
        Assert.Equal("Home/Office Desk", os.GetCurrentPowerPlan());
        Assert.Throws<LocalSchemeNotFoundException>(() => os.DeletePowerScheme(pt));

        PowerTask never = NewPlan("Never saved");
        // A plan that was never saved is deleted without error, and a plan marked built-in is not
        // added by saving, so the count is unchanged.
        os.DeletePowerScheme(never);
        never.PowerScheme.IsBuiltIn = true;
        os.SavePowerScheme(never);
        Assert.Equal(builtIn, os.GetLocalSchemes().Count);
    }

    [Fact]
    public void CullRemovesOnlyUnlinkedMellaLioPlans()
    {
        PowerTask kept = NewPlan("Kept"), orphan = NewPlan("Orphan", BasedOnScheme.PowerSaver);
        IOSPowerAdapter os = OSProvider.GetAdapter();
        os.SavePowerScheme(kept);
        os.SavePowerScheme(orphan);
        // Making the orphan current checks that culling it also switches the system back to
        // "Home/Office Desk".
        os.ApplyPowerScheme(orphan);
        int before = os.GetLocalSchemes().Count;

        // Only plans in this list count as linked; the built-in "Max Battery" survives because it
        // is not one of these plans.
        os.CullOrphanedPlans(new List<PowerTask> { kept });

        Assert.Equal(before - 1, os.GetLocalSchemes().Count);
        Assert.Null(OSScheme("Orphan"));
        Assert.NotNull(OSScheme("Kept"));
        Assert.NotNull(OSScheme("Max Battery"));
        Assert.Equal("Home/Office Desk", os.GetCurrentPowerPlan());
    }

    [Fact]
    public void SavePowerSchemeRegistersTheWeeklySetTask()
    {
        PowerTask pt = NewPlan("Weekly");
        // Saving through the PowerTask both stores the OS scheme and registers one weekly task
        // named after the plan's Id.
        pt.SavePowerScheme();

        Task task = Tasks().Single();
        Assert.Equal("MellaLio Task - " + pt.Id, task.Name);
        WeeklyTrigger trigger = (WeeklyTrigger)task.Definition.Triggers.Single();
        Assert.Equal(DaysOfTheWeek.Monday | DaysOfTheWeek.Friday, trigger.DaysOfWeek);
        // The trigger's time of day comes from StartTime (7:30), and its days from StartDays.
        Assert.Equal(new TimeSpan(7, 30, 0), trigger.StartBoundary.TimeOfDay);
        ExecAction action = (ExecAction)task.Definition.Actions.Single();
        Assert.EndsWith("\\MellaLio.exe", action.Path);
        Assert.Equal("/set:" + pt.Id, action.Arguments);
        Assert.True(task.Definition.Settings.WakeToRun);
        Assert.NotNull(OSScheme("Weekly"));

        // Deleting through the PowerTask removes the task and the OS scheme together.
        pt.DeletePowerScheme();
        Assert.Empty(Tasks());
        Assert.Null(OSScheme("Weekly"));
    }

    [Fact]
    public void MaintainTasksKeepsTheHeartbeatAndRewritesPlanTasks()
    {
        TaskService ts = new TaskService();
        // Registers a heartbeat-like task and a stale plan task; Substring(1, 4) turns
        // "/loadconfig" into "Task load" and "/set:stale" into "Task set:".
        foreach (string arg in new[] { "/loadconfig", "/set:stale" })
        {
            TaskDefinition td = ts.NewTask();
            td.Actions.Add(new ExecAction(PowerTask.BasePath + "\\MellaLio.exe", arg, PowerTask.BasePath));
            ts.RootFolder.RegisterTaskDefinition("Task " + arg.Substring(1, 4), td, TaskCreation.CreateOrUpdate, null, null, TaskLogonType.ServiceAccount);
        }
        PowerTaskCollection ptc = new PowerTaskCollection();
        ptc.Add(NewPlan("A"));
        ptc.Add(NewPlan("B"));

        // Afterwards the "/loadconfig" task remains, the stale "/set:" task is gone, and there is
        // one task for each plan in the collection.
        ptc.MaintainTasks();

        Assert.Equal(new[] { "MellaLio Task - " + ptc[0].Id, "MellaLio Task - " + ptc[1].Id, "Task load" }.OrderBy(n => n, StringComparer.Ordinal),
            Tasks().Select(t => t.Name));
        // Deleting the stale task again throws FileNotFoundException, which shows MaintainTasks
        // removed it.
        Assert.Throws<FileNotFoundException>(() => ts.RootFolder.DeleteTask("Task set:"));
    }
}
