/*
 * Represents an Active Directory group whose class is reported as group; ADTools.FindADObjects
 * creates these through FromDirectoryEntry.
 */
using System.Xml.Serialization;
using System.DirectoryServices;

namespace MellaLio.Server.AD
{
    public class ADGroup : ADBaseObject<ADGroup>, IADObject, IXmlSerializable
    {

        #region IADObject Members

        public DomainObjectClass ObjectClass
        {
            get { return DomainObjectClass.group; }
        }

        #endregion

       
    }
}
