namespace MellaLio
{
  /// <summary>
  /// Specifies whether the Desktop should be locked after an AC or DC transition. 
  /// </summary>
  public enum ConsoleLockBehavior
  {
    /// <summary>
    /// The Desktop is not locked on the user's transition to AC or DC power.
    /// </summary>
    DoNotLock,

    /// <summary>
    /// The Desktop is locked on the user's transition to AC or DC power.
    /// </summary>
    LockTheConsole,
  }
}
