/*
 * Carries an edited rule for an event's handlers; the constructor stores it and the public setter
 * can later replace it.
 */
using System;
using MellaLio.Server.Rules;

namespace MellaLio.Enterprise.ManagerApp.DataAccess
{
    public class RuleEditedEventArgs : EventArgs
    {
        public RuleEditedEventArgs(IRule rule)
        {
            this.Rule = rule;
        }

        private IRule _rule;
        public IRule Rule
        {
            get { return _rule; }
            set { _rule = value; }
        }
    }
}
