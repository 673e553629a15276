/*
 * Shared base for rules that hold one ADGroup: it copies, serializes and validates the group, and
 * checks a directory principal's membership in it by the group's GUID. Subclasses find the
 * principal and pass it to IsMemberOfGroup.
 */
using System;
using System.Linq;
using System.DirectoryServices.AccountManagement;
using MellaLio.Server.AD;

namespace MellaLio.Server.Rules
{
    public abstract class GroupRuleBase : AbstractRule
    {
        /// <summary>
        /// copy must be a GroupRuleBase or the member access throws NullReferenceException; the
        /// group object is shared by reference, not cloned.
        /// </summary>
        public override void CopyInto(IRule copy)
        {
            base.CopyInto(copy);

            (copy as GroupRuleBase).Group = this.Group;
        }

        public bool IsMemberOfGroup(AuthenticablePrincipal member)
        {
            if(this.Group == null || member == null)
                return false;

            Logger.LogDebug("Check group membership: " + member.DistinguishedName + " in " + this.Group.ObjectDn + " ?");
            // The target group is looked up by its stored GUID in the member's own context, and
            // membership is tested against the groups that GetGroups returns for that member.
            using (GroupPrincipal targetGroup = GroupPrincipal.FindByIdentity(member.Context, IdentityType.Guid, this.Group.ObjectGuid))
            using (PrincipalSearchResult<Principal> groups = member.GetGroups(member.Context))
            {
                bool isMember = groups.Contains(targetGroup);
                Logger.LogDebug("Is member:" + isMember);
                return isMember;
            }
        }

        private ADGroup _group;

        public ADGroup Group
        {
            get { return _group; }
            set { _group = value; }
        }

        public override void SubclassReadXml(System.Xml.XmlReader reader)
        {
            // When no ADGroup child exists, Group keeps its current value, which is null for a new
            // rule.
            if (reader.ReadToDescendant("ADGroup"))
            {
                this.Group = new ADGroup();
                this.Group.ReadXml(reader);
            }


        }

        public override void SubclassWriteXml(System.Xml.XmlWriter writer)
        {
            if (this.Group != null)
            {
                writer.WriteStartElement("ADGroup");
                this.Group.WriteXml(writer);
                writer.WriteEndElement();
            }
        }


        public override string GetValidationError(string propertyName)
        {
            string validationResult = base.GetValidationError(propertyName);

            // An error from the base class takes precedence over the group check.
            if( validationResult != null)
              return validationResult;


            if (propertyName == "Group" && this.Group == null)
                return "A valid group must be specified";
            

            return null;
        }


        public override void AddValidatedProperties()
        {
            base.AddValidatedProperties();
            AbstractRule.ValidatedProperties.Add("Group");
        }

    }

}
