using ObvoVan.Gem;

/// <summary>
/// The sounds of the ball hitting the course.
/// </summary>
public class PlayerColliderController
{
	// The impact speed at which a collision sounds at full volume.
	private const float M_FULL_VOLUME_SPEED = 10f;

	public static void PlayCollideSound(UnityEngine.AudioClip clip, float impactSpeed)
	{
		SoundManager.PlaySound(clip, UnityEngine.Mathf.Clamp01(impactSpeed / M_FULL_VOLUME_SPEED));
	}
}
