// Stand-in for System.DirectoryServices.AccountManagement.PrincipalServerDownException: a domain
// that the directory file does not hold.
namespace System.DirectoryServices.AccountManagement
{
    /// <summary>
    /// The domain of a PrincipalContext could not be contacted.
    /// </summary>
    public class PrincipalServerDownException : Exception
    {
        public PrincipalServerDownException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
