// Stand-in for System.DirectoryServices.AccountManagement.AuthenticablePrincipal: a user or
// computer account of the directory file.
using System.DirectoryServices;

namespace System.DirectoryServices.AccountManagement
{
    /// <summary>
    /// A principal that can log on: a user or a computer.
    /// </summary>
    public abstract class AuthenticablePrincipal : Principal
    {
        internal AuthenticablePrincipal(PrincipalContext context, DirectoryEntry entry)
            : base(context, entry)
        {
        }
    }
}
