// Stand-in for UnityEngine.Time: the Engine advances the clock by deltaTime each frame.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime = 1f / 60f;
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}
}
