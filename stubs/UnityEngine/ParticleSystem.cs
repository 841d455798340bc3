// Stand-in for UnityEngine.ParticleSystem: nothing is simulated or drawn; it records whether it
// was started. Clear has no particles to remove.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		/// <summary>Plays the system and the systems below it, as Unity's.</summary>
		public void Play()
		{
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p.isPlaying = true;
		}

		public void Clear()
		{
		}
	}
}
