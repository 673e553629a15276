// Stand-in for System.DirectoryServices.ActiveDirectory.DomainCollection: the domains of a
// Forest read from the directory file.
using System.Collections;
using System.Collections.Generic;

namespace System.DirectoryServices.ActiveDirectory
{
    /// <summary>
    /// The domains of a forest, to enumerate.
    /// </summary>
    public class DomainCollection : ReadOnlyCollectionBase
    {
        internal DomainCollection(IEnumerable<Domain> domains)
        {
            foreach (Domain d in domains)
                InnerList.Add(d);
        }
    }
}
