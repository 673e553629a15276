using System;

namespace MellaLio
{
    /// <summary>
    /// Where a PowerTask's scheme lives in the OS: an index (PwrProf schemes) or a Guid.
    /// </summary>
    public class OSSchemeId
    {
        public Int32 OSSchemeIndex { get; set; }
        public Guid OSGuid { get; set; }

        /// <summary>
        /// A new id has neither an index nor a Guid, so its scheme was never saved to the OS.
        /// </summary>
        public OSSchemeId()
        {
            OSSchemeIndex = -1;
        }

        public bool IsNew
        {
            get { return OSSchemeIndex < 0 && OSGuid == Guid.Empty; }
        }
    }
}
