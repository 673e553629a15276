// Stand-in for System.DirectoryServices.AccountManagement.PrincipalContext: a domain of the
// directory file named by MELLALIO_DIRECTORY, reached through the System.DirectoryServices
// stand-in.
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;

namespace System.DirectoryServices.AccountManagement
{
    /// <summary>
    /// The domain in which principals are looked up, named by its DNS or NetBIOS name (null for
    /// the computer's domain). A domain that cannot be reached throws
    /// PrincipalServerDownException here, as the real context does.
    /// </summary>
    public class PrincipalContext : IDisposable
    {
        private readonly string _server;

        public PrincipalContext(ContextType contextType, string name)
        {
            try
            {
                _server = Domain.GetDomain(new DirectoryContext(DirectoryContextType.Domain, name)).Name;
            }
            catch (ActiveDirectoryObjectNotFoundException e)
            {
                throw new PrincipalServerDownException("The server could not be contacted.", e);
            }
        }

        /// <summary>
        /// The entry of the domain's root, or of the object with the given DN in it.
        /// </summary>
        internal DirectoryEntry Entry(string dn)
        {
            return new DirectoryEntry("LDAP://" + _server + (dn == null ? "" : "/" + dn));
        }

        /// <summary>
        /// Each lookup opens its own entries, so the context holds no connection.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
