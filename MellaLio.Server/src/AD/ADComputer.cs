/*
 * Represents an Active Directory computer whose class is reported as computer;
 * ADTools.FindADObjects creates these through FromDirectoryEntry.
 */
using System.Xml.Serialization;
using System.DirectoryServices;
namespace MellaLio.Server.AD
{
    public class ADComputer : ADBaseObject<ADComputer>, IADObject
    {
        #region IADObject Members
        public DomainObjectClass ObjectClass
        {
            get { return DomainObjectClass.computer; }
        }
        #endregion
    }
}
