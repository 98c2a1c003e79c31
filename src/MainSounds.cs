/*
 * AudioClip fields filled in the Inspector and reached through Main's public MainSounds field; a
 * clip left unassigned is null.
 */
using UnityEngine;

/// <summary>
/// The game's sounds, set in the boot scene.
/// </summary>
public class MainSounds : MonoBehaviour
{
	public AudioClip SOUND_CLICK;
	public AudioClip SOUND_COLLECTABLE_PICKUP;
	public AudioClip SOUND_TOUCH_WALL;
	public AudioClip MUSIC_HOME;
	public AudioClip SOUND_CHAT_MSG;
	public AudioClip SOUND_VICTORY_X_FIREWORKS;
	public AudioClip SOUND_DEFEAT;
	public AudioClip SOUND_WINNING_COINS;
	public AudioClip SOUND_WINNING_XP;
	public AudioClip SOUND_GAIN_END;
	public AudioClip SOUND_DISPLAY_RANK;
	public AudioClip SOUND_CARD_APPAER;
}
