using System;

namespace MellaLio
{
    /// <summary>
    /// Thrown when no OS scheme carries the Id of the PowerTask asked for.
    /// </summary>
    public class LocalSchemeNotFoundException : Exception
    {
        public LocalSchemeNotFoundException()
            : base("No local power scheme was found for this power task.")
        {
        }
    }
}
