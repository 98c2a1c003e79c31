// Stand-in for UnityEngine.Application: no browser here, so OpenURL logs the address; the
// persistent data folder is a folder beside the program unless the host or a test sets another.
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		private static string s_persistentDataPath = Path.Combine(System.AppContext.BaseDirectory, "PersistentData");

		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(s_persistentDataPath);
				return s_persistentDataPath;
			}
			set { s_persistentDataPath = value; }
		}

		public static void OpenURL(string url)
		{
			Debug.Log("[Application] OpenURL " + url);
		}
	}
}
