using UnityEngine;

/// <summary>
/// Added to an obstacle the invincible player runs into: the obstacle flies off up and to the
/// right, spinning, falls out of the screen and is switched off.
/// </summary>
public class ObjectSmashAway : MonoBehaviour
{
	const float gravity = 30f;
	const float spinSpeed = 720f;

	private Vector3 velocity;
	private float startY;
	private bool smashing;

	public void SmashAway(float startY, float speed)
	{
		this.startY = startY;
		velocity = new Vector3(0.5f, 1f, 0f).normalized * speed;
		smashing = true;
		foreach (Collider2D col in GetComponentsInChildren<Collider2D>())
		{
			col.enabled = false;
		}
	}

	void Update()
	{
		if (!smashing)
		{
			return;
		}
		velocity.y -= gravity * Time.deltaTime;
		transform.position += velocity * Time.deltaTime;
		transform.Rotate(Vector3.forward, spinSpeed * Time.deltaTime);
		if (transform.position.y < startY - 20f)
		{
			smashing = false;
			gameObject.SetActive(false);
			Destroy(this);
		}
	}
}
