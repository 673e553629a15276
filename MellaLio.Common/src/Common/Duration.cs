using System;
using System.Collections.Generic;

namespace MellaLio.Common
{
  /// <summary>
  /// A representation of time. The object simply contains an arbitrary number of seconds which can represent any length of time. The class also
  /// provides utility methods to aid in display of a Duration object. This class is not based on ITimespan because it needs to be fixed at 
  /// 60 seconds per minute, 60 minutes per hour, etc, as that is what the power API is based on.
  /// </summary>
  public class Duration
  {
    private uint _value;
    private String _label;

    /// <summary>
    /// Creates a standard list of durations that can be used when linking a DropDownList in the UI to select a timeout value.
    /// </summary>
    /// <remarks>
    /// The list is a List&lt;Duration&gt; that contains values spanning from Never to 5 hours.
    /// </remarks>
    /// <returns>a list of durations intended to create the most commonly expected selections</returns>
    public static List<Duration> CreateStandardDurationsSet()
    {
      // All values are in seconds; zero stands for no timeout and is shown as "Never".
      List<Duration> returnValue = new List<Duration>();
      returnValue.Add(new Duration(0));
      returnValue.Add(new Duration(60 * 1));
      returnValue.Add(new Duration(60 * 2));
      returnValue.Add(new Duration(60 * 3));
      returnValue.Add(new Duration(60 * 5));
      returnValue.Add(new Duration(60 * 10));
      returnValue.Add(new Duration(60 * 15));
      returnValue.Add(new Duration(60 * 20));
      // A 25 minute entry is 1500 seconds and is labelled "25 minutes".
      returnValue.Add(new Duration(60 * 25));
      returnValue.Add(new Duration(60 * 30));
      returnValue.Add(new Duration(60 * 45));
      returnValue.Add(new Duration(60 * 60));
      returnValue.Add(new Duration(60 * 120));
      returnValue.Add(new Duration(60 * 180));
      returnValue.Add(new Duration(60 * 240));
      // 60 * 300 is 18000 seconds, five hours, the largest entry.
      returnValue.Add(new Duration(60 * 300));
      return returnValue;
    }

    /// <summary>
    /// Creates a standard list of durations that can be used when linking a DropDownList in the UI to select a timeout value.
    /// </summary>
    /// <remarks>
    /// The list is a List&lt;Duration&gt; that contains values spanning from 1 minute to 5 hours, with a special override of the first Duration
    /// whose label is taken from the application's resources instead of the default "Never".
    /// </remarks>
    /// <returns>A list of durations intended to create the most commonly expected selections</returns>
    public static List<Duration> CreateForeverDurationSet()
    {
      List<Duration> returnValue = CreateStandardDurationsSet();
      // Swaps the zero entry for one with a resource label, keeping its Value at 0 so Equals still
      // matches the standard set.
      returnValue.RemoveAt(0);
      returnValue.Insert(0, new Duration(0) { LabelOverride = CommonStrings.Durations_Ever });
      return returnValue;
    }

    /// <summary>
    /// Instantiates the Duration object.
    /// </summary>
    /// <param name="value">The number of seconds represented by the object.</param>
    public Duration(uint value)
    {
      this.Value = value;
    }

    /// <summary>
    /// The seconds represented by the object.
    /// </summary>
    public uint Value
    {
      get { return _value; }
      set
      {
        _value = value;
      }
    }

    /// <summary>
    /// A string that overrides what the Duration represents.
    /// </summary>
    /// <remarks>
    /// This property must be set by the application. When it is not set, ToString generates a label from the value.
    /// </remarks>
    public string LabelOverride
    {
      get { return _label; }
      set { _label = value; }
    }

    /// <summary>
    /// This method automatically generates a string based upon the the value property.
    /// </summary>
    /// <remarks>
    /// The logic used to determine the string:
    /// - It first checks to see if there is an LabelOverride being set
    /// - If no LabelOverride is present, it attempts to display in the following format:
    ///    - Value = 0: "Never"
    ///    - Value = 60: "1 minute"
    ///    - Value &lt; 3600 (1 hour): "Value / 60" + " minutes"
    ///    - Value = 3600 (1 hour): "1 hour"
    ///    - Otherwise: "Value / 60 / 60" + " hours"
    /// </remarks>
    public override string ToString()
    {
      //first check if we have an override that the application wants
      if (LabelOverride != null)
      {
        // A non-null override wins even when it is empty.
        return LabelOverride;
      }
      if (Value == 0) { return "Never"; }
      if (Value == 60) { return "1 minute"; }
      // Integer division drops leftover seconds: 90 seconds shows as "1 minutes", and 30 seconds
      // as "0 minutes".
      if (Value < (60 * 60)) { return (Value / 60).ToString() + " minutes"; }
      if (Value == (60 * 60) * 1) { return "1 hour"; }
      // Hours are truncated too: 5400 seconds (90 minutes) shows as "1 hours".
      return ((Value / 60 / 60)).ToString() + " hours";
    }

    /// <summary>
    /// Checks whether the Duration object is equal to another Duration object based on the integer value.
    /// </summary>
    /// <param name="obj">The object being compared. If this object is a duration, it compares based on the Value property.</param>
    /// <returns>True if the object is equal. False otherwise.</returns>
    public override bool Equals(object obj)
    {
      if (obj != null && obj is Duration)
      {
        // Only Value is compared; two Durations with different LabelOverride text are equal.
        return this._value.Equals(((Duration)obj).Value);
      }
      return false;
    }

    /// <summary>
    /// Gets the hashcode for this object.
    /// </summary>
    /// <remarks>
    /// The Duration object is based on an integer, so the hashcode is simply the hashcode of the uint provided,
    /// </remarks>
    /// <returns>An integer hashcode</returns>
    public override int GetHashCode()
    {
      // Hash uses the same field as Equals, so equal Durations land in the same bucket.
      return _value.GetHashCode();
    }

  }
}
