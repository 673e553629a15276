namespace MellaLio
{
  /// <summary>
  /// Specifies how the computer should be allowed to sleep while media is being shared.
  /// </summary>
  public enum MediaSharingSleepBehavior
  {
    /// <summary>
    /// Allows the computer to sleep.
    /// </summary>
    AllowTheComputerToSleep,
    /// <summary>
    /// Prevents the computer from idling to sleep.
    /// </summary>
    PreventIdlingToSleep,
    /// <summary>
    /// Allows the computer to enter away mode.
    /// </summary>
    AllowTheComputerToEnterAwayMode
  }
}
