// Stand-in for System.DirectoryServices.ActiveDirectory.DirectoryContext: names the domain of the
// directory file that Domain.GetDomain looks up.
namespace System.DirectoryServices.ActiveDirectory
{
    /// <summary>
    /// A context naming a domain by its DNS or NetBIOS name.
    /// </summary>
    public class DirectoryContext
    {
        private readonly string _name;

        public DirectoryContext(DirectoryContextType contextType, string name)
        {
            _name = name;
        }

        public string Name
        {
            get { return _name; }
        }
    }
}
