// Stand-in for UnityEngine.ParticleSystem (the Unity 5 properties the game sets): nothing is drawn;
// it keeps its settings and logs a play.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public float startLifetime;
		public int maxParticles;
		public float emissionRate;
		public float playbackSpeed = 1f;

		public void Play()
		{
			Debug.Log("[ParticleSystem] " + name + " plays " + maxParticles + " particles");
		}
	}
}
