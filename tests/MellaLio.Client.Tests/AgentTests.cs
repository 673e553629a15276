using System;
using System.IO;
using System.Linq;
using System.Reflection;
using MellaLio;
using MellaLio.Common;
using MellaLio.Enterprise.ClientApp;
using Microsoft.Win32.TaskScheduler;
using Xunit;

/// <summary>
/// The agent keeps process-wide state (client.config beside the assembly, its cached instance,
/// the server address, the stand-ins' environment variables), so its tests run one at a time.
/// </summary>
[CollectionDefinition("Agent", DisableParallelization = true)]
public class AgentCollection { }

/// <summary>
/// Gives each test its own power and task stores and no client.config.
/// </summary>
public abstract class AgentTestBase : IDisposable
{
    /// <summary>
    /// xUnit creates a new instance for every test, and the GUID suffix gives each one a folder of
    /// its own.
    /// </summary>
    protected readonly string dir = Path.Combine(Path.GetTempPath(), "mellalio-client-" + Guid.NewGuid());

    protected AgentTestBase()
    {
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("MELLALIO_POWER", Path.Combine(dir, "power.txt"));
        Environment.SetEnvironmentVariable("MELLALIO_TASKS", Path.Combine(dir, "tasks"));
        // Deleting the file alone is not enough, because an instance cached by an earlier test
        // would still be returned; that is why ResetConfiguration follows.
        File.Delete(ClientConfiguration.FilePath);
        ResetConfiguration();
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("MELLALIO_POWER", null);
        Environment.SetEnvironmentVariable("MELLALIO_TASKS", null);
        // The same cleanup runs again here so a saved configuration never reaches a later test.
        File.Delete(ClientConfiguration.FilePath);
        ResetConfiguration();
        Directory.Delete(dir, true);
    }

    /// <summary>Makes the next ClientConfiguration.Instance read client.config again.</summary>
    protected static void ResetConfiguration()
    {
        // GetField returns null when no such field exists, so renaming the private "_instance"
        // field makes this line throw NullReferenceException in every test.
        typeof(ClientConfiguration).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    protected static Task[] Tasks()
    {
        return new TaskService().RootFolder.Tasks.ToArray();
    }
}

[Collection("Agent")]
public class AgentTests : AgentTestBase
{
    [Fact]
    public void ConfigurationSurvivesSaveAndAnUnreadableFileGivesDefaults()
    {
        ClientConfiguration config = ClientConfiguration.Instance;
        Guid schedule = Guid.NewGuid();
        config.ServerName = "srv:8080";
        config.DebugOn = true;
        config.UpdateInterval = TimeSpan.FromMinutes(20);
        config.CurrentPowerScheduleId = schedule;
        config.Save();

        // Clearing the cache forces Instance to read the file just saved; NotSame proves it did
        // not hand back the old object.
        ResetConfiguration();
        ClientConfiguration back = ClientConfiguration.Instance;
        Assert.NotSame(config, back);
        Assert.Equal("srv:8080", back.ServerName);
        Assert.True(back.DebugOn);
        Assert.Equal(TimeSpan.FromMinutes(20), back.UpdateInterval);
        Assert.Equal(schedule, back.CurrentPowerScheduleId);

        // Unparseable content makes Load return null, and Instance then falls back to the default
        // server name, default interval and DebugOn false.
        File.WriteAllText(ClientConfiguration.FilePath, "not a configuration");
        ResetConfiguration();
        Assert.Null(ClientConfiguration.Load());
        Assert.Equal(ClientConfiguration.DefaultServerName, ClientConfiguration.Instance.ServerName);
        Assert.Equal(ClientConfiguration.DefaultUpdateInterval, ClientConfiguration.Instance.UpdateInterval);
        Assert.False(ClientConfiguration.Instance.DebugOn);
    }

    [Fact]
    public void SetAppliesTheNamedPlanOnly()
    {
        string path = Path.Combine(dir, "PowerSchedule.config");
        PowerTaskCollection plans = new PowerTaskCollection();
        foreach (string name in new[] { "Day", "Night" })
        {
            PowerTask plan = new PowerTask();
            plan.PowerScheme = PowerScheme.NewInstance(name);
            SchemeDefaults.ApplyDefaults(BasedOnScheme.Balanced, plan.PowerScheme);
            plan.PowerScheme.StartTime = new DateTime(2020, 1, 1, name == "Day" ? 8 : 20, 0, 0);
            plan.SavePowerScheme();
            plans.Add(plan);
        }
        plans.SaveToXml(path);

        // The argument carries the plan's Id rather than its name; here it selects the second
        // plan, "Night".
        SetArgProcessor.ApplyPowerScheme("/SET:" + plans[1].Id, path);
        Assert.Equal("Night", OSProvider.GetAdapter().GetCurrentPowerPlan());

        // The lowercase prefix is accepted as well. An unknown GUID gives ArgumentException and a
        // name gives FormatException, and neither changes the current plan.
        Assert.Throws<ArgumentException>(() => SetArgProcessor.ApplyPowerScheme("/set:" + Guid.NewGuid(), path));
        Assert.Throws<FormatException>(() => SetArgProcessor.ApplyPowerScheme("/set:Night", path));
        Assert.Equal("Night", OSProvider.GetAdapter().GetCurrentPowerPlan());
    }

    [Fact]
    public void HeartbeatAndPingTasksAreReplacedAndPingsTurnOff()
    {
        // Configuring twice with 40 and then 50 minutes must replace the task rather than add
        // another, leaving one heartbeat task with the 50-minute interval; the pings go the same
        // way with 15 and then 25.
        ClientConfiguration.Instance.UpdateInterval = TimeSpan.FromMinutes(40);
        HeartbeatProcessor.ConfigureHeartbeat();
        ClientConfiguration.Instance.UpdateInterval = TimeSpan.FromMinutes(50);
        HeartbeatProcessor.ConfigureHeartbeat();
        PingProcessor.ConfigurePings(true, 15);
        PingProcessor.ConfigurePings(true, 25);

        // Sorting by name fixes the order as Heartbeat first, then Ping, for the pairwise
        // assertions that follow.
        Task[] tasks = Tasks().OrderBy(t => t.Name).ToArray();
        Assert.Equal(new[] { "MellaLio Task - Heartbeat", "MellaLio Task - Ping" }, tasks.Select(t => t.Name));
        Assert.Equal(new[] { "/loadconfig", "/ping" }, tasks.Select(t => ((ExecAction)t.Definition.Actions.Single()).Arguments));
        Assert.All(tasks, t => Assert.EndsWith("MellaLio.exe", ((ExecAction)t.Definition.Actions.Single()).Path));
        Assert.Equal(new[] { TimeSpan.FromMinutes(50), TimeSpan.FromMinutes(25) },
            tasks.Select(t => t.Definition.Triggers.Single().Repetition.Interval));

        // Turning pings off removes only the ping task; the heartbeat task stays.
        PingProcessor.ConfigurePings(false, 25);
        Assert.Equal(new[] { "MellaLio Task - Heartbeat" }, Tasks().Select(t => t.Name));
    }
}
