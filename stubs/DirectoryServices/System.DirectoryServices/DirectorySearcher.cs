// Stand-in for System.DirectoryServices.DirectorySearcher: a subtree search of the directory file
// named by MELLALIO_DIRECTORY (see DirectoryStore), with the LDAP filter evaluated by LdapFilter.
using System.Collections.Specialized;
using System.Linq;

namespace System.DirectoryServices
{
    /// <summary>
    /// Searches the subtree under its root entry, which it binds first (so a failed bind
    /// throws), for the objects that match Filter, in the order of the directory file.
    /// </summary>
    public class DirectorySearcher : IDisposable
    {
        private readonly DirectoryEntry _searchRoot;
        private readonly StringCollection _propertiesToLoad = new StringCollection();
        private int _sizeLimit;

        public DirectorySearcher(DirectoryEntry searchRoot)
        {
            _searchRoot = searchRoot;
            Filter = "(objectClass=*)";
        }

        public string Filter { get; set; }

        /// <summary>
        /// The attributes to return. Every result gives its whole entry, so this only records
        /// the caller's choice.
        /// </summary>
        public StringCollection PropertiesToLoad
        {
            get { return _propertiesToLoad; }
        }

        /// <summary>
        /// The most results a search returns; 0 for no limit.
        /// </summary>
        public int SizeLimit
        {
            get { return _sizeLimit; }
            set
            {
                if (value < 0)
                    throw new ArgumentException("SizeLimit cannot be negative.");
                _sizeLimit = value;
            }
        }

        public SearchResult FindOne()
        {
            SearchResultCollection results = Search(1);
            return results.Count > 0 ? results[0] : null;
        }

        public SearchResultCollection FindAll()
        {
            return Search(_sizeLimit);
        }

        private SearchResultCollection Search(int limit)
        {
            LdapFilter filter = LdapFilter.Parse(Filter);
            StoreObject root = _searchRoot.Bind();
            var found = _searchRoot.Store.Objects.Where(o => o.IsUnder(root) && filter.Matches(o));
            if (limit > 0)
                found = found.Take(limit);
            return new SearchResultCollection(found.Select(o => new SearchResult(_searchRoot.ForObject(o))).ToList());
        }

        public void Dispose()
        {
        }
    }
}
