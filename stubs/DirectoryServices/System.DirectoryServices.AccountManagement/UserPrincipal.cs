// Stand-in for System.DirectoryServices.AccountManagement.UserPrincipal: a user account of the
// directory file.
using System.DirectoryServices;

namespace System.DirectoryServices.AccountManagement
{
    /// <summary>
    /// A user account (objectClass user but not computer).
    /// </summary>
    public class UserPrincipal : AuthenticablePrincipal
    {
        internal UserPrincipal(PrincipalContext context, DirectoryEntry entry)
            : base(context, entry)
        {
        }

        public static new UserPrincipal FindByIdentity(PrincipalContext context, string identityValue)
        {
            return (UserPrincipal)Find(context, "(&(objectClass=user)(!(objectClass=computer)))", identityValue, false);
        }
    }
}
