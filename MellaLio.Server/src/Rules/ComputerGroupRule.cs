/*
 * Rule that matches a client when its machine, looked up as a computer in the domain taken from
 * info.MachineName, belongs to the configured group.
 */
using System.DirectoryServices.AccountManagement;
using MellaLio.Server.AD;

namespace MellaLio.Server.Rules
{
    public class ComputerGroupRule : GroupRuleBase
    {

        #region RuleBase Implementation

        public override bool TestRule(ClientInfo info)
        {
            if (this.Group == null)
                return false;

            string machineDomain;
            string shortMachineName;

            ADTools.ParseDomainAccount(info.MachineName, out machineDomain, out shortMachineName);

            using (PrincipalContext ctx = new PrincipalContext(ContextType.Domain, machineDomain))
            using (ComputerPrincipal computer = ComputerPrincipal.FindByIdentity(ctx, shortMachineName))
            {
                // FindByIdentity returns null for an unknown computer, and IsMemberOfGroup then
                // returns false.
                return this.IsMemberOfGroup(computer);
            }
        }

        #endregion



    }


}
