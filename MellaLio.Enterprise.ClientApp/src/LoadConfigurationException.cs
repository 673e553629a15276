using System;

namespace MellaLio.Enterprise.ClientApp
{
    /// <summary>
    /// Raised when loading the configuration from the server fails; the cause is the inner exception.
    /// </summary>
    public class LoadConfigurationException : ApplicationException
    {
        public LoadConfigurationException(string message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
