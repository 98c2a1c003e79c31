using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace ObvoVan.Gem
{
	/// <summary>
	/// The strings held as Gem.Localise, read from the English strings file in Resources. An
	/// unknown key gives the key itself, so a caller always gets a text.
	/// </summary>
	public class LocaliseService
	{
		private const string M_STRINGS_PATH = "Localise/en";
		private readonly Dictionary<string, string> m_strings;

		public LocaliseService()
		{
			TextAsset file = Resources.Load<TextAsset>(M_STRINGS_PATH);
			m_strings = file != null ? JsonConvert.DeserializeObject<Dictionary<string, string>>(file.text) : new Dictionary<string, string>();
		}

		public string Get(string key)
		{
			string text;
			return key != null && m_strings.TryGetValue(key, out text) ? text : key ?? "";
		}
	}
}
