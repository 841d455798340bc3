using UnityEngine;

/// <summary>
/// A power-up lying in the level: the player who touches it gets it.
/// </summary>
public class PowerupPickup : MonoBehaviour
{
	public StateSwitcher.PowerUps powerup = StateSwitcher.PowerUps.Magnet;

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("Player"))
		{
			GameController.Instance.stateSwitcher.GetPowerup(powerup);
			gameObject.SetActive(false);
		}
	}
}
