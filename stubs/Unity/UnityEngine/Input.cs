// Stand-in for UnityEngine.Input: no device here, so the pointer and the keys are what the host or
// a test sets; a key pressed reads as down until the end of the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27
	}

	public static class Input
	{
		private static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; set; }

		public static bool GetKeyDown(KeyCode key)
		{
			return s_keysDown.Contains(key);
		}

		/// <summary>Stand-in only: the key reads as pressed down during the next frame.</summary>
		public static void PressKey(KeyCode key)
		{
			s_keysDown.Add(key);
		}

		internal static void EndFrame()
		{
			s_keysDown.Clear();
		}
	}
}
