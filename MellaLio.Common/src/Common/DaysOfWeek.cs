using System;

namespace MellaLio.Common
{
  /// <summary>
  /// Describes possible values for days of an action using a flag enumeration.
  /// </summary>
  [Flags]
  public enum DaysOfWeek
  {
    /// <summary>
    /// Describes the selection of Sunday
    /// </summary>
    Sunday = 1,

    /// <summary>
    /// Describes the selection of Monday
    /// </summary>
    Monday = 2,

    /// <summary>
    /// Describes the selection of Tuesday
    /// </summary>
    Tuesday = 4,

    /// <summary>
    /// Describes the selection of Wednesday
    /// </summary>
    Wednesday = 8,

    /// <summary>
    /// Describes the selection of Thursday
    /// </summary>
    Thursday = 16,

    /// <summary>
    /// Describes the selection of Friday
    /// </summary>
    Friday = 32,

    /// <summary>
    /// Describes the selection of Saturday
    /// </summary>
    Saturday = 64
  }


  /// <summary>
  /// Determines in which format to display the scheme details when exporting.
  /// </summary>
  public enum SchemeFormatPattern
  {
    /// <summary>
    /// The scheme name
    /// </summary>
    Name,

    /// <summary>
    /// The scheme name and its start time
    /// </summary>
    NameAndStartTime,

    /// <summary>
    /// The scheme name and description
    /// </summary>
    NameAndDescription,

    /// <summary>
    /// The scheme time and eligible days
    /// </summary>
    TimeAndDays
  }
}
