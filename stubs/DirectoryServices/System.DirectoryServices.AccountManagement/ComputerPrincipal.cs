// Stand-in for System.DirectoryServices.AccountManagement.ComputerPrincipal: a computer account
// of the directory file.
using System.DirectoryServices;

namespace System.DirectoryServices.AccountManagement
{
    /// <summary>
    /// A computer account, found by its name (WS01) or its sAMAccountName (WS01$).
    /// </summary>
    public class ComputerPrincipal : AuthenticablePrincipal
    {
        internal ComputerPrincipal(PrincipalContext context, DirectoryEntry entry)
            : base(context, entry)
        {
        }

        public static new ComputerPrincipal FindByIdentity(PrincipalContext context, string identityValue)
        {
            return (ComputerPrincipal)Find(context, "(objectClass=computer)", identityValue, false);
        }
    }
}
