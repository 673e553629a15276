// Stand-in for System.DirectoryServices.AccountManagement.Principal: a user, computer or group of
// the directory file named by MELLALIO_DIRECTORY, found and read through the
// System.DirectoryServices stand-in.
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;
using System.Text;

namespace System.DirectoryServices.AccountManagement
{
    /// <summary>
    /// A security principal of a domain. Two principals are equal when they are the same
    /// directory object (the same objectGUID).
    /// </summary>
    public class Principal : IDisposable
    {
        private readonly PrincipalContext _context;
        private readonly DirectoryEntry _entry;

        internal Principal(PrincipalContext context, DirectoryEntry entry)
        {
            _context = context;
            _entry = entry;
        }

        public PrincipalContext Context
        {
            get { return _context; }
        }

        public string Name
        {
            get { return (string)_entry.Properties["name"].Value; }
        }

        public string DistinguishedName
        {
            get { return (string)_entry.Properties["distinguishedName"].Value; }
        }

        public Guid? Guid
        {
            get { return _entry.Guid; }
        }

        /// <summary>
        /// The groups of the context's domain that hold this principal as a direct member (groups
        /// reached only through other groups are not included).
        /// </summary>
        public PrincipalSearchResult<Principal> GetGroups(PrincipalContext contextToQuery)
        {
            DirectorySearcher searcher = new DirectorySearcher(contextToQuery.Entry(null));
            searcher.Filter = "(&(objectClass=group)(member=" + Escape(DistinguishedName) + "))";
            return new PrincipalSearchResult<Principal>(searcher.FindAll().Cast<SearchResult>()
                .Select(r => (Principal)new GroupPrincipal(contextToQuery, r.GetDirectoryEntry())).ToList());
        }

        /// <summary>
        /// Finds a user, computer or group by its sAMAccountName (alone or as DOMAIN\name), name,
        /// userPrincipalName, distinguished name or GUID; null if there is none.
        /// </summary>
        public static Principal FindByIdentity(PrincipalContext context, string identityValue)
        {
            return Find(context, "(|(objectClass=user)(objectClass=group))", identityValue, false);
        }

        internal static Principal Find(PrincipalContext context, string classFilter, string identityValue, bool byGuid)
        {
            if (identityValue == null)
                throw new ArgumentException("The identity value cannot be null.");
            string identityFilter;
            Guid guid;
            if (System.Guid.TryParse(identityValue, out guid))
            {
                // A GUID is found by binding to it, as ADSI does with <GUID=...>.
                DirectoryEntry byGuidEntry = context.Entry("<GUID=" + guid + ">");
                try
                {
                    identityFilter = "(distinguishedName=" + Escape((string)byGuidEntry.Properties["distinguishedName"].Value) + ")";
                }
                catch (DirectoryServicesCOMException)
                {
                    return null;
                }
            }
            else if (byGuid)
                throw new ArgumentException("The identity value is not a GUID: " + identityValue);
            else if (identityValue.Contains("\\"))
            {
                // DOMAIN\name: a computer is also found without the $ that ends its account name.
                string sam = Escape(identityValue.Substring(identityValue.IndexOf('\\') + 1));
                identityFilter = "(|(sAMAccountName=" + sam + ")(&(objectClass=computer)(sAMAccountName=" + sam + "$)))";
            }
            else
            {
                string v = Escape(identityValue);
                identityFilter = "(|(sAMAccountName=" + v + ")(name=" + v + ")(userPrincipalName=" + v
                    + ")(distinguishedName=" + v + "))";
            }

            DirectorySearcher searcher = new DirectorySearcher(context.Entry(null));
            searcher.Filter = "(&" + classFilter + identityFilter + ")";
            SearchResult result = searcher.FindOne();
            if (result == null)
                return null;

            DirectoryEntry entry = result.GetDirectoryEntry();
            List<string> classes = entry.Properties["objectClass"].Cast<object>().Select(c => c.ToString()).ToList();
            if (classes.Contains("computer"))
                return new ComputerPrincipal(context, entry);
            if (classes.Contains("user"))
                return new UserPrincipal(context, entry);
            return new GroupPrincipal(context, entry);
        }

        private static string Escape(string value)
        {
            StringBuilder escaped = new StringBuilder();
            foreach (char c in value)
            {
                if (c == '\\' || c == '*' || c == '(' || c == ')' || c == '\0')
                    escaped.Append('\\').Append(((int)c).ToString("x2"));
                else
                    escaped.Append(c);
            }
            return escaped.ToString();
        }

        public override bool Equals(object o)
        {
            Principal other = o as Principal;
            return other != null && other.Guid == this.Guid;
        }

        public override int GetHashCode()
        {
            return this.Guid.GetHashCode();
        }

        public void Dispose()
        {
            _entry.Dispose();
        }
    }
}
