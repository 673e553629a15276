/*
 * Default-rule view-model that leaves construction to AbstractRuleViewModel and adds only a static
 * type key and a fixed label.
 */
using MellaLio.Server.Rules;

namespace MellaLio.Enterprise.ManagerApp.ViewModel
{
    public class DefaultRuleViewModel : AbstractRuleViewModel
    {
        /// <summary>
        /// Forwards all four arguments unchanged and keeps no state of its own.
        /// </summary>
        public DefaultRuleViewModel(IRule rule, DataAccess.IRepository repo, MainWindowViewModel mwvm, AllRulesViewModel avm)
            : base(rule, repo, mwvm, avm)
        {

        }

        /// <summary>
        /// Static, so it can be read without an instance of the view-model.
        /// </summary>
        public static System.Type RuleType
        {
            get { return typeof(Server.Rules.DefaultRule); }
        }

        public override string RuleFriendlyType
        {
            get
            {
                return "Default Rule";
            }
        }
    }
}
