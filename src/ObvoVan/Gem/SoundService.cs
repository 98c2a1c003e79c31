using UnityEngine;

namespace ObvoVan.Gem
{
	/// <summary>
	/// The sound service held as Gem.SoundManager. There is no audio output: a sound played is
	/// logged by name.
	/// </summary>
	public class SoundService
	{
		public void PlaySound(AudioClip clip, float volume = 1f)
		{
			Debug.Log("[SoundManager] PlaySound " + clip.name + " volume " + volume);
		}

		public void PlayMusic(AudioClip clip, float volume)
		{
			Debug.Log("[SoundManager] PlayMusic " + clip.name + " volume " + volume);
		}

		public void StopMusic()
		{
			Debug.Log("[SoundManager] StopMusic");
		}

		public void StopSFX()
		{
			Debug.Log("[SoundManager] StopSFX");
		}
	}
}
