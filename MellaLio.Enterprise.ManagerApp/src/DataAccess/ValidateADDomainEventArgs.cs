/*
 * Event argument that carries one boolean outcome, which the constructor sets and Success can
 * later overwrite.
 */
using System;

namespace MellaLio.Enterprise.ManagerApp.DataAccess
{
    public class ValidateADDomainEventArgs:EventArgs
    {
        /// <summary>
        /// Callers must supply the outcome, since there is no parameterless constructor.
        /// </summary>
        public ValidateADDomainEventArgs(bool success)
        {
            this.Success = success;
        }

        private bool succeeded;
        public bool Success
        {
            get { return succeeded; }
            set { succeeded = value; }
        }
    }
}
