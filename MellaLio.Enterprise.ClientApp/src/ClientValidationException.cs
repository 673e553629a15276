using System;
using System.Collections.Generic;

namespace MellaLio.Enterprise.ClientApp
{
    /// <summary>
    /// Raised when the client validator reports problems; its message is the validator's messages, one a line.
    /// </summary>
    public class ClientValidationException : ApplicationException
    {
        public ClientValidationException(List<string> messages)
            : base(String.Join("\n", messages.ToArray()))
        { }
    }
}
