using System;

namespace MellaLio
{
  /// <summary>
  ///Describes the methods MellaLio requires for a class to be handled as a power setting.
  /// </summary>
  public interface IPowerScheme
  {

    /// <summary>
    /// Gets or sets the date/time when the setting should come into effect.
    /// </summary>
    System.DateTime StartTime { get; set; }


    /// <summary>
    /// AC values apply on mains power, DC values on battery; each value is a number of seconds, as
    /// in Duration.
    /// </summary>
    uint ACDisplayValue { get; set; }

    uint ACDriveValue { get; set; }

    uint ACSleepValue { get; set; }

    uint ACHibernateValue { get; set; }

    uint DCDisplayValue { get; set; }

    uint DCDriveValue { get; set; }

    uint DCHibernateValue { get; set; }

    uint DCSleepValue { get; set; }

    /// <summary>
    /// Has no DC counterpart in this contract.
    /// </summary>
    uint ACUnattendedSleepValue { get; set; }

    ConsoleLockBehavior ACLockConsole { get; set; }

    ConsoleLockBehavior DCLockConsole { get; set; }

    string Name { get; set; }

    string Description { get; set; }

    System.Guid Id { get; set; }

    /// <summary>
    /// The built-in Windows scheme whose settings form the basis.
    /// </summary>
    BasedOnScheme BasedOn { get; set; }

    bool IsBuiltIn { get; set; }
  }
}
