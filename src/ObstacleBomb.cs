using UnityEngine;

/// <summary>
/// A bomb obstacle: on contact it explodes, showing its explosion and hiding the bomb.
/// </summary>
public class ObstacleBomb : MonoBehaviour
{
	[SerializeField]
	protected GameObject explosion;

	[SerializeField]
	protected GameObject body;

	protected bool exploded;

	void OnEnable()
	{
		exploded = false;
		if (explosion != null) explosion.SetActive(false);
		if (body != null) body.SetActive(true);
	}

	public void Explode()
	{
		if (exploded)
		{
			return;
		}
		exploded = true;
		if (explosion != null) explosion.SetActive(true);
		if (body != null) body.SetActive(false);
		foreach (Collider2D col in GetComponentsInChildren<Collider2D>())
		{
			col.enabled = false;
		}
		GameController.Instance.AudioController.PlaySound(SoundClip.FireBurst);
	}
}
