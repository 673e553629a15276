// Stand-in for an object kept by the Active Directory server behind System.DirectoryServices:
// one domain, user, computer or group read from the directory file (see DirectoryStore).
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace System.DirectoryServices
{
    /// <summary>
    /// One object of the directory: a domain, user, computer or group with its attributes.
    /// </summary>
    internal class StoreObject
    {
        public StoreObject Domain;
        public string DnsName;
        public string NetbiosName;
        public string Dn;
        public Guid Guid;
        public string Password;
        public List<string> MemberNames;
        private readonly Dictionary<string, List<object>> _attributes =
            new Dictionary<string, List<object>>(StringComparer.OrdinalIgnoreCase);

        private static readonly Dictionary<string, string[]> ObjectClasses = new Dictionary<string, string[]>
        {
            { "domain", new[] { "top", "domain", "domainDNS" } },
            { "user", new[] { "top", "person", "organizationalPerson", "user" } },
            { "computer", new[] { "top", "person", "organizationalPerson", "user", "computer" } },
            { "group", new[] { "top", "group" } },
        };

        public StoreObject(string kind, StoreObject domain)
        {
            if (!ObjectClasses.ContainsKey(kind))
                throw new XmlException("Unknown directory object " + kind);
            Domain = domain ?? this;
            foreach (string c in ObjectClasses[kind])
                Add("objectClass", c);
        }

        public void Set(string name, object value)
        {
            _attributes[name] = new List<object> { value };
        }

        public void Add(string name, object value)
        {
            if (!_attributes.ContainsKey(name))
                _attributes[name] = new List<object>();
            _attributes[name].Add(value);
        }

        public string Get(string name)
        {
            List<object> values;
            return _attributes.TryGetValue(name, out values) ? values[0] as string : null;
        }

        public bool Has(string name, string value)
        {
            return Values(name).Any(v => DirectoryStore.Same(v as string, value));
        }

        /// <summary>
        /// The values of an attribute; distinguishedName comes from the object itself.
        /// </summary>
        public List<object> Values(string name)
        {
            if (DirectoryStore.Same(name, "distinguishedName"))
                return new List<object> { Dn };
            List<object> values;
            return _attributes.TryGetValue(name, out values) ? new List<object>(values) : new List<object>();
        }

        public bool IsUnder(StoreObject root)
        {
            return Domain == root.Domain && (DirectoryStore.Same(Dn, root.Dn) || Dn.EndsWith("," + root.Dn, StringComparison.OrdinalIgnoreCase));
        }
    }
}
