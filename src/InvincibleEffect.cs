using UnityEngine;

/// <summary>
/// The glow around the invincible player's head. Stopping it blinks it out, then ends the
/// player's invincibility.
/// </summary>
public class InvincibleEffect : MonoBehaviour
{
	const float stopTime = 2f;
	const float blinkRate = 8f;

	private float stopTimer;
	private bool stopping;

	void OnEnable()
	{
		stopping = false;
		SetVisible(true);
	}

	public void StopEffect()
	{
		if (!stopping)
		{
			stopping = true;
			stopTimer = stopTime;
		}
	}

	void Update()
	{
		if (!stopping)
		{
			return;
		}
		stopTimer -= Time.deltaTime;
		SetVisible(Mathf.Repeat(stopTimer * blinkRate, 1f) > 0.5f);
		if (stopTimer <= 0f)
		{
			stopping = false;
			PlayerControl_Default player = GetComponentInParent<PlayerControl_Default>();
			if (player != null)
			{
				player.SetVincible();
			}
			gameObject.SetActive(false);
		}
	}

	void SetVisible(bool visible)
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>())
		{
			r.enabled = visible;
		}
	}
}
