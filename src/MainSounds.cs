using UnityEngine;

/// <summary>
/// The game's sounds, set in the boot scene.
/// </summary>
public class MainSounds : MonoBehaviour
{
	public AudioClip SOUND_CLICK;
	public AudioClip SOUND_COLLECTABLE_PICKUP;
	public AudioClip SOUND_TOUCH_WALL;
}
