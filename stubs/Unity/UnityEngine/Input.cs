// Stand-in for UnityEngine.Input: no device here, so the pointer, its buttons and the keys are what
// the host or a test sets; a button or key pressed reads as down until the end of the next frame.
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
		private static readonly HashSet<int> s_buttonsDown = new HashSet<int>();

		public static Vector3 mousePosition { get; set; }

		public static bool GetKeyDown(KeyCode key)
		{
			return s_keysDown.Contains(key);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return s_buttonsDown.Contains(button);
		}

		/// <summary>Stand-in only: the button (0 is a tap) reads as pressed down during the next frame.</summary>
		public static void PressMouseButton(int button)
		{
			s_buttonsDown.Add(button);
		}

		/// <summary>Stand-in only: the key reads as pressed down during the next frame.</summary>
		public static void PressKey(KeyCode key)
		{
			s_keysDown.Add(key);
		}

		internal static void EndFrame()
		{
			s_keysDown.Clear();
			s_buttonsDown.Clear();
		}
	}
}
