// Stand-in for the Active Directory server behind System.DirectoryServices: it reads the directory
// file named by the environment variable MELLALIO_DIRECTORY (XML: domains with their users,
// computers and groups) and answers binds and searches from it.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace System.DirectoryServices
{
    /// <summary>
    /// The directory as read from the file named by MELLALIO_DIRECTORY. The file is read again on
    /// every bind, so a change to it is seen at once. Without the variable (or the file) there
    /// is no domain, as on a computer outside a domain.
    /// </summary>
    internal class DirectoryStore
    {
        public const string EnvironmentVariable = "MELLALIO_DIRECTORY";

        public readonly List<StoreObject> Domains = new List<StoreObject>();
        public readonly List<StoreObject> Objects = new List<StoreObject>();

        public static DirectoryStore Load()
        {
            DirectoryStore store = new DirectoryStore();
            string file = Environment.GetEnvironmentVariable(EnvironmentVariable);
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
                return store;

            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            foreach (XmlElement d in doc.DocumentElement.SelectNodes("domain"))
            {
                string dnsName = d.GetAttribute("name");
                StoreObject domain = new StoreObject("domain", null);
                domain.DnsName = dnsName;
                domain.NetbiosName = Attr(d, "netbios", dnsName.Split('.')[0].ToUpperInvariant());
                domain.Dn = string.Join(",", dnsName.Split('.').Select(p => "DC=" + p).ToArray());
                domain.Guid = ReadGuid(d, domain.Dn);
                domain.Set("name", dnsName.Split('.')[0]);
                domain.Set("dc", dnsName.Split('.')[0]);
                store.Domains.Add(domain);
                store.Objects.Add(domain);

                foreach (XmlElement o in d.ChildNodes.OfType<XmlElement>())
                {
                    StoreObject obj = new StoreObject(o.LocalName, domain);
                    string name = o.GetAttribute("name");
                    string container = o.LocalName == "computer" ? "CN=Computers," : "CN=Users,";
                    obj.Dn = Attr(o, "dn", "CN=" + name + "," + container + domain.Dn);
                    obj.Guid = ReadGuid(o, obj.Dn);
                    obj.Password = o.HasAttribute("password") ? o.GetAttribute("password") : null;
                    foreach (XmlAttribute a in o.Attributes)
                        if (a.Name != "dn" && a.Name != "guid" && a.Name != "password")
                            obj.Set(a.Name, a.Value);
                    obj.Set("cn", name);
                    if (!o.HasAttribute("sAMAccountName"))
                        obj.Set("sAMAccountName", o.LocalName == "computer" ? name + "$" : name);
                    obj.MemberNames = o.SelectNodes("member").Cast<XmlNode>().Select(m => m.InnerText.Trim()).ToList();
                    store.Objects.Add(obj);
                }
            }

            // Group members name their objects by DN or by sAMAccountName in the group's domain;
            // member and its back link memberOf are filled from them.
            foreach (StoreObject g in store.Objects.Where(o => o.MemberNames != null))
                foreach (string m in g.MemberNames)
                {
                    StoreObject member = m.Contains("=") ? store.FindByDn(m)
                        : store.Objects.FirstOrDefault(o => o.Domain == g.Domain && Same(o.Get("sAMAccountName"), m));
                    if (member == null)
                        throw new XmlException("Unknown member " + m + " of group " + g.Dn);
                    g.Add("member", member.Dn);
                    member.Add("memberOf", g.Dn);
                }
            return store;
        }

        private static string Attr(XmlElement e, string name, string defaultValue)
        {
            return e.HasAttribute(name) ? e.GetAttribute(name) : defaultValue;
        }

        /// <summary>
        /// An object without a guid attribute gets one made from its DN, the same on every read.
        /// </summary>
        private static Guid ReadGuid(XmlElement e, string dn)
        {
            if (e.HasAttribute("guid"))
                return new Guid(e.GetAttribute("guid"));
            using (MD5 md5 = MD5.Create())
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(dn.ToLowerInvariant())));
        }

        public static bool Same(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }

        public StoreObject FindDomain(string name)
        {
            return Domains.FirstOrDefault(d => Same(d.DnsName, name) || Same(d.NetbiosName, name));
        }

        public StoreObject FindByDn(string dn)
        {
            return Objects.FirstOrDefault(o => Same(o.Dn, dn));
        }

        /// <summary>
        /// Checks a bind's user name (DOMAIN\name or name) and password.
        /// A missing user name binds with the process's own credentials.
        /// </summary>
        public bool CheckCredentials(string username, string password, StoreObject boundDomain)
        {
            if (username == null && password == null)
                return true;
            if (username == null)
                return false;

            StoreObject domain = boundDomain;
            string account = username;
            if (username.Contains("\\"))
            {
                domain = FindDomain(username.Substring(0, username.IndexOf('\\')));
                account = username.Substring(username.IndexOf('\\') + 1);
            }
            StoreObject user = Objects.FirstOrDefault(o => domain != null && o.Domain == domain
                && o.Has("objectClass", "user") && Same(o.Get("sAMAccountName"), account));
            return user != null && user.Password != null && user.Password == password;
        }
    }
}
