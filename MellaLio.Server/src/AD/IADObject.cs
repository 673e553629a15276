namespace MellaLio.Server.AD
{
    /// <summary>
    /// Defines what can be done with an object in Active Directory.
    /// </summary>
    public interface IADObject
    {
        /// <summary>
        /// The common name of the object
        /// </summary>
        string Name { get; set; }
        /// <summary>
        /// The DomainAccount i.e. DOMAIN\USERNAME
        /// </summary>
        string DomainAccount { get; set; }
        /// <summary>
        /// The domain of the object
        /// </summary>
        string Domain { get; }
        /// <summary>
        /// The guid of the object
        /// </summary>
        string ObjectGuid { get; set; }
        /// <summary>
        /// The distinguished name of the object
        /// </summary>
        string ObjectDn { get; set; }
        /// <summary>
        /// An enumertation describing the type or class of the object
        /// </summary>
        DomainObjectClass ObjectClass { get; }
    }
  
}
