// Stand-in for System.DirectoryServices.AccountManagement.PrincipalSearchResult: the principals
// that a query of the directory file found.
using System.Collections;
using System.Collections.Generic;

namespace System.DirectoryServices.AccountManagement
{
    /// <summary>
    /// The principals found, in the order found.
    /// </summary>
    public class PrincipalSearchResult<T> : IEnumerable<T>, IDisposable
    {
        private readonly List<T> _results;

        internal PrincipalSearchResult(List<T> results)
        {
            _results = results;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _results.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// The results are read into memory, so no search is left open.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
