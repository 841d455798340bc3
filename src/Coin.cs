using UnityEngine;

/// <summary>
/// A coin pickup. A free coin is collected when the player touches it, and flies to a player with
/// the magnet from within its range; a framed coin sits in a record and is collected with it.
/// </summary>
public class Coin : MonoBehaviour
{
	public enum States
	{
		Idle,
		Framed,
		Collected
	}

	/// <summary>Coins paid on collection, doubled while the player has the double coin.</summary>
	public int coinAmount = 1;

	[SerializeField]
	private float magnetRange = 6f;

	[SerializeField]
	private float magnetSpeed = 15f;

	private States state = States.Idle;

	void Update()
	{
		StateSwitcher player = GameController.Instance.stateSwitcher;
		if (state != States.Idle || player == null || !player.HasMagnet())
		{
			return;
		}
		Vector3 target = player.transform.position;
		if (Vector3.Distance(transform.position, target) <= magnetRange)
		{
			transform.position = Vector3.MoveTowards(transform.position, target, magnetSpeed * Time.deltaTime);
		}
	}

	public void SetState(States s)
	{
		state = s;
		if (s != States.Collected && !gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}
	}

	public States GetState()
	{
		return state;
	}

	public void Collect()
	{
		if (state == States.Collected)
		{
			return;
		}
		int amount = coinAmount;
		GameObject player = GameController.Instance.Player;
		StateSwitcher stateSwitcher = player != null ? player.GetComponent<StateSwitcher>() : null;
		if (stateSwitcher != null && stateSwitcher.HasDoubleCoin())
		{
			amount *= 2;
		}
		GameController.Instance.IncrementPlayerCoins(amount);
		CoinBar.Instance.Increment(amount);
		GameController.Instance.AudioController.PlaySound(SoundClip.CoinCollect);
		state = States.Collected;
		gameObject.SetActive(false);
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (state == States.Idle && other.CompareTag("Player"))
		{
			Collect();
		}
	}
}
