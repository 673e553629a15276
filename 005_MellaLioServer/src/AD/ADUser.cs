using System;

namespace MellaLio.Server.AD
{
    [Serializable]
    public class ADUser : ADBaseObject<ADUser>, IADObject        
    {

        #region IADObject Members

        public DomainObjectClass ObjectClass
        {
            get { return DomainObjectClass.user; }
        }

        #endregion

    }
}
