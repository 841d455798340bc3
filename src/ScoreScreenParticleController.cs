using UnityEngine;

/// <summary>
/// The particle effects of the score screen; Reset clears them when the screen closes.
/// </summary>
public class ScoreScreenParticleController : MonoBehaviour
{
    public void Reset()
    {
        foreach (ParticleSystem particles in GetComponentsInChildren<ParticleSystem>(true))
        {
            particles.Clear();
        }
    }
}
