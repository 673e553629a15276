/*
 * Builds a new lookup from each console lock behaviour to its display text: one entry for not
 * locking, one for locking.
 */
using System.Collections;
using System.Collections.Generic;

namespace MellaLio.Common
{
	public static class ConsoleLockBehaviors
	{
		public static IDictionary CreateList()
		{
			// Through IDictionary, Add takes plain objects, and adding a key twice throws
			// ArgumentException.
			IDictionary lockBehaviors = new Dictionary<ConsoleLockBehavior, string>();

			lockBehaviors.Add(ConsoleLockBehavior.DoNotLock, CommonStrings.ConsoleLockBehaviors_NoLock);
			lockBehaviors.Add(ConsoleLockBehavior.LockTheConsole, CommonStrings.ConsoleLockBehaviors_Lock);

			return lockBehaviors;
		}
	}
}
