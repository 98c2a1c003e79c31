// Stand-in for UnityEngine.Camera: nothing is drawn. An orthographic camera maps the world onto
// the Screen stand-in: its position at the screen's centre, orthographicSize world units to half
// the screen's height.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float pixelsPerUnit = Screen.height / (2f * orthographicSize);
			Vector3 offset = position - transform.position;
			return new Vector3(Screen.width * 0.5f + offset.x * pixelsPerUnit, Screen.height * 0.5f + offset.y * pixelsPerUnit, offset.z);
		}
	}
}
