// Stand-in for System.DirectoryServices.ActiveDirectory.Domain: a domain of the directory file
// named by MELLALIO_DIRECTORY (see DirectoryStore). The computer's domain is the file's first.
namespace System.DirectoryServices.ActiveDirectory
{
    /// <summary>
    /// A domain, known by its DNS name.
    /// </summary>
    public class Domain
    {
        private readonly string _name;

        internal Domain(string name)
        {
            _name = name;
        }

        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// The domain that a context names by its DNS or NetBIOS name.
        /// </summary>
        public static Domain GetDomain(DirectoryContext context)
        {
            DirectoryStore store = DirectoryStore.Load();
            StoreObject domain = context.Name == null ? (store.Domains.Count > 0 ? store.Domains[0] : null)
                : store.FindDomain(context.Name);
            if (domain == null)
                throw new ActiveDirectoryObjectNotFoundException("The specified domain does not exist or cannot be contacted.");
            return new Domain(domain.DnsName);
        }

        public static Domain GetComputerDomain()
        {
            DirectoryStore store = DirectoryStore.Load();
            if (store.Domains.Count == 0)
                throw new ActiveDirectoryObjectNotFoundException("The local computer is not joined to a domain or the domain cannot be contacted.");
            return new Domain(store.Domains[0].DnsName);
        }
    }
}
