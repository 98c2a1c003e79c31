// Stand-in for UnityEngine.Resources and TextAsset: reads the files of the game's Resources folder
// (src/Resources, copied beside the program); a path is given without its extension. A prefab is a
// ".prefab" file naming, as JSON, the components of its object and of its children
// ({"components": [...], "children": [{"name", "components", "children"}]}); a prefab path with
// no file gives a blank object named after it. Prefabs are assets, outside the scene. A ".png" file
// is a Texture2D of the size its header gives. A sliced texture's sprites are named, as a JSON
// array, by a ".spritesheet" file; they are blank.
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			return Load(path) as T;
		}

		public static Object Load(string path)
		{
			string file = Find(path);
			if (file == null)
			{
				return path.StartsWith("Prefabs/") ? new GameObject(Path.GetFileName(path), false) : null;
			}
			return file.EndsWith(".prefab") ? Prefab(Path.GetFileNameWithoutExtension(file), JObject.Parse(File.ReadAllText(file))) : Read(file);
		}

		private static GameObject Prefab(string name, JObject description)
		{
			GameObject go = new GameObject(name, false);
			foreach (JToken component in description["components"] ?? new JArray())
			{
				go.AddComponent(FindType((string)component));
			}
			foreach (JObject child in description["children"] ?? new JArray())
			{
				Prefab((string)child["name"], child).transform.SetParent(go.transform, false);
			}
			return go;
		}

		private static System.Type FindType(string name)
		{
			foreach (System.Reflection.Assembly assembly in System.AppDomain.CurrentDomain.GetAssemblies())
			{
				System.Type type = assembly.GetType(name) ?? assembly.GetType("UnityEngine." + name);
				if (type != null)
				{
					return type;
				}
			}
			throw new System.ArgumentException("no component type " + name);
		}

		/// <summary>Reads the file at once; the request is done when it is yielded on.</summary>
		public static ResourceRequest LoadAsync<T>(string path) where T : Object
		{
			ResourceRequest request = new ResourceRequest();
			request.asset = Load<T>(path);
			request.isDone = true;
			return request;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			string sheet = Find(path);
			if (typeof(T) == typeof(Sprite) && sheet != null && sheet.EndsWith(".spritesheet"))
			{
				return JArray.Parse(File.ReadAllText(sheet)).Select(name => new Sprite { name = (string)name } as T).ToArray();
			}
			string folder = Path.Combine(System.AppContext.BaseDirectory, "Resources", path);
			if (!Directory.Exists(folder))
			{
				return new T[0];
			}
			string[] files = Directory.GetFiles(folder);
			System.Array.Sort(files, System.StringComparer.Ordinal);
			return System.Array.ConvertAll(files, file => Read(file) as T);
		}

		private static Object Read(string file)
		{
			if (file.EndsWith(".png"))
			{
				byte[] header = new byte[24];
				using (FileStream stream = File.OpenRead(file))
				{
					stream.Read(header, 0, header.Length);
				}
				return new Texture2D { name = Path.GetFileNameWithoutExtension(file), width = BigEndian(header, 16), height = BigEndian(header, 20) };
			}
			return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
		}

		private static int BigEndian(byte[] bytes, int index)
		{
			return bytes[index] << 24 | bytes[index + 1] << 16 | bytes[index + 2] << 8 | bytes[index + 3];
		}

		private static string Find(string path)
		{
			string folder = Path.Combine(System.AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			if (!Directory.Exists(folder))
			{
				return null;
			}
			string[] files = Directory.GetFiles(folder, Path.GetFileName(path) + ".*");
			return files.Length > 0 ? files[0] : null;
		}
	}

	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public class TextAsset : Object
	{
		private readonly byte[] m_bytes;

		public TextAsset(byte[] bytes)
		{
			m_bytes = bytes;
		}

		public byte[] bytes
		{
			get { return m_bytes; }
		}

		public string text
		{
			get { return System.Text.Encoding.UTF8.GetString(m_bytes); }
		}
	}
}
