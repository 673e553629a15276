/*
 * Runs the base client checks, then appends the machine-account warning whenever the user's domain
 * name equals the machine name, returning the combined list.
 */
using System.Collections.Generic;
using System;

namespace MellaLio.Enterprise.ClientApp
{
    public class EnterpriseClientValidator : ClientValidator
    {
        public override List<string> ValidateClient()
        {
            List<string> results = base.ValidateClient();

            if (Environment.UserDomainName == Environment.MachineName)
                results.Add(ClientStrings.EnterpriseClientValidator_MachineAccountDetected);

            return results;
        }
    }
}
