using System;

namespace MellaLio
{
    /// <summary>
    /// Thrown when the scheme to delete is the OS's active scheme.
    /// </summary>
    public class CannotDeleteActiveSchemeException : Exception
    {
        public CannotDeleteActiveSchemeException()
            : base("The active power scheme cannot be deleted.")
        {
        }
    }
}
