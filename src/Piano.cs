/*
 * Presses the child key nearest the hitting collider's x down by keyDepth, one key at a time, and
 * lifts it back after keyTime seconds.
 */
using UnityEngine;

/// <summary>
/// A piano whose keys (its children) go down under the player.
/// </summary>
public class Piano : MonoBehaviour
{
	const float keyDepth = 0.1f;
	const float keyTime = 0.2f;

	private Transform pressedKey;
	private Vector3 keyRest;
	private float keyTimer;

	public void Hit(Collider2D c)
	{
		Transform key = ClosestKey(c.transform.position.x);
		// A repeated hit on the key already down doesn't restart its timer.
		if (key == null || key == pressedKey)
		{
			return;
		}
		// The previous key is restored first because keyRest holds only one rest position.
		Release();
		pressedKey = key;
		keyRest = key.localPosition;
		key.localPosition = keyRest + Vector3.down * keyDepth;
		keyTimer = keyTime;
	}

	void Update()
	{
		if (keyTimer > 0f)
		{
			keyTimer -= Time.deltaTime;
			if (keyTimer <= 0f)
			{
				Release();
			}
		}
	}

	void Release()
	{
		if (pressedKey != null)
		{
			pressedKey.localPosition = keyRest;
			pressedKey = null;
		}
	}

	Transform ClosestKey(float x)
	{
		Transform closest = null;
		float best = float.MaxValue;
		// With no children this returns null, so Hit does nothing.
		foreach (Transform key in transform)
		{
			float d = Mathf.Abs(key.position.x - x);
			if (d < best)
			{
				best = d;
				closest = key;
			}
		}
		return closest;
	}
}
