/*
 * Fades the vignette sprite's alpha and shakes the camera: LerpVignetteAlpha and Shake only record
 * targets and timers, which Update and LateUpdate advance each frame. A missing vignette reads as
 * alpha 0 and ignores writes.
 */
using UnityEngine;

/// <summary>
/// The game camera: fades the vignette overlay and shakes.
/// </summary>
public class CameraController : MonoBehaviour
{
	[SerializeField]
	private SpriteRenderer vignette;

	private float vignetteFrom;
	private float vignetteTo;
	private float vignetteDuration;
	private float vignetteTime;

	private float shakeTimer;
	private float shakeMagnitude;
	private Vector3 restPosition;

	public void LerpVignetteAlpha(float alpha, float duration)
	{
		vignetteFrom = GetVignetteAlpha();
		vignetteTo = alpha;
		vignetteDuration = duration;
		vignetteTime = 0f;
		if (duration <= 0f)
		{
			SetVignetteAlpha(alpha);
		}
	}

	public void Shake(float duration, float magnitude)
	{
		// The rest position is taken only when no shake runs, so a shake started mid-shake still
		// returns the camera to its original spot.
		if (shakeTimer <= 0f)
		{
			restPosition = transform.localPosition;
		}
		shakeTimer = duration;
		shakeMagnitude = magnitude;
	}

	void Update()
	{
		if (vignetteTime < vignetteDuration)
		{
			vignetteTime += Time.deltaTime;
			// Lerp clamps its fraction: with duration 0.5 and 0.2-second frames it goes 0.4, 0.8,
			// then 1.2 clamped to 1, ending exactly on the target.
			SetVignetteAlpha(Mathf.Lerp(vignetteFrom, vignetteTo, vignetteTime / vignetteDuration));
		}
	}

	void LateUpdate()
	{
		if (shakeTimer > 0f)
		{
			shakeTimer -= Time.deltaTime;
			if (shakeTimer > 0f)
			{
				transform.localPosition = restPosition + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f) * shakeMagnitude;
			}
			else
			{
				transform.localPosition = restPosition;
			}
		}
	}

	float GetVignetteAlpha()
	{
		return vignette != null ? vignette.color.a : 0f;
	}

	void SetVignetteAlpha(float alpha)
	{
		if (vignette != null)
		{
			Color c = vignette.color;
			c.a = alpha;
			vignette.color = c;
		}
	}
}
