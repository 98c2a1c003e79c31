// Stand-in for UnityEngine.Application: no browser here, so OpenURL logs the address.
namespace UnityEngine
{
	public static class Application
	{
		public static void OpenURL(string url)
		{
			Debug.Log("[Application] OpenURL " + url);
		}
	}
}
