/*
 * Wraps one IRule and gives the view its fields, its save, delete, edit and reorder commands, and
 * validation that passes straight through from the rule. Setters write directly into the rule
 * object that was passed in, so anything else holding that object sees edits before Save. The copy
 * taken by BeginEdit is what lets OnDispose roll those edits back. Reordering is delegated to the
 * owning AllRulesViewModel, and editing, prompts and error messages go through the
 * MainWindowViewModel. Subclasses supply RuleFriendlyType.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using MellaLio.Common;
using MellaLio.Enterprise.ManagerApp.DataAccess;
using MellaLio.Server.PowerSchemes;
using MellaLio.Server.Rules;

namespace MellaLio.Enterprise.ManagerApp.ViewModel
{
    /// <summary>
    /// Edits one rule in place. Save adds the rule when the repository does not hold it yet and
    /// edits it otherwise; delete asks first. Changes made after BeginEdit and not saved are
    /// undone when the workspace is closed.
    /// </summary>
    public abstract class AbstractRuleViewModel : WorkspaceViewModel, IDataErrorInfo
    {
        /// <summary>
        /// Protected so that subclasses can reach the same rule, main window and list.
        /// </summary>
        protected IRule _rule;
        protected MainWindowViewModel _mwvm;
        /// <summary>
        /// May be null, in which case CanMoveUp and CanMoveDown are false and both move commands
        /// stay disabled.
        /// </summary>
        protected AllRulesViewModel _avm;
        /// <summary>
        /// The copy taken by BeginEdit. Null means there is nothing to roll back; a successful Save
        /// or Delete sets it back to null.
        /// </summary>
        IRule _savedRule;

        ICommand _saveCommand;
        ICommand _deleteCommand;
        ICommand _editCommand;
        ICommand _moveUpCommand;
        ICommand _moveDownCommand;

        protected AbstractRuleViewModel(IRule rule, IRepository repo, MainWindowViewModel mwvm, AllRulesViewModel avm)
            : base(repo)
        {
            _rule = rule;
            _mwvm = mwvm;
            _avm = avm;
        }

        #region Rule Properties

        public IRule Rule
        {
            get { return _rule; }
        }

        public Guid Id
        {
            get { return _rule.Id; }
        }

        /// <summary>
        /// What kind of rule this is, in words for the user.
        /// </summary>
        public abstract string RuleFriendlyType { get; }

        public override string DisplayName
        {
            get { return _rule.Name; }
        }

        public string Name
        {
            get { return _rule.Name; }
            set
            {
                // An unchanged name returns early, so no notice is raised. DisplayName is notified
                // as well because it reads the same name.
                if (value == _rule.Name) return;
                _rule.Name = value;
                OnPropertyChanged("Name");
                OnPropertyChanged("DisplayName");
            }
        }

        public PowerSchedule PowerSchedule
        {
            get { return _rule.PowerSchedule; }
            set
            {
                if (value == _rule.PowerSchedule) return;
                _rule.PowerSchedule = value;
                OnPropertyChanged("PowerSchedule");
            }
        }

        /// <summary>
        /// The schedules a rule can be given.
        /// </summary>
        public PowerScheduleCollection Schedules
        {
            // Fetched from the repository on every read, so the list reflects the repository's
            // schedules at that moment.
            get { return _repo.GetSchedules(); }
        }

        public string ModificationInfo
        {
            get
            {
                // When no user is recorded, the view gets null instead of a formatted modification
                // line.
                if (_rule.User == null) return null;
                return string.Format(Strings.ModificationInfoFormat, _rule.User, _rule.ChangeDate);
            }
        }

        /// <summary>
        /// Only saved rules can be deleted, and never the default rule.
        /// </summary>
        public bool CanDelete
        {
            get { return !(_rule is DefaultRule) && _repo.ContainsRule(_rule); }
        }

        public bool CanMoveUp
        {
            // The list decides whether a move is possible, because it knows this item's position.
            get { return _avm != null && _avm.CanMoveUp(this); }
        }

        public bool CanMoveDown
        {
            get { return _avm != null && _avm.CanMoveDown(this); }
        }

        /// <summary>
        /// Raises notices for both move flags so that bindings and command states read them again
        /// after the order has changed.
        /// </summary>
        public void NotifyMoveStatusChange()
        {
            OnPropertyChanged("CanMoveUp");
            OnPropertyChanged("CanMoveDown");
        }

        #endregion // Rule Properties

        #region Commands

        public ICommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                    _saveCommand = new RelayCommand(param => Save(), param => _rule.IsValid);
                return _saveCommand;
            }
        }

        public ICommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                    _deleteCommand = new RelayCommand(param => Delete(), param => CanDelete);
                return _deleteCommand;
            }
        }

        public ICommand EditCommand
        {
            get
            {
                if (_editCommand == null)
                    _editCommand = new RelayCommand(param => _mwvm.EditRule(this));
                return _editCommand;
            }
        }

        public ICommand MoveUpCommand
        {
            get
            {
                if (_moveUpCommand == null)
                    _moveUpCommand = new RelayCommand(param => _avm.MoveUp(this), param => CanMoveUp);
                return _moveUpCommand;
            }
        }

        public ICommand MoveDownCommand
        {
            get
            {
                if (_moveDownCommand == null)
                    _moveDownCommand = new RelayCommand(param => _avm.MoveDown(this), param => CanMoveDown);
                return _moveDownCommand;
            }
        }

        #endregion // Commands

        #region Editing

        /// <summary>
        /// Keeps a copy of the rule as it is now, so that closing without saving restores it.
        /// </summary>
        public void BeginEdit()
        {
            // Only the first call takes a copy. Later calls keep the state from before the first
            // edit instead of overwriting it with values that have already been edited.
            if (_savedRule == null)
                _savedRule = _rule.Copy();
        }

        public void Save()
        {
            try
            {
                if (_repo.ContainsRule(_rule))
                    _repo.EditRule(_rule);
                else
                    _repo.AddRule(_rule);
                // The copy is cleared only after the repository call returns. A failed save
                // therefore keeps it, and closing the workspace still restores the rule.
                _savedRule = null;
            }
            catch (Exception e)
            {
                // The error is shown to the user instead of being rethrown, and execution goes on
                // to the notice below.
                _mwvm.RequestNotification(e.Message, Strings.AbstractRuleViewModel_SaveErrorCaption, Strings.OkText);
            }
            // An empty property name tells bindings that every property may have changed, which
            // refreshes ModificationInfo and CanDelete after the repository update.
            OnPropertyChanged(string.Empty);
        }

        public void Delete()
        {
            if (!_mwvm.RequestConfirmation(string.Format(Strings.AbstractRuleViewModel_DeleteConfirmText, _rule.Name),
                Strings.AbstractRuleViewModel_DeleteConfirmCaption, Strings.DeleteText, Strings.CancelText))
                return;

            // If DeleteRule throws, the copy is kept and the workspace does not close.
            _repo.DeleteRule(_rule);
            _savedRule = null;
            OnRequestClose();
        }

        /// <summary>
        /// Called when the workspace closes: unsaved changes are undone.
        /// </summary>
        protected override void OnDispose()
        {
            if (_savedRule != null)
            {
                // The saved values are copied back into the same rule object instead of replacing
                // it, so every holder of that object sees the rollback.
                _savedRule.CopyInto(_rule);
                _savedRule = null;
                OnPropertyChanged(string.Empty);
            }
            base.OnDispose();
        }

        #endregion // Editing

        #region IDataErrorInfo Members

        public string Error
        {
            // Both the error members of the validation interface forward to the rule, so all
            // validation messages come from the rule itself.
            get { return _rule.Error; }
        }

        public string this[string columnName]
        {
            get { return _rule[columnName]; }
        }

        #endregion // IDataErrorInfo Members
    }
}
