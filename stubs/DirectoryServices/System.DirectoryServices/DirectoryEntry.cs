// Stand-in for System.DirectoryServices.DirectoryEntry: an object of the directory file named by
// MELLALIO_DIRECTORY (see DirectoryStore), bound lazily like an ADSI object.
using System.Linq;

namespace System.DirectoryServices
{
    /// <summary>
    /// An entry named by an ADsPath: "LDAP://server", "LDAP://server/DN", "LDAP://DN",
    /// "LDAP://server/&lt;GUID=hex&gt;" or "" for the computer's own domain. The entry binds
    /// (checking the credentials) when a property is first read; a failed bind throws
    /// DirectoryServicesCOMException.
    /// </summary>
    public class DirectoryEntry : IDisposable
    {
        private readonly string _path;
        private readonly string _username;
        private readonly string _password;

        internal DirectoryStore Store;
        internal StoreObject Object;
        internal string Server;

        public DirectoryEntry()
            : this("")
        {
        }

        public DirectoryEntry(string path)
            : this(path, null, null)
        {
        }

        public DirectoryEntry(string path, string username, string password)
        {
            _path = path ?? "";
            _username = username;
            _password = password;
        }

        public string Path
        {
            get { return _path; }
        }

        public PropertyCollection Properties
        {
            get { return new PropertyCollection(Bind()); }
        }

        public Guid Guid
        {
            get { return Bind().Guid; }
        }

        /// <summary>
        /// The objectGUID as its bytes in hex, as the provider keeps it.
        /// </summary>
        public string NativeGuid
        {
            get { return string.Concat(Bind().Guid.ToByteArray().Select(b => b.ToString("x2")).ToArray()); }
        }

        /// <summary>
        /// The bound object; reading it forces the bind.
        /// </summary>
        public object NativeObject
        {
            // In this stub the native object is the bound StoreObject itself, whereas
            // System.DirectoryServices returns the provider's ADSI COM object.
            get { return Bind(); }
        }

        internal DirectoryEntry ForObject(StoreObject obj)
        {
            string path = "LDAP://" + (Server != null ? Server + "/" : "") + obj.Dn;
            return new DirectoryEntry(path, _username, _password);
        }

        internal StoreObject Bind()
        {
            if (Object != null)
                return Object;

            string server = null;
            string dn = null;
            if (_path != "")
            {
                if (!_path.StartsWith("LDAP://", StringComparison.OrdinalIgnoreCase))
                    throw new DirectoryServicesCOMException("Unknown error (0x80005000)", unchecked((int)0x80005000));
                string rest = _path.Substring(7);
                int slash = rest.IndexOf('/');
                if (slash >= 0)
                {
                    server = rest.Substring(0, slash);
                    dn = rest.Substring(slash + 1);
                }
                else if (rest.StartsWith("<") || rest.Contains("="))
                    dn = rest;
                else
                    server = rest;
            }
            if (server == "")
                server = null;
            if (dn == "")
                dn = null;

            DirectoryStore store = DirectoryStore.Load();
            StoreObject domain;
            if (server != null)
                domain = store.FindDomain(server);
            else if (dn != null && !dn.StartsWith("<"))
                domain = store.Domains.FirstOrDefault(d => DirectoryStore.Same(dn, d.Dn)
                    || dn.EndsWith("," + d.Dn, StringComparison.OrdinalIgnoreCase));
            else
                domain = store.Domains.FirstOrDefault();
            if (domain == null)
                throw new DirectoryServicesCOMException("The server is not operational.", unchecked((int)0x8007203A));

            if (!store.CheckCredentials(_username, _password, domain))
                throw new DirectoryServicesCOMException("The user name or password is incorrect.", unchecked((int)0x8007052E));

            StoreObject obj;
            if (dn == null)
                obj = domain;
            else if (dn.StartsWith("<GUID=", StringComparison.OrdinalIgnoreCase) && dn.EndsWith(">"))
            {
                Guid guid;
                Guid.TryParse(dn.Substring(6, dn.Length - 7), out guid);
                obj = store.Objects.FirstOrDefault(o => o.Guid == guid && o.Domain == domain);
            }
            else
            {
                obj = store.FindByDn(dn);
                if (obj != null && obj.Domain != domain)
                    obj = null;
            }
            if (obj == null)
                throw new DirectoryServicesCOMException("There is no such object on the server.", unchecked((int)0x80072030));

            Store = store;
            Object = obj;
            Server = server;
            return obj;
        }

        public void Close()
        {
            Object = null;
            Store = null;
        }

        public void Dispose()
        {
            Close();
        }
    }
}
