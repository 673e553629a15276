using System;
using System.Collections.Generic;
using System.Collections;

namespace MellaLio.Common
{
  /// <summary>
  /// Contains methods and constants related to the MediaSharingSleepBehavior enumeration
  /// </summary>
  public static class MediaSharingSleepBehaviors
  {
    /// <summary>
    /// Returns a dictionary that maps values of MediaSharingSleepBehavior to a human-readable label.
    /// This can be useful when binding a DropDownList to the enum values,
    /// since the UI isn't hardcoded to allow retranslation or additional user configuration.
    /// </summary>
    /// <returns>An implementation of IDictionary. The actual implementation will be System.Collections.Generic.Dictionary.
    /// For the sake of convenience for library users, this cannot be an IDictionary&lt;MediaSharingSleepBehavior, String&gt;.
    /// Applications that wish to use the generic form may use .Cast&lt;KeyValuePair&lt;MediaSharingSleepBehavior, String&gt;&gt;</returns>
    public static IDictionary CreateList()
    {
      // Adding a key twice throws, so each enum value may appear only once here.
      IDictionary returnValue = new Dictionary<MediaSharingSleepBehavior, String>();
      // Entries keep the order added here, which fixes the drop-down order while no entry is
      // removed.
      returnValue.Add(MediaSharingSleepBehavior.AllowTheComputerToSleep, CommonStrings.MediaSharingSleepBehavior_Allow);
      returnValue.Add(MediaSharingSleepBehavior.PreventIdlingToSleep, CommonStrings.MediaSharingSleepBehavior_Prevent);
      returnValue.Add(MediaSharingSleepBehavior.AllowTheComputerToEnterAwayMode, CommonStrings.MediaSharingSleepBehavior_Away);
      return returnValue;
    }
  }
}
