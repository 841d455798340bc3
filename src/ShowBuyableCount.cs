using UnityEngine;

/// <summary>
/// A badge that shows how many shop items are newly buyable, in one customization category or in
/// all of them; it pulses (a TweenScale) while it shows a count and pulsing is allowed.
/// </summary>
public class ShowBuyableCount : MonoBehaviour
{
	[SerializeField]
	private bool allCategories;

	[SerializeField]
	private Panel_Customization.Button category;

	[SerializeField]
	private UILabel label;

	private int count;
	private bool allowTween = true;
	private TweenScale tweenScale;

	TweenScale tween
	{
		get
		{
			if (tweenScale == null)
			{
				tweenScale = GetComponent<TweenScale>();
			}
			return tweenScale;
		}
	}

	/// <summary>Shows the count; -1 counts again.</summary>
	public void SetCount(int n)
	{
		if (n == -1)
		{
			Panel_Customization shop = PanelsController.Instance.Customization;
			n = allCategories ? shop.GetAmountOfBuyableItems() : shop.GetAmountOfBuyableItemsInCategory(category);
		}
		count = n;
		if (label == null)
		{
			label = GetComponentInChildren<UILabel>(true);
		}
		if (label != null)
		{
			label.text = count.ToString();
		}
		foreach (UIWidget widget in GetComponentsInChildren<UIWidget>(true))
		{
			widget.enabled = count > 0;
		}
		UpdateTween();
	}

	public bool IsTweening()
	{
		return tween != null && tween.enabled;
	}

	public float GetTweenFactor()
	{
		return tween != null ? tween.tweenFactor : 0f;
	}

	public void SetTweenFactor(float f)
	{
		if (tween != null)
		{
			tween.tweenFactor = f;
		}
	}

	public void AllowTween(bool allow)
	{
		allowTween = allow;
		UpdateTween();
	}

	void UpdateTween()
	{
		if (tween == null)
		{
			return;
		}
		tween.enabled = allowTween && count > 0;
		if (!tween.enabled)
		{
			tween.tweenFactor = 0f;
			transform.localScale = tween.from;
		}
	}
}
