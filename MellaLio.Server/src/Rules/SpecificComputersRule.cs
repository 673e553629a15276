/*
 * Rule that matches a client when its computer, found in the domain taken from info.MachineName,
 * has a GUID listed in the rule's Computers. The list is filled from ADComputer child elements and
 * written back as one ADComputer element per entry.
 */
using System;
using System.Collections.Generic;
using MellaLio.Server.AD;
using System.Xml.Serialization;
using System.DirectoryServices.AccountManagement;
using System.Diagnostics;

namespace MellaLio.Server.Rules
{
    public class SpecificComputersRule : AbstractRule
    {
        public SpecificComputersRule()
        {
            // Computers is never null after construction, which CopyInto and SubclassReadXml rely
            // on when they add to it.
            this.Computers = new List<ADComputer>();
        }

        private List<ADComputer> _computers;

        public List<ADComputer> Computers
        {
            get { return _computers; }
            set { _computers = value; }
        }
     
        public override void CopyInto(IRule copy)
        {
            base.CopyInto(copy);

            // copy must be a SpecificComputersRule; its list is emptied and refilled with the same
            // ADComputer objects, so the two rules share entries but not the list.
            SpecificComputersRule asSpecificComputersRule = copy as SpecificComputersRule;                                

            asSpecificComputersRule.Computers.Clear();
            asSpecificComputersRule.Computers.AddRange(this.Computers);            
        }

        #region RuleBase Implementation

        public override bool TestRule(ClientInfo info)
        {
            // Any exception, including a computer whose Guid has no value, is logged as a warning
            // and the client is treated as not matching.
            try
            {
                string machineName;
                string domain;
                ADTools.ParseDomainAccount(info.MachineName, out domain, out machineName);
                using (PrincipalContext ctx = new PrincipalContext(ContextType.Domain, domain))
                using (ComputerPrincipal computer = ComputerPrincipal.FindByIdentity(ctx, machineName))
                {
                    if (computer == null)
                    {
                        Logger.LogDebug("Could not find computer in AD " + info.MachineName);
                        return false;
                    }

                    foreach (ADComputer adc in this.Computers)
                    {
                      
                        // Guid.ToString gives the lowercase hyphenated form, for example
                        // 0f8fad5b-d9cb-469f-a165-70867728950e, and == compares ordinally, so a
                        // stored ObjectGuid in upper case or with braces never matches.
                        if (adc.ObjectGuid == computer.Guid.Value.ToString())
                            return true;                   
                        
                    }

                    return false;
                }
            }
            catch (Exception Err)
            {
                Logger.LogMessage("Error processing Specific computers rule: " + info.MachineName + "\n" + Err.ToString(), EventLogEntryType.Warning);
                return false;
            }

        }

        #endregion

        /// <summary>
        /// Entries read are appended to Computers without clearing it first.
        /// </summary>
        public override void SubclassReadXml(System.Xml.XmlReader reader)
        {

            //Sub commputers Read all ADComputer Items can raise an error if first we don't call
            //reader.ReadToDescendant("ADComputer") it can't be found? where all adComputerItem are?
            while (reader.ReadToDescendant("ADComputer"))
            {
                //Here i'm owed to not trust the legacy ReadToDescendant() method to stop correctly after a tag closing "<ADComputer />"
                while (reader.MoveToContent() == System.Xml.XmlNodeType.Element && reader.LocalName == "ADComputer")
                {
                    ADComputer newComp = new ADComputer();
                    newComp.ReadXml(reader);
                    this.Computers.Add(newComp);
                }

            }


        }

        public override void SubclassWriteXml(System.Xml.XmlWriter writer)
        {

            // One element per entry in list order; an empty list writes no child elements.
            foreach (ADComputer comp in this.Computers)
            {
                writer.WriteStartElement("ADComputer");
                comp.WriteXml(writer);
                writer.WriteEndElement();
            }

        }


    }
}
