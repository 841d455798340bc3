using UnityEngine;

/// <summary>
/// Something the crowd throws that only hurts: on a hit it bursts and is handed back.
/// </summary>
public class ThrownNonLethal : MonoBehaviour
{
	[SerializeField]
	private GameObject burst;

	[SerializeField]
	private float burstTime = 0.5f;

	void OnEnable()
	{
		if (burst != null) burst.SetActive(false);
	}

	public void Explode()
	{
		foreach (Collider2D col in GetComponentsInChildren<Collider2D>())
		{
			col.enabled = false;
		}
		if (burst != null) burst.SetActive(true);
		Invoke("Remove", burstTime);
	}

	void Remove()
	{
		AssetLoaderSDL.Instance.RemoveAsset(gameObject);
	}
}
