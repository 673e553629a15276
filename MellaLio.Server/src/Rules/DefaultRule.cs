/*
 * Rule that matches every client and writes no XML of its own.
 */
using System;
using System.Xml.Serialization;
using System.Xml;

namespace MellaLio.Server.Rules
{
    [Serializable]
    public class DefaultRule : AbstractRule, IRule, IXmlSerializable, System.ComponentModel.IDataErrorInfo, MellaLio.Common.IDomain.IModificationInfo
    {

        #region RuleBase Implementation

        /// <summary>
        /// Returns true without reading info, so every client passes.
        /// </summary>
        public override bool TestRule(ClientInfo info)
        {
            return true;
        }

        #endregion

        /// <summary>
        /// Empty because this rule adds no elements of its own.
        /// </summary>
        public override void SubclassReadXml(System.Xml.XmlReader reader)
        {
                        
        }

        public override void SubclassWriteXml(System.Xml.XmlWriter writer)
        {
          
        }

    }

}
