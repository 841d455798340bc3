using UnityEngine;

/// <summary>
/// A giant burger the player can walk on; it squashes under the player's feet.
/// </summary>
public class Burger : MonoBehaviour
{
	const float squashTime = 0.3f;
	const float squashAmount = 0.15f;

	private Vector3 restScale;
	private float squashTimer;

	void Awake()
	{
		restScale = transform.localScale;
	}

	public void OnTriggerEnter2D(Collider2D c)
	{
		if (c != null && c.CompareTag("Player"))
		{
			squashTimer = squashTime;
		}
	}

	void Update()
	{
		if (squashTimer <= 0f)
		{
			return;
		}
		squashTimer = Mathf.Max(0f, squashTimer - Time.deltaTime);
		// Squashes down and springs back over squashTime.
		float squash = Mathf.Sin(Mathf.PI * squashTimer / squashTime) * squashAmount;
		transform.localScale = new Vector3(restScale.x * (1f + squash), restScale.y * (1f - squash), restScale.z);
	}
}
