using UnityEngine;

/// <summary>
/// A security guy on the stage who catches the player.
/// </summary>
public class SecurityGuy : MonoBehaviour
{
	public void Catch()
	{
		Animator guyAnimator = GetComponentInChildren<Animator>();
		if (guyAnimator != null)
		{
			guyAnimator.SetTrigger("TriggerCatch");
		}
		GameController.Instance.AudioController.PlaySound(SoundClip.DeathSecurityGuy);
	}
}
