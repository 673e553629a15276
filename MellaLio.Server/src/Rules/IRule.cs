using System.Xml.Serialization;
using MellaLio.Common.IDomain;
using System;
namespace MellaLio.Server.Rules
{
    /// <summary>
    /// A Rule is an item that can tested against a client to see if it 
    /// matches the rule and then gets whatever the PowerInstruction declares.
    /// 
    /// Rules are serializable.
    /// </summary>
    public interface IRule : IXmlSerializable, System.ComponentModel.IDataErrorInfo, IModificationInfo
    {
        /// <summary>
        /// Creates a new instance of the Rule given a name of a rule.
        /// </summary>
        /// <param name="name">The name of the rule</param>
        /// <returns>A rule</returns>
        IRule NewInstance(string name);

        /// <summary>
        /// Gets and sets the Id of the rule
        /// </summary>
        Guid Id { get; set; }

        /// <summary>
        /// Creates a copy of the rule using the default constructor and then copying
        /// in all the values of this instance.
        /// </summary>
        /// <returns>A copy of the rule with all properties set.</returns>
        IRule Copy();

        /// <summary>
        /// Copies all the properties of the current Rule into the specified rule
        /// </summary>
        /// <param name="rule">The rule to copy into</param>
        void CopyInto(IRule rule);

        /// <summary>
        /// Gets and sets the name of the description of the rule - should be used for display in UIs.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Tests a client to see if it matches the rule.
        /// </summary>
        /// <param name="info">The client's power information</param>
        /// <returns>If the rule is a match</returns>
        bool TestRule(ClientInfo info);

        /// <summary>
        /// Gets if the rule is valid.
        /// </summary>
        bool IsValid { get; }

        /// <summary>
        /// Gets and sets the power schedule of the rule
        /// </summary>
        MellaLio.Common.PowerSchedule PowerSchedule { get; set; }
    }
}
