namespace MellaLio
{
  /// <summary>
  /// The desired builtin scheme to base this object's settings on.
  /// </summary>
  public enum BasedOnScheme
  {
    /// <summary>
    /// Use Windows Power Saver settings as a basis.
    /// </summary>
    PowerSaver,

    /// <summary>
    /// Use Windows Balanced settings as a basis.
    /// </summary>
    Balanced,

    /// <summary>
    /// Use Windows High Performance settings as a basis.
    /// </summary>
    HighPerformance,
  }
}
