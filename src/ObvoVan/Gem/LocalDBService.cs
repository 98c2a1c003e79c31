using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace ObvoVan.Gem
{
	/// <summary>
	/// The local entity database held as Gem.LocalDB, read from the data files of Resources/LocalDB.
	/// Each file is named after the type it holds: a DataJSON list (its entities), or an entity type
	/// (an array of them). Entities are found by their key, such as "GOCCard.Stark_1".
	/// </summary>
	public class LocalDBService
	{
		private const string M_FOLDER = "LocalDB";
		private readonly List<CEntity> m_entities = new List<CEntity>();
		private readonly Dictionary<string, CEntity> m_entitiesByKey = new Dictionary<string, CEntity>();

		public LocalDBService()
		{
			foreach (TextAsset file in Resources.LoadAll<TextAsset>(M_FOLDER))
			{
				_load(file);
			}
		}

		public T Get<T>(string key) where T : class
		{
			CEntity entity;
			return key != null && m_entitiesByKey.TryGetValue(key, out entity) ? entity as T : null;
		}

		public List<T> GetByLocation<T>(string keyLocation, Predicate<T> filter = null) where T : class
		{
			List<T> found = new List<T>();
			foreach (CEntity entity in m_entities)
			{
				T item = entity as T;
				if (item != null && entity.Key.StartsWith(keyLocation) && (filter == null || filter(item)))
				{
					found.Add(item);
				}
			}
			return found;
		}

		private void _load(TextAsset file)
		{
			Type type = typeof(LocalDBService).Assembly.GetType(file.name);
			IEnumerable entities;
			if (typeof(DataJSON).IsAssignableFrom(type))
			{
				DataJSON data = (DataJSON)JsonConvert.DeserializeObject(file.text, type);
				data.OnDeserialise();
				entities = (IEnumerable)type.GetField("entities").GetValue(data);
			}
			else
			{
				entities = (IEnumerable)JsonConvert.DeserializeObject(file.text, typeof(List<>).MakeGenericType(type));
			}
			foreach (CEntity entity in entities)
			{
				m_entities.Add(entity);
				m_entitiesByKey[entity.Key] = entity;
			}
		}
	}
}
