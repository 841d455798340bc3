using UnityEngine;

/// <summary>
/// A guitar string of the mini game; a stroke makes it vibrate briefly. Its child "String" is the
/// string itself, removed when the string breaks.
/// </summary>
public class MiniGameString : MonoBehaviour
{
	const float bendTime = 0.2f;
	const float amplitude = 0.05f;
	const float frequency = 60f;

	private Transform stringTransform;
	private Vector3 restPosition;
	private float bendTimer;

	void Start()
	{
		stringTransform = transform.Find("String");
		if (stringTransform != null)
		{
			restPosition = stringTransform.localPosition;
		}
	}

	public void StartBend()
	{
		bendTimer = bendTime;
	}

	void Update()
	{
		if (bendTimer <= 0f || stringTransform == null)
		{
			return;
		}
		bendTimer = Mathf.Max(0f, bendTimer - Time.deltaTime);
		// The vibration dies down over bendTime.
		float offset = Mathf.Sin((bendTime - bendTimer) * frequency) * amplitude * (bendTimer / bendTime);
		stringTransform.localPosition = restPosition + Vector3.up * offset;
	}
}
