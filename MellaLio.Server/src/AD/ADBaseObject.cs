/*
 * Models a directory account with four strings: display name, DOMAIN\account, object Guid and
 * distinguished name. Two static factories build a T, either from a DirectoryEntry already found
 * or by looking the account up through System.DirectoryServices.AccountManagement. XML
 * serialization carries the same four fields as attributes. Equality and hashing go by ObjectGuid
 * alone, so a copy read back from XML equals the one built from the directory.
 */
using System;
using System.Linq;
using System.DirectoryServices;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.IO;
using System.Xml;
using System.DirectoryServices.AccountManagement;

namespace MellaLio.Server.AD
{
    [Serializable]
    public abstract class ADBaseObject<T> : IXmlSerializable
        where T : IADObject, new()
    {

        #region Properties


        private string _name;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }


        private string _domainAccount;
        /// <summary>
        /// domain qualified= full-domain-name\sAMAccountName
        /// </summary>
        public string DomainAccount
        {
            get { return _domainAccount; }
            set { _domainAccount = value; }
        }

        private string _objectGuid;

        public string ObjectGuid
        {
            get { return _objectGuid; }
            set { _objectGuid = value; }
        }

        private string _objectDn;

        public string ObjectDn
        {
            get { return _objectDn; }
            set { _objectDn = value; }
        }


        /// <summary>
        /// Text before the first backslash, e.g. "CORP\alice" gives "CORP"; an account without a
        /// backslash gives null.
        /// </summary>
        public string Domain
        {
            get
            {
                if (this.DomainAccount.Contains("\\"))
                {
                    return this.DomainAccount.Split('\\')[0];
                }
                return null;
            }
        }

        #endregion


        /// <summary>
        /// Factory method. Creates an object of the type specified from a directory entry
        /// </summary>
        /// <param name="de"></param>

        public static T FromDirectoryEntry(DirectoryEntry de, string domainName)
        {
            T adObject = new T();

            // Joins the given domain and the sAMAccountName, e.g. "CORP" and "alice" give
            // "CORP\alice", so Domain later returns the domain passed in.
            adObject.DomainAccount = domainName + "\\" + de.Properties["sAMAccountName"].Value.ToString();
            adObject.ObjectDn = de.Path;
            adObject.ObjectGuid = de.Guid.ToString();
            adObject.Name = de.Properties["name"].Value.ToString();

            return adObject;

        }



        public static T FromDomainAccount(string accountName)
        {

            // Only the presence of a backslash is checked here; ParseDomainAccount does the split,
            // and its domain selects the directory that is searched.
            if (accountName == null || !accountName.Contains("\\"))
                throw new ArgumentException("Account name must take the form DOMAIN\\USER or MACHINE\\USER");


            T adObject = new T();
            adObject.DomainAccount = accountName;


            string domain;
            string shortName;

            ADTools.ParseDomainAccount(accountName, out domain, out shortName);

            // Both the context and the principal are disposed on leaving this block, so the values
            // are copied into adObject inside it.
            using (PrincipalContext pcAd = new PrincipalContext(ContextType.Domain, domain))
            using (Principal principal = Principal.FindByIdentity(pcAd, accountName))
            {

                if (principal == null)
                    throw new ADNotFoundException("Could not find account " + accountName);

                adObject.Name = principal.Name;
                adObject.ObjectDn = principal.DistinguishedName;
                adObject.ObjectGuid = principal.Guid.ToString();

                return adObject;
            }
        }



        #region IXmlSerializable Members
        
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {

            XmlNodeType nodeType = reader.MoveToContent();     

            if (nodeType == XmlNodeType.Element)
            {
                decimal version = Convert.ToDecimal(reader["Version"]);

                this.Name = reader["Name"];
                this.DomainAccount = reader["DomainAccount"];
                this.ObjectGuid = reader["ObjectGuid"];
                this.ObjectDn = reader["ObjectDn"];

                // Moves past the start tag so the caller's reader continues after this element;
                // only attributes are read, no child content.
                reader.Read();

            }
        }

        public void WriteXml(XmlWriter writer)
        {
            // Uses the attribute names ReadXml reads back; the enclosing element is written by the
            // caller.
            writer.WriteAttributeString("Version", "1.0");
            writer.WriteAttributeString("Name", this.Name);
            writer.WriteAttributeString("DomainAccount", this.DomainAccount);
            writer.WriteAttributeString("ObjectGuid", this.ObjectGuid);
            writer.WriteAttributeString("ObjectDn", this.ObjectDn);
        }

        #endregion


        /// <summary>
        /// Any IADObject with the same ObjectGuid string matches, whatever its concrete type; the
        /// comparison is ordinal and case-sensitive.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj != null && obj is IADObject)
            {
                if (((IADObject)obj).ObjectGuid == this.ObjectGuid)
                    return true;
            }
            return false;
        }


        /// <summary>
        /// Hashes the field Equals compares, so equal objects share a hash; ObjectGuid must be set
        /// before the object enters a hash-based collection.
        /// </summary>
        public override int GetHashCode()
        {
            return this.ObjectGuid.GetHashCode();
        }

        
    }


}
