using System;
using System.Collections.Generic;

namespace MellaLio.Enterprise.ClientApp
{
    /// <summary>
    /// Raised when the client validator reports problems; carries the validator's messages.
    /// </summary>
    public class ClientValidationException : ApplicationException
    {
        private List<string> messages;

        public ClientValidationException(List<string> messages)
            : base(String.Join("\n", messages.ToArray()))
        {
            this.messages = messages;
        }

        /// <summary>
        /// Gets the messages the validator reported.
        /// </summary>
        public List<string> Messages
        {
            get { return messages; }
        }
    }
}
