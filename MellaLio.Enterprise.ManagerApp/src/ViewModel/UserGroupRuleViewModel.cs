/*
 * Presents a user group rule for data binding, mirroring the computer group view model. Group
 * edits the underlying rule in place and notifies listeners only when the value differs.
 */
using System;
using MellaLio.Server.Rules;

namespace MellaLio.Enterprise.ManagerApp.ViewModel
{
    public class UserGroupRuleViewModel : AbstractRuleViewModel
    {
        public UserGroupRuleViewModel(IRule rule, DataAccess.IRepository repo, MainWindowViewModel mwvm, AllRulesViewModel avm) : base(rule,repo,mwvm,avm) { }

        public static Type RuleType { get { return typeof(UserGroupRule);} }

        // Overridden:
        public override string RuleFriendlyType { get { return "Users belonging to an Active Directory Group"; } }

        // Private accessor to view the rule as a concrete type
        private UserGroupRule Rule { get { return _rule as UserGroupRule; } }

        // Public View properties:
        public Server.AD.ADGroup Group
        {
            // Requires the wrapped rule to be a UserGroupRule; otherwise the cast gives null and
            // access throws.
            get { return Rule.Group; }
            set
            {
                if (value == Rule.Group) { return; }
                Rule.Group  = value;
                // Raised after storing, so bound views re-read the new group.
                OnPropertyChanged("Group");
            }
        }

    }
}
