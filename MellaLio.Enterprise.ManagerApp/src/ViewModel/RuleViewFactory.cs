/*
 * Picks the view model for a rule by comparing the rule's exact runtime type with each view
 * model's static RuleType, trying the four kinds in turn.
 */
using System;
using MellaLio.Enterprise.ManagerApp.DataAccess;
using MellaLio.Server.Rules;

namespace MellaLio.Enterprise.ManagerApp.ViewModel
{
    /// <summary>
    /// Makes the view model for a rule: the one whose RuleType is the rule's own type.
    /// </summary>
    public static class RuleViewFactory
    {
        public static AbstractRuleViewModel InstantiateViewModel(IRule rule, IRepository repo, MainWindowViewModel mwvm, AllRulesViewModel avm)
        {
            // GetType gives the exact type, so a subclass of a known rule type matches none of
            // these and reaches the exception.
            Type ruleType = rule.GetType();
            if (ruleType == DefaultRuleViewModel.RuleType)
                return new DefaultRuleViewModel(rule, repo, mwvm, avm);
            if (ruleType == UserGroupRuleViewModel.RuleType)
                return new UserGroupRuleViewModel(rule, repo, mwvm, avm);
            if (ruleType == ComputerGroupRuleViewModel.RuleType)
                return new ComputerGroupRuleViewModel(rule, repo, mwvm, avm);
            if (ruleType == SpecificComputersRuleViewModel.RuleType)
                return new SpecificComputersRuleViewModel(rule, repo, mwvm, avm);
            // An unknown rule type throws instead of returning null, so callers never receive a
            // missing view model.
            throw new ArgumentException("No view model for rule type " + ruleType.FullName);
        }
    }
}
