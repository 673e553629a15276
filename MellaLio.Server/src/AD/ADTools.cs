using System;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace MellaLio.Server.AD
{
    /// <summary>
    /// Provides methods to do ADS operations
    /// </summary>
    public static class ADTools
    {
        /// <summary>
        /// This function converts a given GUID to its corresponding distinguished name format.
        /// </summary>
        /// <param name="GUID">The GUID to convert into a distinguished name as a string</param>
        /// <returns>A distinguished name in string format</returns>
        public static string ConvertGuidToDn(string GUID)
        {
            // This section binds to the object with the given GUID to read its distinguished name
            using (DirectoryEntry entry = new DirectoryEntry("LDAP://<GUID=" + GUID + ">"))
            {
                return entry.Properties["distinguishedName"].Value.ToString();
            }
        }

        /// <summary>
        /// Returns the domains in the current forest.
        /// </summary>
        /// <returns>Returns the domains in the current forest.</returns>
        public static List<string> GetDomains()
        {
            Forest currentForest = Forest.GetCurrentForest();
            List<string> domains = new List<string>();
            foreach (Domain domain in currentForest.Domains)
                domains.Add(domain.Name);
            return domains;
        }

        /// <summary>
        /// Connects to the network as an authenticated user and checks for 
        /// the credentials in their domain.
        /// </summary>
        public static Boolean IsAuthenticated(string username, string pwd)
        {
            try
            {
                // Each domain in the forest is tried in turn, and the first domain whose search
                // finds the account returns true.
                foreach (string domain in GetDomains())
                {
                    string usr = domain + "\\" + username;
                    using (System.DirectoryServices.DirectoryEntry entry =
                        new System.DirectoryServices.DirectoryEntry("LDAP://" + domain, usr, pwd))
                    {
                        // Reading NativeObject forces the bind with the given credentials. A domain
                        // that refuses them (a bad password, or an account of another domain) is
                        // skipped.
                        try
                        {
                            object nativeObject = entry.NativeObject;
                        }
                        catch (DirectoryServicesCOMException)
                        {
                            continue;
                        }

                        using (DirectorySearcher search = new DirectorySearcher(entry))
                        {
                            // The name is escaped with wildcards off, so an asterisk in the user name
                            // cannot match other accounts.
                            search.Filter = "(SAMAccountName=" + EscapeLdapFilterValue(username, false) + ")";
                            search.PropertiesToLoad.Add("cn");
                            SearchResult result = search.FindOne();

                            if (result != null)
                                return true;
                        }
                    }
                }
                return false;
            }
            catch (Exception e)
            {
                // Other failures are logged as Information and end the whole check as false.
                Logger.LogMessage(
                    new Exception("Error authenticating user. " + e.Message).ToString(),
                    EventLogEntryType.Information);

                return false;
            }
        }

        public static void ParseDomainAccount(string userSlashDomain, out string domain, out string user)
        {
            if (userSlashDomain.Contains(@"\"))
            {
                // With "CORP\alice", the domain is "CORP" and the user is "alice". Only the first
                // two pieces are used if there are more backslashes.
                string[] split = userSlashDomain.Split(new char[] { '\\' });
                user = split[1];
                domain = split[0];
            }
            else
                throw new ArgumentException("userSlashDomain does not contain a username in the DOMAIN\\userName format:" + userSlashDomain);
        }

        /// <summary>
        /// Converts a friendly domain name to an LDAP domain name.
        /// </summary>
        /// <param name="friendlyDomainName">A friendly domain name</param>
        /// <returns>An LDAP domain name</returns>
        public static string FriendlyDomainToLdapDomain(string friendlyDomainName)
        {
            string ldapDomainName = null;

            try
            {
                DirectoryContext directoryContext = new DirectoryContext(
                    DirectoryContextType.Domain,
                    friendlyDomainName);

                Domain domain = Domain.GetDomain(directoryContext);
                ldapDomainName = domain.Name;

            }
            catch (DirectoryServicesCOMException e)
            {
                // A directory COM failure is rethrown as an object-not-found exception, so callers
                // need to catch only one type.
                throw new ActiveDirectoryObjectNotFoundException(e.Message);
            }

            return ldapDomainName;
        }

        /// <summary>
        /// Gets the LDAP domain name of the computer.
        /// </summary>
        /// <returns>The LDAP domain name as a string</returns>
        public static string GetComputerDomain()
        {
            return Domain.GetComputerDomain().Name;
        }

        /// <summary>
        /// A helper class to enumerate the names represented by string constants that can 
        /// be used when querying the directory.
        /// </summary>
        public class ObjectPropertyNames
        {
            /// <summary>
            /// The display name of the user object.
            /// </summary>
            public const string DisplayName = "displayName";
            /// <summary>
            /// The computer name of the object.
            /// </summary>
            public const string Name = "name";
            /// <summary>
            /// Name of the directory user object.
            /// </summary>
            public const string AccountName = "sAMAccountName";
        }

        /// <summary> 
        /// A helper class to enumerate the common return types in a friendly format.
        /// </summary> 
        public enum returnType
        {
            /// <summary>
            /// Full Distinguished Name of the Directory Entry (i.e. LDAP://CN=Display Name,OU=Users,DC=Domain,DC=Net)
            /// </summary>
            distinguishedName,
            /// <summary>
            /// Global ObjectID of the directory entry.
            /// </summary>
            ObjectGUID,
        }

        /// <summary>
        /// Escapes the characters that have a special meaning in an LDAP search filter.
        /// </summary>
        /// <param name="value">The value to place in the filter</param>
        /// <param name="keepWildcards">Whether asterisks are left as wildcards</param>
        /// <returns>The escaped value</returns>
        private static string EscapeLdapFilterValue(string value, bool keepWildcards)
        {
            // A null value stays null, so the filter that is built then has an empty value.
            if (value == null)
                return null;

            StringBuilder escaped = new StringBuilder();
            foreach (char c in value)
            {
                switch (c)
                {
                    case '\\':
                        escaped.Append(@"\5c");
                        break;
                    // When keepWildcards is true, a caller's asterisk still works as a wildcard.
                    // Every other special character is always escaped.
                    case '*':
                        if (keepWildcards)
                            escaped.Append(c);
                        else
                            escaped.Append(@"\2a");
                        break;
                    case '(':
                        escaped.Append(@"\28");
                        break;
                    case ')':
                        escaped.Append(@"\29");
                        break;
                    case '\0':
                        escaped.Append(@"\00");
                        break;
                    default:
                        escaped.Append(c);
                        break;
                }
            }
            return escaped.ToString();
        }

        /// <summary>
        /// Searches the directory on a given LDAP domain for objects whose name matches 
        /// the specified pattern.
        /// 
        /// Searching with (cn=USERNAME) yields the expected results, however
        /// searches with CNs in DN format, i.e. (cn=USERNAME*)
        /// result in zero records being returned.
        /// </summary>
        /// <param name="friendlyDomainName">
        /// Friendly Directory Name
        /// </param>
        /// <param name="objectName">
        /// The object name to search for in the directory.  The pattern 
        /// uses asterisks for wildcards, for example: (cn=USERNAME*)
        /// </param>
        /// <param name="cls">The type of object to search for.</param>
        /// <param name="maxResults">The maximum number of results to return.</param>
        /// <returns>The matching search results</returns>
        public static SearchResultCollection SearchForAccounts(string friendlyDomainName, string objectName, DomainObjectClass cls, int maxResults)
        {
            string ldapDomain = "LDAP://" + FriendlyDomainToLdapDomain(friendlyDomainName);

            // Use LDAP binding to connect to domain. The results keep their own binding, so the
            // root and the searcher are released once the search has run.
            using (DirectoryEntry searchRoot = new DirectoryEntry(ldapDomain))
            using (DirectorySearcher searcher = new DirectorySearcher(searchRoot))
            {
                string objectClassName = Enum.GetName(typeof(DomainObjectClass), cls);
                string filterName = EscapeLdapFilterValue(objectName, true);
                // A trailing asterisk is always added, so "bob" matches any cn or dn that starts with
                // "bob".
                searcher.Filter = "(&(objectClass=" + objectClassName + ")(|(cn=" + filterName + "*)(dn=" + filterName + "*)))";
                // SizeLimit caps how many entries the server returns.
                searcher.SizeLimit = maxResults;

                return searcher.FindAll();
            }
        }

        public static DirectoryEntry GetDirectoryEntry(string friendlyDomainName, string objectName, DomainObjectClass cls)
        {
            // A limit of 5 is enough to tell one match from many. Zero matches or more than one
            // give null.
            using (SearchResultCollection result = SearchForAccounts(friendlyDomainName, objectName, cls, 5))
            {
                if (result.Count == 1)
                    return result[0].GetDirectoryEntry();
                else
                    return null;
            }
        }

        public static List<IADObject> FindADObjects(string friendlyDomainName, string objectName, DomainObjectClass cls, int maxResults)
        {
            using (SearchResultCollection result = SearchForAccounts(friendlyDomainName, objectName, cls, maxResults))
            {
                List<IADObject> list = new List<IADObject>();
                IADObject newObj;

                foreach (SearchResult r in result)
                {
                    newObj = null;
                    if (cls == DomainObjectClass.computer)
                        newObj = ADComputer.FromDirectoryEntry(r.GetDirectoryEntry(),friendlyDomainName);
                    else if (cls == DomainObjectClass.group)
                        newObj = ADGroup.FromDirectoryEntry(r.GetDirectoryEntry(),friendlyDomainName);
                    else if (cls == DomainObjectClass.user)
                        newObj = ADUser.FromDirectoryEntry(r.GetDirectoryEntry(), friendlyDomainName);
                    // The object is added even if it is null, because the object class always matches
                    // one of the three branches.
                    list.Add(newObj);
                }
                    
                return list;
            }
        }
        
        #region Support multistring attributes (OU's, CN's, etc)
        /// <summary>
        /// Method to get attribute values from object stored in active directory 
        /// for multivalued attribute - allow recursive multivalued attributes
        /// i.e. group of group memberships, country of country codes, etc.
        /// </summary>
        /// <param name="attributeName">The LDAP name of the attribute</param>
        /// <param name="objectDn">The distinguished name of the object</param>
        /// <param name="valuesCollection">Empty ArrayList which will be returned with the list of strings</param>
        /// <param name="recursive">determines if it will recursively query</param>
        /// <returns>The collection filled with the attribute values</returns>
        public static ArrayList AttributeValuesMultiString(string attributeName, string objectDn, ArrayList valuesCollection, bool recursive)
        {
            DirectoryEntry ent = new DirectoryEntry(objectDn);
            PropertyValueCollection ValueCollection = ent.Properties[attributeName];
            IEnumerator en = ValueCollection.GetEnumerator();

            while (en.MoveNext())
            {
                if (en.Current != null)
                {
                    // Values already collected are skipped. This stops endless recursion when the
                    // same group is reached again through another path.
                    if (!valuesCollection.Contains(en.Current.ToString()))
                    {
                        valuesCollection.Add(en.Current.ToString());
                        if (recursive)
                        {
                            // Each value is treated as a distinguished name and bound again, so
                            // only values that are DNs can recurse.
                            AttributeValuesMultiString(attributeName, "LDAP://" + en.Current.ToString(), valuesCollection, true);

                        }
                    }

                }
            }
            ent.Close();
            ent.Dispose();
            return valuesCollection;
        }

        /// <summary>
        /// Method to get attribute value from object stored in active directory
        /// for singled valued attributes - no recursive calls - i.e. distinguishedName of
        /// group
        /// </summary>
        /// <param name="attributeName">The LDAP name of the attribute</param>
        /// <param name="objectDn">The distinguished name of the object</param>
        /// <returns>The attribute value</returns>
        public static string AttributeValuesSingleString(string attributeName, string objectDn)
        {
            string svalue;
            DirectoryEntry ent = new DirectoryEntry(objectDn);
            // This throws if the attribute has no value, because Value is then null.
            svalue = ent.Properties[attributeName].Value.ToString();
            ent.Close();
            ent.Dispose();
            return svalue;

        }
        #endregion Multistring attributes

        /// <summary>
        /// Retrieves a Ldap/Active Directory objects distinguishedName property or object guid attribute.
        /// 
        /// </summary>
        /// <param name="objectCls">The AD type of object</param>
        /// <param name="returnValue">The friendly enumeration of property or attribute</param>
        /// <param name="objectName">The Ldap/AD object you're searching for.</param>
        /// <param name="LdapDomain">The Ldap domain name i.e. LDAP://mydomain.LOCAL</param>
        /// <returns>A string containing the appropriate property or attribute.</returns>
        public static string GetObjectDistinguishedName(DomainObjectClass objectCls, ADTools.returnType returnValue, string objectName, string LdapDomain)
        {
            string objectDN = string.Empty;
            string strLDAPPath = "LDAP://" + LdapDomain;

            //String connector to domain name with each portion of the LDAP file URL. 
            DirectoryEntry objADEntry = new DirectoryEntry(strLDAPPath);
            DirectorySearcher objADSearcher = new DirectorySearcher(objADEntry);

            try
            {
                //Instantiate Ldap method variables
                SearchResult findResult;
                DirectoryEntry objADItem;

                //Set the filter for the desired account to retrieve.
                string filterName = EscapeLdapFilterValue(objectName, false);
                switch (objectCls)
                {
                    case DomainObjectClass.user:
                        // Users match on cn or sAMAccountName, while groups and computers match on cn
                        // or dn.
                        objADSearcher.Filter = "(&(objectClass=user)(|(cn=" + filterName
                        + ")(sAMAccountName=" + filterName + ")))";
                        break;
                    case DomainObjectClass.group:
                        objADSearcher.Filter = "(&(objectClass=group)(|(cn=" + filterName
                        + ")(dn=" + filterName + ")))";
                        break;
                    case DomainObjectClass.computer:
                        objADSearcher.Filter = "(&(objectClass=computer)(|(cn=" + filterName
                        + ")(dn=" + filterName + ")))";
                        break;

                }

                //Instruct system to find the object with the filter provided
                findResult = objADSearcher.FindOne();

                // A missing object throws rather than returning the empty string.
                if (findResult == null)
                {
                    throw new NullReferenceException("unable to locate the distinguishedName for the object "
                        + objectName + " in the " + LdapDomain + " domain");
                }
                else
                {
                    //Return the full distinguished name
                    objADItem = findResult.GetDirectoryEntry();

                    if (returnValue.Equals(ADTools.returnType.distinguishedName))
                    {
                        //Convert to pure LDAP:// friendly name
                        objectDN = "LDAP://" + objADItem.Properties["distinguishedName"].Value;
                    }
                    // The GUID comes from the directory entry's Guid property in its default string
                    // form.
                    if (returnValue.Equals(ADTools.returnType.ObjectGUID))
                    {
                        objectDN = objADItem.Guid.ToString();
                    }
                    objADItem.Dispose();
                }
            }
            finally
            {
                //Close and Dispose entry to reclaim resources
                objADEntry.Close();
                objADEntry.Dispose();
                objADSearcher.Dispose();
            }
            //return object
            return objectDN;
        }

        /// <summary>
        /// Converts a LDAP/Active Directory distinguished name to an objectGUID.
        /// </summary>
        /// <param name="objectDN">The distinguished name of the object i.e. LDAP://mydomain.local/CN=Display Name,OU=Users,DC=domain,dc=local</param>
        /// <returns>A string containing the objectGUID of the object.</returns>
        public static string ConvertDNtoGUID(string objectDN)
        {

            //bind to object using full ldap path
            DirectoryEntry objADEntry = new DirectoryEntry(objectDN);

            return objADEntry.Guid.ToString();

        }
    }
}
