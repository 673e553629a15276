/*
 * Rule that matches a client when the user in info.UserName, looked up in the domain taken from
 * that name, belongs to the configured group.
 */
using System;
using System.DirectoryServices.AccountManagement;
using MellaLio.Server.AD;

namespace MellaLio.Server.Rules
{
    [Serializable]
    public class UserGroupRule : GroupRuleBase, IRule, System.Xml.Serialization.IXmlSerializable, System.ComponentModel.IDataErrorInfo, MellaLio.Common.IDomain.IModificationInfo
    {
        #region RuleBase Implementation

        public override bool TestRule(ClientInfo info)
        {
            if (this.Group == null)
                return false;


            string userDomain;
            string shortUserName;

            ADTools.ParseDomainAccount(info.UserName, out userDomain, out shortUserName);

            using (PrincipalContext ctx = new PrincipalContext(ContextType.Domain, userDomain))
            using (UserPrincipal user = UserPrincipal.FindByIdentity(ctx, shortUserName))
            {
                // An unknown user gives a null principal, for which IsMemberOfGroup returns false
                // without querying any groups.
                return this.IsMemberOfGroup(user);
            }
        }

        #endregion

    }

}
