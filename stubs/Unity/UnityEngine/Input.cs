// Stand-in for UnityEngine.Input: no device here, so the pointer is where the host or a test sets it.
namespace UnityEngine
{
	public static class Input
	{
		public static Vector3 mousePosition { get; set; }
	}
}
