/*
 * Saving overwrites the file named fileName, loading gives null when there is no such file, and
 * deleting reports whether the file was there.
 */
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace ObvoVan.Gem
{
	/// <summary>
	/// The saves held as Gem.Save: objects kept as JSON files in Application.persistentDataPath.
	/// </summary>
	public class SaveService
	{
		public bool SaveObject<T>(T obj, string fileName)
		{
			File.WriteAllText(_path(fileName), JsonConvert.SerializeObject(obj));
			// Always true; a failed write throws from File.WriteAllText instead.
			return true;
		}

		public T LoadObject<T>(string fileName) where T : class
		{
			string path = _path(fileName);
			return File.Exists(path) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(path)) : null;
		}

		public bool DeleteObject(string fileName)
		{
			string path = _path(fileName);
			if (!File.Exists(path))
			{
				return false;
			}
			File.Delete(path);
			return true;
		}

		private static string _path(string fileName)
		{
			return Path.Combine(Application.persistentDataPath, fileName);
		}
	}
}
