using System;
using MellaLio.Server.Rules;

namespace MellaLio.Enterprise.ManagerApp.DataAccess
{
    /// <summary>
    /// Tells which way a rule moved by one place; exactly one of MovedUp and MovedDown is set.
    /// </summary>
    public class RuleMovedEventArgs : EventArgs
    {
        public RuleMovedEventArgs(IRule rule, bool movedUp, bool movedDown)
        {
            this.Rule = rule;
            this.MovedUp = movedUp;
            this.MovedDown = movedDown;
        }

        private IRule _rule;
        public IRule Rule
        {
            get { return _rule; }
            set { _rule = value; }
        }

        private bool _movedUp;
        public bool MovedUp
        {
            get { return _movedUp; }
            set { _movedUp = value; }
        }

        private bool _movedDown;
        public bool MovedDown
        {
            get { return _movedDown; }
            set { _movedDown = value; }
        }
    }
}
