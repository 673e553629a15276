// Stand-in for System.DirectoryServices.SearchResultCollection: the objects a search of the
// directory file found (see DirectorySearcher).
using System.Collections;
using System.Collections.Generic;

namespace System.DirectoryServices
{
    /// <summary>
    /// The results of FindAll, in the order found.
    /// </summary>
    public class SearchResultCollection : IEnumerable, IDisposable
    {
        private readonly List<SearchResult> _results;

        internal SearchResultCollection(List<SearchResult> results)
        {
            _results = results;
        }

        public int Count
        {
            get { return _results.Count; }
        }

        public SearchResult this[int index]
        {
            get { return _results[index]; }
        }

        public IEnumerator GetEnumerator()
        {
            return _results.GetEnumerator();
        }

        /// <summary>
        /// The results are read into memory, so no search is left open.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
