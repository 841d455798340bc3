using UnityEngine;

/// <summary>
/// A note coin of the mini game. It waits until started, then moves left along the guitar (its
/// parent) so that at speed 1 it takes coinTravelTime from its spawn point to the neon window.
/// A hit absorbs it, a miss bursts it; either way it then destroys itself.
/// </summary>
public class MiniGameCoin : MonoBehaviour
{
	const float coinTravelTime = 1.2f;
	const float spawnX = 10f;
	const float effectTime = 0.25f;

	private float speed = 1f;
	private float unitsPerSecond;
	private bool moving;
	private bool absorbing;
	private bool exploding;
	private float effectTimer;
	private Vector3 restScale;
	private SpriteRenderer spriteRenderer;

	void Awake()
	{
		restScale = transform.localScale;
		spriteRenderer = GetComponent<SpriteRenderer>();
	}

	public void SetSpeed(float movementSpeed)
	{
		speed = movementSpeed;
	}

	public void StartMoving()
	{
		moving = true;
	}

	public void ExplodeCoin()
	{
		StartEffect();
		exploding = true;
	}

	public void AbsorbCoin()
	{
		StartEffect();
		absorbing = true;
	}

	void StartEffect()
	{
		moving = false;
		effectTimer = effectTime;
	}

	void Update()
	{
		if (moving)
		{
			if (unitsPerSecond == 0f)
			{
				Transform neon = transform.parent != null ? transform.parent.Find("Neon") : null;
				unitsPerSecond = (spawnX - (neon != null ? neon.localPosition.x : 0f)) / coinTravelTime;
			}
			transform.localPosition += Vector3.left * unitsPerSecond * speed * Time.deltaTime;
		}
		else if (absorbing || exploding)
		{
			effectTimer -= Time.deltaTime;
			float t = Mathf.Clamp01(1f - effectTimer / effectTime);
			// An absorbed coin shrinks away; a burst coin swells and fades out.
			transform.localScale = restScale * (absorbing ? 1f - t : 1f + t);
			if (exploding && spriteRenderer != null)
			{
				Color c = spriteRenderer.color;
				c.a = 1f - t;
				spriteRenderer.color = c;
			}
			if (effectTimer <= 0f)
			{
				Destroy(gameObject);
			}
		}
	}
}
