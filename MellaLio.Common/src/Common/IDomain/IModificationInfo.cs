namespace MellaLio.Common.IDomain
{
  /// <summary>
  /// Records who made a change and when it was made.
  /// </summary>
  public interface IModificationInfo
  {
    /// <summary>
    /// Gets or sets the user.
    /// </summary>
    /// <value>
    /// The user.
    /// </value>
    string User { get; set; }

    /// <summary>
    /// Gets or sets the change date.
    /// </summary>
    /// <value>
    /// The change date.
    /// </value>
    System.DateTime ChangeDate { get; set; }
  }
}
