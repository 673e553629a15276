/*
 * Drives the manager application's Repository and view models against a live server that
 * ServerFixture builds from the Directory XML, then checks each change by reading it back through
 * a new connection. Each test connects with LoadConfiguration, makes changes through the
 * repository or a view model, and then calls Connect or Names again so that the assertions see
 * what the server stored rather than what the view models show. The class passes itself to
 * MainWindowViewModel as both confirm and notify behaviour. Every confirmation is accepted, and
 * every user-facing notification becomes an exception, so an error the view models report to the
 * user fails the test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using MellaLio.Common;
using MellaLio.Enterprise.ManagerApp.Behaviors;
using MellaLio.Enterprise.ManagerApp.DataAccess;
using MellaLio.Enterprise.ManagerApp.ManagerService;
using MellaLio.Enterprise.ManagerApp.ViewModel;
using MellaLio.Server;
using MellaLio.Server.Rules;
using Xunit;

// One at a time: rules read back in this process resolve their schedules through the
// process-wide PowerConfiguration.Instance.
[Collection("Manager")]
public class ManagerTests : IConfirmBehavior, INotifyBehavior
{
    /// <summary>
    /// The directory has one domain with two computers and two groups. The tests look up WS02,
    /// CORP\Staff and CORP\Admins, and the admin-group check refuses CORP\Nobody because it is not
    /// listed here.
    /// </summary>
    const string Directory = @"<directory><domain name='corp.test' netbios='CORP'><computer name='WS01'/>
<computer name='WS02'/><group name='Admins'/><group name='Staff'/></domain></directory>";

    /// <summary>
    /// Answering yes to every confirmation lets commands that ask before acting go through without
    /// a dialog.
    /// </summary>
    public bool ConfirmRequest(string confirmText, string caption, string okText, string cancelText) { return true; }
    /// <summary>
    /// Throwing the notification text means a test that expects a quiet error, such as one set in
    /// ErrorText, fails if the view model shows a message to the user instead.
    /// </summary>
    public void NotifyRequest(string notifyText, string caption, string okText) { throw new Exception(notifyText); }

    /// <summary>
    /// Every call builds a new Repository that loads the server's configuration itself, so its
    /// reads do not depend on the repository the test is changing.
    /// </summary>
    static Repository Connect(ServerFixture server)
    {
        Repository repo = new Repository();
        repo.LoadConfiguration(server.Address);
        return repo;
    }

    /// <summary>
    /// The names come back in the server's rule order, which is the order the tests compare with
    /// the rules list.
    /// </summary>
    static string[] Names(ServerFixture server)
    {
        return Connect(server).GetRules().Select(r => r.Name).ToArray();
    }

    [Fact]
    public void ConnectsThroughTheAppsEndpointAndLoadsTheConfiguration()
    {
        // A new server holds only the default rule and one schedule named "Default Schedule".
        using (ServerFixture server = new ServerFixture(Directory))
        {
            Repository repo = Connect(server);
            Assert.True(repo.Connected);
            Assert.IsType<DefaultRule>(repo.GetRules().Single());
            Assert.Equal("Default Schedule", repo.GetSchedules().Single().Name);

            // "localhost:1" is an address where nothing answers. LoadConfiguration throws and
            // leaves Connected false, while the same failure through ConfigViewModel.Connect ends
            // in ErrorText without a notification.
            Repository down = new Repository();
            Assert.ThrowsAny<CommunicationException>(() => down.LoadConfiguration("localhost:1"));
            Assert.False(down.Connected);
            MainWindowViewModel main = new MainWindowViewModel(down, this, this);
            main.ConfigViewModel.ServerName = "localhost:1";
            main.ConfigViewModel.Connect();
            Assert.NotNull(main.ConfigViewModel.ErrorText);
            Assert.False(main.Connected);

            // A domain check that cannot reach the server answers "not valid".
            bool? valid = null;
            // ValidateADDomain answers only through its Completed event, so the test waits up to
            // 30 seconds on the event before it reads the result.
            ManualResetEvent answered = new ManualResetEvent(false);
            down.ValidateADDomainCompleted += (s, e) => { valid = e.Success; answered.Set(); };
            down.ValidateADDomain("corp.test");
            Assert.True(answered.WaitOne(30000));
            Assert.False(valid);
        }
    }

    [Fact]
    public void RulesAddedEditedMovedAndDeletedReachTheServerAndTheRulesList()
    {
        using (ServerFixture server = new ServerFixture(Directory))
        {
            Repository repo = Connect(server);
            MainWindowViewModel main = new MainWindowViewModel(repo, this, this);
            AllRulesViewModel list = main.NavigationSpaces.OfType<AllRulesViewModel>().Single();
            // A is added straight through the repository, and B through its view model's search,
            // add and Save, so both paths are covered.
            UserGroupRule a = (UserGroupRule)new UserGroupRule().NewInstance("A");
            a.PowerSchedule = repo.GetSchedules().Single();
            a.Group = repo.GetADGroup(@"CORP\Staff");
            repo.AddRule(a);
            SpecificComputersRuleViewModel b = (SpecificComputersRuleViewModel)RuleViewFactory.InstantiateViewModel(
                new SpecificComputersRule().NewInstance("B"), repo, null, list);
            b.PowerSchedule = a.PowerSchedule;
            // "WS0" finds both computers, so the one to add is picked by name.
            b.SearchText = "WS0";
            b.FindComputers();
            b.AddComputer(b.FoundComputers.Single(c => c.Name == "WS02"));
            b.Save();
            // New rules go on top, so B added after A comes first, and the default rule stays
            // last. The top rule cannot move up, and the rule just above the default cannot move
            // down.
            Assert.Equal(new[] { "B", "A", "Default Rule" }, list.AllRules.Select(r => r.Name));
            Assert.False(list.AllRules[0].CanMoveUp);
            Assert.False(list.AllRules[1].CanMoveDown);

            // Moving B down from the top gives A, B. The rename is then sent with EditRule, and
            // both a new connection and the list show A2, B, Default Rule.
            list.AllRules[0].MoveDownCommand.Execute(null);
            a.Name = "A2";
            repo.EditRule(a);
            Assert.Equal(new[] { "A2", "B", "Default Rule" }, Names(server));
            Assert.Equal(new[] { "A2", "B", "Default Rule" }, list.AllRules.Select(r => r.Name));
            // The second rule read back from the server still holds the one computer picked by the
            // search.
            Assert.Equal("WS02", ((SpecificComputersRule)Connect(server).GetRules()[1]).Computers.Single().Name);

            // Connecting again replaces the rules list; the lists it replaces must stop following moves.
            main.ConfigViewModel.ServerName = server.Address;
            // Calling Connect twice leaves two replaced lists behind. After that, the single move
            // below must still change the order on the server and in the current list by exactly
            // one swap.
            main.ConfigViewModel.Connect();
            main.ConfigViewModel.Connect();
            list = main.NavigationSpaces.OfType<AllRulesViewModel>().Single();
            list.AllRules[1].MoveUpCommand.Execute(null);
            Assert.Equal(new[] { "B", "A2", "Default Rule" }, Names(server));
            Assert.Equal(new[] { "B", "A2", "Default Rule" }, list.AllRules.Select(r => r.Name));

            // BeginEdit followed by Dispose without saving drops the pending name, so the
            // underlying rule keeps A2.
            AbstractRuleViewModel edited = list.AllRules[1];
            edited.BeginEdit();
            edited.Name = "not saved";
            edited.Dispose();
            Assert.Equal("A2", edited.Rule.Name);
            // The default rule, last in the list, cannot be deleted.
            Assert.False(list.AllRules[2].DeleteCommand.CanExecute(null));
            // Deleting the middle rule removes it from both the server and the list, and leaves B
            // above the default rule.
            edited.DeleteCommand.Execute(null);
            Assert.Equal(new[] { "B", "Default Rule" }, Names(server));
            Assert.Equal(new[] { "B", "Default Rule" }, list.AllRules.Select(r => r.Name));
        }
    }

    [Fact]
    public void ANewScheduleIsSavedOnceValidThenEditedAndDeleted()
    {
        using (ServerFixture server = new ServerFixture(Directory))
        {
            Repository repo = Connect(server);
            // The schedule is new and not yet on the server, so its first save adds it.
            ScheduleViewModel vm = new ScheduleViewModel(PowerSchedule.NewInstance("Nights"), new MainWindowViewModel(repo, this, this), repo);
            vm.AddPlan();
            // A plan with no day chosen cannot be saved, and its Monday indexer entry is not null.
            // Setting Monday and an AC sleep duration makes the plan valid.
            Assert.False(vm.SaveCommand.CanExecute(null));
            Assert.NotNull(vm.PowerPlans[0]["Monday"]);
            vm.PowerPlans[0].Monday = true;
            // The duration whose Value is 600 is stored as ACSleepValue 600, and Monday is stored
            // as StartDays.
            vm.PowerPlans[0].ACSleep = vm.PowerPlans[0].Durations.Single(d => d.Value == 600);
            vm.SaveCommand.Execute(null);

            // The outer Single picks the one schedule named Nights, and the inner Single picks its
            // one power scheme.
            PowerScheme saved = Connect(server).GetSchedules().Single(s => s.Name == "Nights").Single();
            Assert.Equal(DaysOfWeek.Monday, saved.StartDays);
            Assert.Equal(600u, saved.ACSleepValue);

            // The rename reaches the server through EditSchedule. Deleting through the view model
            // then leaves only the default schedule.
            vm.Name = "Evenings";
            repo.EditSchedule(vm.Schedule);
            Assert.Contains("Evenings", Connect(server).GetSchedules().Select(s => s.Name));
            vm.DeleteCommand.Execute(null);
            Assert.Equal(new[] { "Default Schedule" }, Connect(server).GetSchedules().Select(s => s.Name));
        }
    }

    [Fact]
    public void ClientsAreListedWithTheirPingsChangedInStatusAndDeleted()
    {
        using (ServerFixture server = new ServerFixture(Directory))
        {
            // Clients exist on the server only after they ask for a schedule. Both computers ask
            // once, and then WS01 alone sends a ping.
            IClientService service = ServerFixture.Channel<IClientService>(server.ClientServiceUrl);
            foreach (string account in new[] { @"CORP\WS01", @"CORP\WS02" })
                service.GetPowerSchedule(new ClientInfo { MachineName = account, Status = "Get Schedule" });
            service.SendClientPing(new ClientInfo { MachineName = @"CORP\WS01" });

            Repository repo = Connect(server);
            Client ws01 = repo.GetAllClients().Single(c => c.Account == @"CORP\WS01");
            // The one ping falls inside a window from an hour ago to an hour ahead and is recorded
            // as Awake.
            Assert.Equal(PowerStatus.Awake, repo.GetClientPingData(ws01, DateTime.Now.AddHours(-1), DateTime.Now.AddHours(1)).Single().Status);
            // ChangeClientStatus returns the status the server now holds for the client.
            Assert.Equal(MellaLio.Server.Repository.ClientStatus.Deactivated, repo.ChangeClientStatus(ws01, MellaLio.Server.Repository.ClientStatus.Deactivated));
            // The week chart gives seven shares per client. Since the only ping was just sent,
            // only the last share is above zero.
            double[] week = new WeekPowerChartViewModel(repo, new List<Client> { ws01 }).Clients.Single().AwakeShares.ToArray();
            Assert.True(week.Take(6).All(share => share == 0) && week[6] > 0);

            AllClientsViewModel clients = new AllClientsViewModel(repo, new MainWindowViewModel(repo, this, this));
            clients.SelectedClient = clients.AllClients.Single(c => c.Account == @"CORP\WS02");
            // Deactivating WS02 through the view model updates its displayed status, and the
            // server now has both clients deactivated.
            clients.DeactivateCommand.Execute(null);
            Assert.Equal("Deactivated", clients.SelectedClient.Status.Status);
            Assert.All(Connect(server).GetAllClients(), c => Assert.Equal(MellaLio.Server.Repository.ClientStatus.Deactivated, c.Status));

            // DeleteCommand takes the list of client view models to delete as its parameter, and
            // removes them from both the list and the server.
            clients.DeleteCommand.Execute(new List<ClientViewModel> { clients.AllClients.Single(c => c.Id == ws01.Id) });
            Assert.Equal(@"CORP\WS02", clients.AllClients.Single().Account);
            Assert.Equal(@"CORP\WS02", Connect(server).GetAllClients().Single().Account);
        }
    }

    [Fact]
    public void AnInvalidLicenceIsRefusedAndTheLicencesListed()
    {
        using (ServerFixture server = new ServerFixture(Directory))
        {
            Repository repo = Connect(server);
            // The server refuses the bad key with a FaultException. Through the view model the
            // refusal shows in ErrorText, and no licence is listed or stored.
            Assert.Throws<FaultException>(() => repo.AddLicense("not-a-licence-key"));
            AllLicensesViewModel licences = new AllLicensesViewModel(repo) { NewLicenseKey = "not-a-licence-key" };
            licences.AddLicense();
            Assert.NotNull(licences.ErrorText);
            Assert.Empty(licences.Licenses);
            Assert.Empty(repo.GetLicenses());
        }
    }

    [Fact]
    public void MonitorMethodAndAdminGroupAreKeptAndAGroupNotInTheDirectoryIsRefused()
    {
        using (ServerFixture server = new ServerFixture(Directory))
        {
            Repository repo = Connect(server);
            // Both settings are read back through new connections, which proves they were stored
            // on the server.
            repo.SetClientMonitorMethod(ClientMonitorMethod.ServerPing);
            repo.SetAdminGroup(@"CORP\Admins");
            Assert.Equal(ClientMonitorMethod.ServerPing, Connect(server).GetMonitorMethod());
            Assert.Equal(@"CORP\Admins", Connect(server).GetAdminGroup());

            OptionsViewModel options = new MainWindowViewModel(repo, this, this).OptionsViewModel;
            // Show reads the current settings into the options, so ServerPing reflects the stored
            // monitor method.
            options.Show();
            Assert.True(options.ServerPing);
            // A group that is not in the directory is refused. The property keeps the old group,
            // an error is set, and the server is unchanged. A group that exists is stored as soon
            // as it is assigned.
            options.AdminGroupName = @"CORP\Nobody";
            Assert.Equal(@"CORP\Admins", options.AdminGroupName);
            Assert.NotNull(options.AdminGroupNameError);
            Assert.Equal(@"CORP\Admins", repo.GetAdminGroup());
            options.AdminGroupName = @"CORP\Staff";
            Assert.Equal(@"CORP\Staff", repo.GetAdminGroup());

            // With the server gone, clearing the group keeps it and shows why; the next successful
            // read clears the errors.
            List<string> changed = new List<string>();
            options.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            // The failed LoadConfiguration leaves the repository unable to reach the server. The
            // cleared group then reverts with an error, and a PropertyChanged for AdminGroupName
            // lets a bound view show the kept value again.
            Assert.ThrowsAny<CommunicationException>(() => repo.LoadConfiguration("localhost:1"));
            options.AdminGroupName = "";
            Assert.Equal(@"CORP\Staff", options.AdminGroupName);
            Assert.NotNull(options.AdminGroupNameError);
            Assert.Contains("AdminGroupName", changed);
            // Show fails while the server is unreachable and reports the failure in
            // SetMonitorError.
            options.Show();
            Assert.NotNull(options.SetMonitorError);
            // After reconnecting, Show succeeds, clears both errors and raises property changes.
            repo.LoadConfiguration(server.Address);
            changed.Clear();
            options.Show();
            Assert.Null(options.SetMonitorError);
            Assert.Null(options.AdminGroupNameError);
            Assert.NotEmpty(changed);
        }
    }

    [Fact]
    public void TheExportedConfigurationLoadsBackAsAPowerConfiguration()
    {
        using (ServerFixture server = new ServerFixture(Directory))
        {
            Repository repo = Connect(server);
            repo.AddSchedule(PowerSchedule.NewInstance("Weekend"));
            // The export is written into the server's folder. It must deserialize as a
            // PowerConfiguration with the schedules in the order they were added and only the
            // default rule.
            string file = Path.Combine(server.Folder, "export.xml");
            new ExportConfigurationViewModel(repo).SelectFile(file);

            PowerConfiguration loaded = (PowerConfiguration)SerializationUtil.DeserializeObjectFromFile(file, typeof(PowerConfiguration));
            Assert.Equal(new[] { "Default Schedule", "Weekend" }, loaded.PowerSchedules.Select(s => s.Name));
            Assert.IsType<DefaultRule>(loaded.Rules.Single());
        }
    }
}

namespace ManagerService
{
    // Mono looks up the contract named in the endpoint configuration by reading the types of
    // every loaded assembly, and the manager's WPF types cannot load here: the manager's contract
    // under that name in this assembly ends the search before it reaches them.
    interface IManagerService : MellaLio.Enterprise.ManagerApp.ManagerService.IManagerService { }
}
