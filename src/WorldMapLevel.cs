using UnityEngine;

/// <summary>
/// A level on the world map. Its GameObject is named as the level's database item. It shows the
/// country flag, the three mission stars and a marker while selected; a locked level is hidden or
/// shown greyed out.
/// </summary>
public class WorldMapLevel : WorldMapButton
{
	const float unlockTime = 0.6f;
	const float starPopTime = 0.4f;
	const float pulseSpeed = 4f;
	const float pulseAmount = 0.1f;

	[SerializeField]
	private SpriteRenderer flagRenderer;

	[SerializeField]
	private GameObject[] stars = new GameObject[0];

	[SerializeField]
	private GameObject activeMarker;

	public LevelSaveData levelSaveData;

	private int code;
	private int id;
	private Material desaturateMat;
	private SpriteRenderer[] renderers;
	private Material[] defaultMats;
	private Vector3 restScale;
	private bool pulsing;
	private float pulseTime;
	private float unlockTimer;
	private float[] starTimers = new float[0];

	void Awake()
	{
		restScale = transform.localScale;
		renderers = GetComponentsInChildren<SpriteRenderer>(true);
		defaultMats = new Material[renderers.Length];
		for (int i = 0; i < renderers.Length; i++)
		{
			defaultMats[i] = renderers[i].sharedMaterial;
		}
		starTimers = new float[stars.Length];
	}

	public int GetCode()
	{
		return code;
	}

	/// <summary>Also takes the level's save data; a level not played yet gets an empty record.</summary>
	public void SetCode(int code)
	{
		this.code = code;
		levelSaveData = GameController.Instance.GetLevelData(code);
		if (levelSaveData == null)
		{
			levelSaveData = new LevelSaveData();
		}
	}

	public int GetID()
	{
		return id;
	}

	public void SetID(int id)
	{
		this.id = id;
	}

	/// <summary>Shows a star per recorded mission; a star whose animation flag is set pops in.</summary>
	public void SetStars(bool[] record, bool[] starAnimation)
	{
		for (int i = 0; i < stars.Length && i < record.Length; i++)
		{
			stars[i].SetActive(record[i]);
			if (record[i] && starAnimation != null && starAnimation[i])
			{
				// Stars pop in one after the other.
				starTimers[i] = starPopTime * (i + 1);
				stars[i].transform.localScale = Vector3.zero;
			}
		}
	}

	public void SetFlag(Sprite flag)
	{
		if (flagRenderer != null)
		{
			flagRenderer.sprite = flag;
		}
	}

	/// <summary>Shows the level as playable, with the marker while it is the selected level.</summary>
	public void SetActive(bool active)
	{
		Show(true);
		if (activeMarker != null)
		{
			activeMarker.SetActive(active);
		}
	}

	public void Pulse(bool pulse)
	{
		pulsing = pulse;
		if (!pulse)
		{
			transform.localScale = restScale;
		}
	}

	public void Hide()
	{
		SetVisible(false);
		SetClickable(false);
	}

	/// <summary>Shows a level that can not be played yet, greyed out.</summary>
	public void Disable()
	{
		Show(false);
		if (activeMarker != null)
		{
			activeMarker.SetActive(false);
		}
	}

	public void UnlockAnimation()
	{
		Show(true);
		unlockTimer = unlockTime;
		transform.localScale = Vector3.zero;
		GameController.Instance.AudioController.PlaySound(SoundClip.LevelUnlock);
	}

	public void SetDesaturateMat(Material m)
	{
		desaturateMat = m;
	}

	void Show(bool playable)
	{
		SetVisible(true);
		SetClickable(playable);
		for (int i = 0; i < renderers.Length; i++)
		{
			renderers[i].sharedMaterial = playable || desaturateMat == null ? defaultMats[i] : desaturateMat;
		}
	}

	void SetVisible(bool visible)
	{
		foreach (SpriteRenderer r in renderers)
		{
			r.enabled = visible;
		}
	}

	void SetClickable(bool clickable)
	{
		Collider2D col = GetComponent<Collider2D>();
		if (col != null)
		{
			col.enabled = clickable;
		}
	}

	void Update()
	{
		if (unlockTimer > 0f)
		{
			unlockTimer = Mathf.Max(0f, unlockTimer - Time.deltaTime);
			transform.localScale = restScale * (1f - unlockTimer / unlockTime);
		}
		else if (pulsing)
		{
			pulseTime += Time.deltaTime;
			transform.localScale = restScale * (1f + pulseAmount * Mathf.Abs(Mathf.Sin(pulseTime * pulseSpeed)));
		}

		for (int i = 0; i < starTimers.Length; i++)
		{
			if (starTimers[i] > 0f)
			{
				starTimers[i] = Mathf.Max(0f, starTimers[i] - Time.deltaTime);
				stars[i].transform.localScale = Vector3.one * Mathf.Clamp01(1f - starTimers[i] / starPopTime);
			}
		}
	}
}
