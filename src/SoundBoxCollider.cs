using UnityEngine;

/// <summary>
/// The top of a sound box that bounces the player up to the attic: the box pumps when the player
/// lands on it.
/// </summary>
public class SoundBoxCollider : MonoBehaviour
{
	public void OnTriggerEnter2D(Collider2D c)
	{
		if (c == null || !c.CompareTag("Player"))
		{
			return;
		}
		Animator boxAnimator = transform.parent != null ? transform.parent.GetComponent<Animator>() : null;
		if (boxAnimator != null)
		{
			boxAnimator.SetTrigger("TriggerJump");
		}
	}
}
