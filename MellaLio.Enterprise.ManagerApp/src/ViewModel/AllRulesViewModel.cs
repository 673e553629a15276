/*
 * Keeps an observable list of rule view models that mirrors the repository's rule order for a
 * workspace listing all rules. The constructor builds the list once from `_repo.GetRules()`
 * through `RuleViewFactory` and subscribes to the repository's add, delete and move events. Each
 * of those handlers applies the same change to `AllRules` and then refreshes every item's move
 * status. `MoveUp` and `MoveDown` only forward to the repository, and the list itself is reordered
 * by the `RuleMoved` handler. A configuration reload or disposal drops all subscriptions and
 * clears the list.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

using MellaLio.Enterprise.ManagerApp.DataAccess;
using MellaLio.Server.Rules;

namespace MellaLio.Enterprise.ManagerApp.ViewModel
{
    public class AllRulesViewModel : WorkspaceViewModel
    {
        MainWindowViewModel _mwvm;
        private ObservableCollection<AbstractRuleViewModel> all_rules;

        public AllRulesViewModel(IRepository repo, MainWindowViewModel mwvm) : base(repo)
        {
            base.DisplayName = Strings.AllRulesViewModel_DisplayName;
            _mwvm = mwvm;
            _repo.RuleAdded += OnRuleAddedToRepository;
            _repo.RuleDeleted += OnRuleDeletedFromRepository;
            _repo.RuleMoved += _repo_RuleMoved;
            CreateAllRules();
            _repo.ConfigurationReloaded += _repo_ConfigurationReloaded;
        }


        /// <summary>
        /// A reload invalidates every view model here, so all four handlers are detached before
        /// clearing, which keeps later repository events from reaching this instance, and then the
        /// workspace asks to close.
        /// </summary>
        void _repo_ConfigurationReloaded(object sender, EventArgs e)
        {
            _repo.RuleAdded -= OnRuleAddedToRepository;
            _repo.RuleDeleted -= OnRuleDeletedFromRepository;
            _repo.RuleMoved -= _repo_RuleMoved;
            _repo.ConfigurationReloaded -= _repo_ConfigurationReloaded;

            // detach and close
            AllRules.Clear();

            this.OnRequestClose();
        }

        /// <summary>
        /// Shifts the matching view model one slot. For example, at index 3, `MovedUp` moves it to
        /// 2. If neither flag is set, nothing moves but statuses are still refreshed.
        /// </summary>
        void _repo_RuleMoved(object sender, RuleMovedEventArgs e)
        {
            // find the rule and move it
            var vm = FindAssociatedVM(e.Rule);
            if (vm == null)
                throw new ArgumentNullException("A view does not exists - we probably need to refresh");
            int index = AllRules.IndexOf(vm);
            if (e.MovedUp)
            {
                // Assumes the rule is not already first, since at index 0 the target would be -1.
                AllRules.Move(index, index - 1);
            }
            else if (e.MovedDown)
            {
                AllRules.Move(index, index + 1);
            }

            // Every item is notified because a move changes the position, and so the
            // `CanMoveUp`/`CanMoveDown` answers, of more than one rule.
            foreach (var ruleVM in AllRules)
                ruleVM.NotifyMoveStatusChange();
        }

        /// <summary>
        /// Matches on the `IRule` reference and returns null when no view model wraps it.
        /// </summary>
        private AbstractRuleViewModel FindAssociatedVM(IRule rule)
        {
            foreach (var vm in AllRules)
            {
                if (vm.Rule == rule)
                    return vm;
            }
            return null;
        }
        public ObservableCollection<AbstractRuleViewModel> AllRules
        {
            get { return all_rules; }
            private set { all_rules = value; }
        }

        private void CreateAllRules()
        {
            // View models follow the order in which `GetRules()` enumerates the rules.
            var all_views = from IRule rule in _repo.GetRules()
                            select RuleViewFactory.InstantiateViewModel(rule, _repo, _mwvm, this);

            AllRules = new ObservableCollection<AbstractRuleViewModel>(all_views);
            AllRules.CollectionChanged += OnCollectionChanged;
            
        }

        public bool CanMoveUp(AbstractRuleViewModel vm)
        {
            // Asks the repository's rule collection rather than `AllRules`, so the answer reflects
            // the repository order.
            return _repo.GetRules().CanMoveUp(vm.Rule);
        }

        public bool CanMoveDown(AbstractRuleViewModel vm)
        {
                           
            return _repo.GetRules().CanMoveDown(vm.Rule);

        }

        public void MoveUp(AbstractRuleViewModel vm)
        {
            _repo.MoveRuleUp(vm.Rule);
        }

        public void MoveDown(AbstractRuleViewModel vm)
        {
            _repo.MoveRuleDown(vm.Rule);
        }
        void OnRuleAddedToRepository(object sender, RuleAddedEventArgs e)
        {
            AbstractRuleViewModel v = 
                RuleViewFactory.InstantiateViewModel(e.Rule, _repo,_mwvm,this);

            // New rules are always placed at the top of the list.
            all_rules.Insert(0, v);

            foreach (var vm in AllRules)
                vm.NotifyMoveStatusChange();

        }

        void OnRuleDeletedFromRepository(object sender, RuleDeletedEventArgs e)
        {
            foreach (var vm in AllRules)
            {
                // Matches by `Id` rather than by reference, and the break is needed because
                // removing during the `foreach` invalidates the enumerator.
                if (vm.Id == e.Rule.Id)
                {
                    all_rules.Remove(vm);
                    break;
                }
            }

            foreach (var vm in AllRules)
                vm.NotifyMoveStatusChange();
        }


        void OnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            AbstractRuleViewModel vm;
            if (e.NewItems != null && e.NewItems.Count != 0)
                foreach (object viewModel in e.NewItems)
                    vm = (AbstractRuleViewModel)viewModel;

            if (e.OldItems != null && e.OldItems.Count != 0)
                foreach (object viewModel in e.OldItems)
                    vm = (AbstractRuleViewModel)viewModel;
        }

        /// <summary>
        /// Same detach as on reload, so the repository's events no longer hold references to this
        /// view model.
        /// </summary>
        protected override void OnDispose()
        {
            // remove all event subscriptions

            _repo.RuleAdded -= OnRuleAddedToRepository;
            _repo.RuleDeleted -= OnRuleDeletedFromRepository;
            _repo.RuleMoved -= _repo_RuleMoved;
            _repo.ConfigurationReloaded -= _repo_ConfigurationReloaded;
            AllRules.Clear();
            base.OnDispose();
        }

    }


}
