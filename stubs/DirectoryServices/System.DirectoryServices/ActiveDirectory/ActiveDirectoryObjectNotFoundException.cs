// Stand-in for System.DirectoryServices.ActiveDirectory.ActiveDirectoryObjectNotFoundException:
// a domain or forest that the directory file does not hold.
namespace System.DirectoryServices.ActiveDirectory
{
    /// <summary>
    /// The domain or forest asked for does not exist or cannot be contacted.
    /// </summary>
    public class ActiveDirectoryObjectNotFoundException : Exception
    {
        public ActiveDirectoryObjectNotFoundException(string message)
            : base(message)
        {
        }
    }
}
