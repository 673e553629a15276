// Stand-in for System.DirectoryServices.AccountManagement.ContextType: the kind of store a
// PrincipalContext reaches; only domains are kept in the directory file.
namespace System.DirectoryServices.AccountManagement
{
    public enum ContextType
    {
        Domain = 1
    }
}
