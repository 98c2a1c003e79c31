// Stand-in for UnityEngine.Screen: no display here; the screen is the size the host or a test sets,
// a landscape phone screen by default.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 1920;
		public static int height = 1080;
	}
}
