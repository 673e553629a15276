// Stand-in for System.DirectoryServices.AccountManagement.GroupPrincipal: a group of the
// directory file.
using System.DirectoryServices;

namespace System.DirectoryServices.AccountManagement
{
    /// <summary>
    /// A group, which may itself be a member of other groups.
    /// </summary>
    public class GroupPrincipal : Principal
    {
        internal GroupPrincipal(PrincipalContext context, DirectoryEntry entry)
            : base(context, entry)
        {
        }

        /// <summary>
        /// Finds a group by the identity of the given type; only IdentityType.Guid is kept.
        /// </summary>
        public static GroupPrincipal FindByIdentity(PrincipalContext context, IdentityType identityType, string identityValue)
        {
            return (GroupPrincipal)Find(context, "(objectClass=group)", identityValue, identityType == IdentityType.Guid);
        }
    }
}
