// Stand-in for System.DirectoryServices.PropertyCollection: the attributes of a bound entry of
// the directory file (see DirectoryStore).
namespace System.DirectoryServices
{
    /// <summary>
    /// The attributes of an entry by name (names ignore case). An attribute the entry lacks gives
    /// an empty collection.
    /// </summary>
    public class PropertyCollection
    {
        private readonly StoreObject _object;

        internal PropertyCollection(StoreObject obj)
        {
            _object = obj;
        }

        public PropertyValueCollection this[string propertyName]
        {
            get { return new PropertyValueCollection(_object.Values(propertyName)); }
        }
    }
}
