/*
 * Static pass-throughs to global::Gem.LocalDB, as in Main's LocalDB.Get<Course>(key); the filter
 * is passed on unchanged and is null by default.
 */
using System;
using System.Collections.Generic;

namespace ObvoVan.Gem
{
	public static class LocalDB
	{
		public static T Get<T>(string key) where T : class
		{
			return global::Gem.LocalDB.Get<T>(key);
		}

		public static List<T> GetByLocation<T>(string keyLocation, Predicate<T> filter = null) where T : class
		{
			return global::Gem.LocalDB.GetByLocation<T>(keyLocation, filter);
		}
	}
}
