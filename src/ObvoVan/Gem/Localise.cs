/*
 * Forwards a key to global::Gem.Localise.Get and returns its string.
 */
namespace ObvoVan.Gem
{
	public static class Localise
	{
		public static string Get(string key)
		{
			return global::Gem.Localise.Get(key);
		}
	}
}
