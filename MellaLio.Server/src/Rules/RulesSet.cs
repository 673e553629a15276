using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using System.Linq;

namespace MellaLio.Server.Rules
{
    /// <summary>
    /// A strongly typed list of rules that can be serialized
    /// </summary>
    [Serializable]
    public class RulesSet : List<IRule>, IXmlSerializable
    {
        /// <summary>
        /// Determines whether a rule can be moved up the list.  A rule can be 
        /// moved up the list if it's not the first in the list and not a DefaultRule
        /// </summary>
        /// <param name="rule">A rule in the List</param>
        /// <returns>If the rule can be moved</returns>
        public bool CanMoveUp(IRule rule)
        {
            // Rules not in the list, the DefaultRule, and a rule already at index 0 cannot move
            // up.
            if (!this.Contains(rule)) return false;
            if (rule is DefaultRule) return false;
            if (this.IndexOf(rule) <= 0) return false;

            return true;
        }

        /// <summary>
        /// Moves a rule up the list.
        /// </summary>
        /// <param name="rule">A rule in the List</param>
        public void MoveUp(IRule rule)
        {
            if (!CanMoveUp(rule)) throw new ArgumentException("Rule cannot be moved up");
            int index = this.IndexOf(rule);
            this.RemoveAt(index);

            // After the removal the rule is reinserted one place earlier, so index 2 becomes index
            // 1.
            this.Insert(index - 1, rule);
        }

        /// <summary>
        /// Determines whether a rule can be moved down the list.  A rule can be
        /// moved down the list if it's not the DefaultRule or the rule immediately
        /// preceeding the DefaultRule.
        /// </summary>
        /// <param name="rule">A rule in the list</param>
        /// <returns>If the rule can be moved</returns>
        public bool CanMoveDown(IRule rule)
        {
            if (!this.Contains(rule)) return false;
            if (rule is DefaultRule) return false;

            int index = this.IndexOf(rule);
            // The last rule cannot move down, and neither can the rule directly above a
            // DefaultRule, so the default always stays last.
            if (!(index + 1 < this.Count)) return false;
            if (this[index + 1] is DefaultRule) return false;

            return true;
        }

        /// <summary>
        /// Moves a rule down the list.
        /// </summary>
        /// <param name="rule">A rule in the List</param>
        public void MoveDown(IRule rule)
        {
            if (!CanMoveDown(rule)) throw new ArgumentException("Rule cannot be moved down");
            int index = this.IndexOf(rule);
            this.RemoveAt(index);
            this.Insert(index + 1, rule);
        }

        /// <summary>
        /// Adds a new Rule to the RulesSet.  Rules are added to the front of the 
        /// list unless they are the default rule.
        /// </summary>
        /// <param name="rule">The rule to add to the list</param>
        public void AddNewRule(IRule rule)
        {
            if (rule is DefaultRule)
            {
                // Only one DefaultRule is allowed in the list.
                foreach (IRule r in this)
                    if (r is DefaultRule)
                        throw new ArgumentException("A Default Rule already exists");
                // The default rule goes at the end. Other rules go at the front and take the
                // highest priority.
                this.Insert(this.Count, rule);
            }
            else
            {
                this.Insert(0, rule);
            }
        }

        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            foreach (IRule r in RuleHolder.ReadXmlRules(reader))
                this.Add(r);
            reader.Read();
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            RuleHolder.WriteXmlRules(this.ToList(), writer);
        }

        #endregion
    }

    /// <summary>
    /// Holds a serialized Rule as it's top level document is a Xml Fragment.
    /// The Read and WriteXmlRules deal with the whole Rules list safely.
    /// </summary>
    public class RuleHolder : IXmlSerializable
    {
        /// <summary>
        /// Gets and sets the contained rule
        /// </summary>
        public IRule Rule { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public RuleHolder() { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="rule">The rule to hold.</param>
        public RuleHolder(IRule rule)
        {
            Rule = rule;
        }

        /// <summary>
        /// Given an XmlReader (holding Xml Fragments) returns a list 
        /// of deserialized rules.
        /// </summary>
        /// <param name="reader">The reader holding the Xml Fragments</param>
        /// <returns>The deserialized rules</returns>
        public static List<IRule> ReadXmlRules(System.Xml.XmlReader reader)
        {
            List<IRule> rules = new List<IRule>();
            if (reader.ReadToDescendant("Rule"))
                while (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == "Rule")
                {
                    string typeName = reader["Type"];
                    // The Type attribute holds the full type name written by WriteXmlRules. A type
                    // that cannot be found or does not implement IRule throws an XmlException.
                    Type ruleType = typeName == null ? null : Type.GetType(typeName);
                    if (ruleType == null || !typeof(IRule).IsAssignableFrom(ruleType))
                        throw new XmlException("Unknown rule type: " + typeName);
                    // Needs a public parameterless constructor. The rule's own ReadXml has to
                    // advance the reader past its element, or the loop never moves on.
                    IRule rule = (IRule)Activator.CreateInstance(ruleType);
                    rule.ReadXml(reader);
                    rules.Add(rule);
                }
            return rules;
        }

        /// <summary>
        /// Writes a list of rules as Xml fragments to the writer.
        /// </summary>
        /// <param name="rules">The list of rules to serialize</param>
        /// <param name="writer">The XmlWriter</param>
        public static void WriteXmlRules(List<IRule> rules, XmlWriter writer)
        {
            foreach (IRule r in rules)
            {
                writer.WriteStartElement("Rule");
                writer.WriteAttributeString("Type", r.GetType().FullName);
                r.WriteXml(writer);
                writer.WriteEndElement();
            }
        }


        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            // Only the first rule is kept, and an empty fragment throws here.
            this.Rule = ReadXmlRules(reader)[0];
            reader.Read();
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            List<IRule> rules = new List<IRule>();
            rules.Add(this.Rule);
            WriteXmlRules(rules, writer);
        }

        #endregion
    }
}
