/*
 * Keeps the run's coin count and shows it on a label, through one shared instance that the first
 * bar to wake claims.
 */
using UnityEngine;

/// <summary>
/// The in-game coin bar: the coins collected in the current run.
/// </summary>
public class CoinBar : MonoBehaviour
{
	static CoinBar instance;

	[SerializeField]
	private UILabel coinLabel;

	private int coins;

	public static CoinBar Instance
	{
		get
		{
			if (instance == null)
			{
				// With no bar in the scene a bare one is made; it has no label, so counts change
				// without being shown.
				instance = new GameObject("CoinBar").AddComponent<CoinBar>();
			}
			return instance;
		}
	}

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	public void Increment(int count)
	{
		coins += count;
		Refresh();
	}

	public void Decrement(int count)
	{
		coins = Mathf.Max(0, coins - count);
		Refresh();
	}

	public void Reset()
	{
		coins = 0;
		Refresh();
	}

	void Refresh()
	{
		if (coinLabel != null)
		{
			coinLabel.text = coins.ToString();
		}
	}
}
