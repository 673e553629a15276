// Stand-in for System.DirectoryServices.ActiveDirectory.DirectoryContextType: the kind of target
// a DirectoryContext names; only domains are kept in the directory file.
namespace System.DirectoryServices.ActiveDirectory
{
    public enum DirectoryContextType
    {
        Domain = 0
    }
}
