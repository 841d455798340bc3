using UnityEngine;

/// <summary>
/// A dynamite obstacle. Touching its fuse lights it and it explodes after the fuse time; touching
/// the charge itself makes it explode at once.
/// </summary>
public class ObstacleDynamite : ObstacleBomb
{
	[SerializeField]
	private float fuseTime = 1f;

	public void Explode(bool lightFuse = false)
	{
		if (lightFuse)
		{
			if (!exploded && !IsInvoking("Detonate"))
			{
				Invoke("Detonate", fuseTime);
			}
		}
		else
		{
			Detonate();
		}
	}

	void Detonate()
	{
		CancelInvoke("Detonate");
		base.Explode();
	}
}
