// Stand-in for the search filter evaluation of the Active Directory server behind
// System.DirectoryServices: parses an LDAP filter (RFC 4515: and, or, not, equality, presence
// and wildcards, with \XX escapes) and tests directory objects against it.
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace System.DirectoryServices
{
    /// <summary>
    /// A parsed LDAP search filter. Values compare as the directory's string attributes do,
    /// ignoring case; an attribute the object lacks matches nothing.
    /// </summary>
    internal class LdapFilter
    {
        private char _op;                 // '&', '|', '!' or '=' for an attribute test
        private List<LdapFilter> _children = new List<LdapFilter>();
        private string _attribute;
        private List<string> _parts;      // the value split at its unescaped asterisks

        public static LdapFilter Parse(string filter)
        {
            int pos = 0;
            LdapFilter result = null;
            if (filter != null)
            {
                string trimmed = filter.Trim();
                // A filter without its outer parentheses is accepted, as ADSI does.
                if (!trimmed.StartsWith("("))
                    trimmed = "(" + trimmed + ")";
                result = ParseFilter(trimmed, ref pos);
                if (pos != trimmed.Length)
                    result = null;
            }
            if (result == null)
                throw new ArgumentException("The (" + filter + ") search filter is invalid.");
            return result;
        }

        private static LdapFilter ParseFilter(string s, ref int pos)
        {
            if (pos >= s.Length || s[pos] != '(')
                return null;
            pos++;
            LdapFilter f = new LdapFilter();
            if (pos < s.Length && (s[pos] == '&' || s[pos] == '|' || s[pos] == '!'))
            {
                f._op = s[pos++];
                while (pos < s.Length && s[pos] == '(')
                {
                    LdapFilter child = ParseFilter(s, ref pos);
                    if (child == null)
                        return null;
                    f._children.Add(child);
                }
                if (f._children.Count == 0 || (f._op == '!' && f._children.Count != 1))
                    return null;
            }
            else
            {
                int close = s.IndexOf(')', pos);
                int eq = s.IndexOf('=', pos);
                if (close < 0 || eq < 0 || eq > close || eq == pos)
                    return null;
                f._op = '=';
                f._attribute = s.Substring(pos, eq - pos);
                // A test written with <=, >=, ~= or an extensible match such as (attr:rule:=value)
                // has one of these characters before its '=', so this stub rejects it and Parse
                // throws ArgumentException, whereas an Active Directory server accepts all of
                // these forms and evaluates them.
                if (f._attribute.IndexOfAny(new[] { '<', '>', '~', ':', '(' }) >= 0)
                    return null;
                string raw = s.Substring(eq + 1, close - eq - 1);
                if (raw.Contains("("))
                    return null;
                f._parts = raw.Split('*').Select(Unescape).ToList();
                if (f._parts.Contains(null))
                    return null;
                pos = close;
            }
            if (pos >= s.Length || s[pos] != ')')
                return null;
            pos++;
            return f;
        }

        /// <summary>
        /// Turns the \XX escapes of a filter value back into its characters (UTF-8 bytes).
        /// </summary>
        private static string Unescape(string raw)
        {
            List<byte> bytes = new List<byte>();
            for (int i = 0; i < raw.Length; i++)
            {
                if (raw[i] == '\\')
                {
                    if (i + 2 >= raw.Length)
                        return null;
                    byte b;
                    if (!byte.TryParse(raw.Substring(i + 1, 2), System.Globalization.NumberStyles.HexNumber, null, out b))
                        return null;
                    bytes.Add(b);
                    i += 2;
                }
                else
                    bytes.AddRange(Encoding.UTF8.GetBytes(raw[i].ToString()));
            }
            return Encoding.UTF8.GetString(bytes.ToArray());
        }

        public bool Matches(StoreObject obj)
        {
            switch (_op)
            {
                case '&':
                    return _children.All(c => c.Matches(obj));
                case '|':
                    return _children.Any(c => c.Matches(obj));
                case '!':
                    return !_children[0].Matches(obj);
            }
            if (_parts.Count == 2 && _parts[0] == "" && _parts[1] == "")
                return obj.Values(_attribute).Count > 0;
            return obj.Values(_attribute).OfType<string>().Any(MatchesValue);
        }

        private bool MatchesValue(string value)
        {
            if (_parts.Count == 1)
                return DirectoryStore.Same(value, _parts[0]);
            // initial*any*...*final: each piece in turn, not overlapping.
            string v = value.ToUpperInvariant();
            string first = _parts[0].ToUpperInvariant();
            string last = _parts[_parts.Count - 1].ToUpperInvariant();
            if (!v.StartsWith(first, StringComparison.Ordinal) || v.Length < first.Length + last.Length
                || !v.EndsWith(last, StringComparison.Ordinal))
                return false;
            int at = first.Length;
            int end = v.Length - last.Length;
            for (int i = 1; i < _parts.Count - 1; i++)
            {
                string any = _parts[i].ToUpperInvariant();
                int found = v.IndexOf(any, at, StringComparison.Ordinal);
                if (found < 0 || found + any.Length > end)
                    return false;
                at = found + any.Length;
            }
            return true;
        }
    }
}
