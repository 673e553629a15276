// Stand-in for System.DirectoryServices.AccountManagement.IdentityType: how FindByIdentity reads
// its identity value.
namespace System.DirectoryServices.AccountManagement
{
    public enum IdentityType
    {
        Guid = 5
    }
}
