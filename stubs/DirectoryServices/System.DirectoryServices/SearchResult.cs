// Stand-in for System.DirectoryServices.SearchResult: one object found in the directory file
// (see DirectorySearcher).
namespace System.DirectoryServices
{
    /// <summary>
    /// One found object; GetDirectoryEntry gives its entry, bound with the search's credentials.
    /// </summary>
    public class SearchResult
    {
        private readonly DirectoryEntry _entry;

        internal SearchResult(DirectoryEntry entry)
        {
            _entry = entry;
        }

        public DirectoryEntry GetDirectoryEntry()
        {
            return _entry;
        }
    }
}
