/*
 * Exception type with only the standard parameterless and message constructors, adding no data.
 */
using System;

namespace MellaLio.Server.AD
{
    public class ADNotFoundException : Exception
    {

        public ADNotFoundException()
            : base()
        {
        }

        public ADNotFoundException(string message)
            : base(message)
        {

        }

    }
}
