/*
 * Keeps an in-memory SyncOrderedSet of strings, capped by limit, and mirrors it to one registry
 * multi-string value. The set is filled from the registry when it is built and written back in
 * full after each Add that changes it.
 */
using System;
using MessageCenter.Util;

namespace MessageCenter
{
	// Synchronous and ordered.
	// Persists a bounded, ordered set of strings to a registry value.
	internal sealed class OrderedRegistrySet
	{
		public		OrderedRegistrySet	(RegistryWrapper registryKey, string regValue, uint limit)
		{
			if (registryKey == null)			throw new ArgumentNullException ("registryKey");
			if (String.IsNullOrEmpty (regValue))	throw new ArgumentNullException ("regValue");

			RegistryKey	= registryKey;
			RegValue	= regValue;
			Set			= new SyncOrderedSet<string> (limit);

			LoadFromRegistry ();
		}

		public bool		Add					(string item)
		{
			// When Set.Add reports no change, the registry is not written and false is returned.
			if (!Set.Add (item))
				return false;

			SaveToRegistry ();
			return true;
		}

		public bool		Contains			(string item)
		{
			return Set.Contains (item);
		}

		void			LoadFromRegistry	()
		{
			// A null result leaves the set empty.
			var arr	= RegistryKey.TryGetMultiValue (RegValue);
			if (arr != null)
				Set.Add (arr);
		}

		bool			SaveToRegistry		()
		{
			// Writes the whole set as it now stands, not just the new item.
			return RegistryKey.TrySetValue (RegValue, Set.ToArray ());
		}

		readonly	RegistryWrapper		RegistryKey;
		readonly	string				RegValue;
		readonly	SyncOrderedSet<string>		Set;
	}
}
