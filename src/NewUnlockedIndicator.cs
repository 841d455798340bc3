using UnityEngine;

/// <summary>
/// The "new" badge on a newly unlocked shop item.
/// </summary>
public class NewUnlockedIndicator : MonoBehaviour
{
	public void Show(bool show, bool animate)
	{
		gameObject.SetActive(show);
		if (show && animate)
		{
			TweenScale tween = GetComponent<TweenScale>();
			if (tween != null)
			{
				tween.ResetToBeginning();
				tween.PlayForward();
			}
		}
	}
}
