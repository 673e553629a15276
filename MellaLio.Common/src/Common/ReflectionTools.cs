#define DEBUG

using System;
using System.Security.Principal;
using System.Collections.Generic;
using System.Reflection;

using Microsoft.Win32;

using MellaLio.Common;
using MellaLio.Common.IDomain;
using System.Collections;

// Suppress:  Parameter X is never used.
[module: System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1801:AvoidUnusedParameters", Scope = "member", Target = "MellaLio.Common.SchemeDefaults.#ApplyDefaults(MellaLio.Common.IPowerScheme,System.UInt32,System.UInt32,System.UInt32,System.UInt32,System.UInt32,System.UInt32,System.UInt32,System.UInt32,System.UInt32,MellaLio.Common.ConsoleLockBehavior,MellaLio.Common.ConsoleLockBehavior)")]
[module: System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Scope = "member", Target = "MellaLio.LastWakeup.#_All")]

namespace MellaLio.Common
{
	/// <summary>
	/// Static tools for working with .NET reflection.  Reflection allows implenting powerful features believed to be unavailable by the
	/// static implementation.
	/// </summary>
	public static class ReflectionTools
	{
		/// <summary>
		/// Provides a flat copy of the source object's properties into the target object.
		/// Only the target object's writable properties will be modified.
		/// Source and Target objects must be the same type.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="target"></param>
		public static void FlatCopyInto(object source, object target)
		{
			// Type equality is exact, so a subclass instance does not match its base type. A null
			// source or target throws before this check can run.
			if (source.GetType() != target.GetType()) throw new ArgumentException("source and target objects are different types");

			Type t = source.GetType();
			// GetProperties() without flags returns only public instance properties. Private state
			// is never copied.
			PropertyInfo[] pis = t.GetProperties();

			foreach (PropertyInfo pi in pis)
			{
				// Collection-typed properties are skipped; a string is not taken for a collection.
				if ((pi.PropertyType == typeof(string) || !typeof(IEnumerable).IsAssignableFrom(pi.PropertyType)) && pi.CanWrite)
				{
					// Values are copied by assignment, so other reference-typed properties end up
					// shared between source and target.
					pi.SetValue(target, pi.GetValue(source, null), null);
				}
			}
		} 
	}
}
