// Stand-in for System.DirectoryServices.ActiveDirectory.Forest: the forest of all domains in the
// directory file named by MELLALIO_DIRECTORY (see DirectoryStore).
using System.Linq;

namespace System.DirectoryServices.ActiveDirectory
{
    /// <summary>
    /// The forest the computer belongs to: every domain of the directory file.
    /// </summary>
    public class Forest
    {
        private readonly DomainCollection _domains;

        private Forest(DomainCollection domains)
        {
            _domains = domains;
        }

        public DomainCollection Domains
        {
            get { return _domains; }
        }

        public static Forest GetCurrentForest()
        {
            DirectoryStore store = DirectoryStore.Load();
            if (store.Domains.Count == 0)
                throw new ActiveDirectoryObjectNotFoundException("Current security context is not associated with an Active Directory domain or forest.");
            return new Forest(new DomainCollection(store.Domains.Select(d => new Domain(d.DnsName))));
        }
    }
}
