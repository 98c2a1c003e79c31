/*
 * Forwards to global::Gem.SoundManager.PlaySound, with volume 1 unless given.
 */
using UnityEngine;

namespace ObvoVan.Gem
{
	public static class SoundManager
	{
		public static void PlaySound(AudioClip clip, float volume = 1f)
		{
			global::Gem.SoundManager.PlaySound(clip, volume);
		}
	}
}
