/*
 * Presents a computer group rule for data binding. The base class holds the rule, and Group reads
 * and writes that rule's group directly, so edits take effect on the rule object itself.
 */
using System;
using MellaLio.Server.Rules;

namespace MellaLio.Enterprise.ManagerApp.ViewModel
{
    public class ComputerGroupRuleViewModel : AbstractRuleViewModel
    {
        public ComputerGroupRuleViewModel(IRule rule, DataAccess.IRepository repo, MainWindowViewModel mwvm, AllRulesViewModel avm) : base(rule, repo, mwvm, avm) { }

        public static Type RuleType { get { return typeof(ComputerGroupRule); } }

        // Overridden:
        public override string RuleFriendlyType { get { return "Computers belonging to an Active Directory Group"; } }

        // Private accessor to view the rule as a concrete type
        private ComputerGroupRule Rule { get { return _rule as ComputerGroupRule; } }

        // Public View properties:
        public Server.AD.ADGroup Group
        {
            // The rule passed in must be a ComputerGroupRule, or the cast yields null and this
            // throws.
            get { return Rule.Group; }
            set
            {
                // An equal value returns early, so no change notification reaches bound views.
                if (value == Rule.Group) { return; }
                Rule.Group = value;
                OnPropertyChanged("Group");
            }
        }

    }
}
