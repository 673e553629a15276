// Stand-in for System.DirectoryServices.DirectoryServicesCOMException: the error a bind or search
// of the directory file gives (wrong password, unknown server, no such object).
using System.Runtime.InteropServices;

namespace System.DirectoryServices
{
    /// <summary>
    /// A failed directory operation, with the HRESULT that ADSI gives for it.
    /// </summary>
    public class DirectoryServicesCOMException : COMException
    {
        internal DirectoryServicesCOMException(string message, int errorCode)
            : base(message, errorCode)
        {
        }
    }
}
