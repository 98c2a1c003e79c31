using UnityEngine;

/// <summary>
/// The game's sounds, set in the boot scene.
/// </summary>
public class MainSounds : MonoBehaviour
{
	public AudioClip SOUND_CLICK;
}
