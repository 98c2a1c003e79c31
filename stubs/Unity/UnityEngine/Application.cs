// Stand-in for UnityEngine.Application: no browser here, so OpenURL logs the address; the
// persistent data folder is a folder beside the program unless the host or a test sets another.
// The device stood in for is an iPhone, the one platform whose store the game has.
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		IPhonePlayer = 8,
		Android = 11
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.IPhonePlayer;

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
