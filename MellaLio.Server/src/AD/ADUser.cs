using System;
using System.DirectoryServices;
using System.Xml.Serialization;

namespace MellaLio.Server.AD
{
    /// <summary>
    /// Encapsulates information about a user stored in Active Directory
    /// </summary>
    [Serializable]
    public class ADUser : ADBaseObject<ADUser>, IADObject        
    {

        #region IADObject Members

        /// <summary>
        /// Always user, which GetObjectDistinguishedName uses to search by cn or sAMAccountName.
        /// </summary>
        public DomainObjectClass ObjectClass
        {
            get { return DomainObjectClass.user; }
        }

        #endregion

    }
}
