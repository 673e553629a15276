// Stand-in for System.DirectoryServices.PropertyValueCollection: the values of one attribute of
// an entry of the directory file (see DirectoryStore).
using System.Collections;
using System.Collections.Generic;

namespace System.DirectoryServices
{
    /// <summary>
    /// The values of one attribute. Value is null for none, the value itself for one, and an
    /// object[] for several.
    /// </summary>
    public class PropertyValueCollection : IEnumerable
    {
        private readonly List<object> _values;

        internal PropertyValueCollection(List<object> values)
        {
            _values = values;
        }

        public object Value
        {
            get
            {
                if (_values.Count == 0)
                    return null;
                if (_values.Count == 1)
                    return _values[0];
                return _values.ToArray();
            }
        }

        public IEnumerator GetEnumerator()
        {
            return _values.GetEnumerator();
        }
    }
}
