using UnityEngine;

/// <summary>
/// Sits on the player: knows the active player control, the active power-up, the gadgets
/// (magnet, double coin) and the shield layers won in the mini game.
/// </summary>
public class StateSwitcher : MonoBehaviour
{
	/// <summary>Power-up ids as the level and mission data number them; Default is none.</summary>
	public enum PowerUps
	{
		Default = 0,
		Balloon = 1,
		Boat = 2,
		Boost = 3,
		Surf = 4,
		Magnet = 6,
		DoubleCoin = 7,
		Stone = 9
	}

	/// <summary>Head bone; head effects are parented to it.</summary>
	public Transform Head;

	public int currentPowerupID;

	private PlayerControl currentControl;
	private int shieldLayers;
	private bool magnet;
	private bool doubleCoin;

	void Awake()
	{
		currentControl = GetComponent<PlayerControl>();
		if (Head == null)
		{
			Head = transform;
		}
	}

	public PlayerControl GetCurrentControl()
	{
		if (currentControl == null)
		{
			currentControl = GetComponent<PlayerControl>();
		}
		return currentControl;
	}

	/// <summary>
	/// Magnet and DoubleCoin are gadgets kept beside the power-up for their upgrade's seconds (a new
	/// one starts them over); any other id becomes the active power-up.
	/// </summary>
	public void GetPowerup(PowerUps p, bool instant = false)
	{
		switch (p)
		{
			case PowerUps.Magnet:
				magnet = true;
				CancelInvoke("StopMagnet");
				Invoke("StopMagnet", GameController.Instance.GetUpgradeValue(GameController.Upgradeable.Magnet));
				break;
			case PowerUps.DoubleCoin:
				doubleCoin = true;
				CancelInvoke("StopDoubleCoin");
				Invoke("StopDoubleCoin", GameController.Instance.GetUpgradeValue(GameController.Upgradeable.DoubleCoin));
				break;
			default:
				currentPowerupID = (int)p;
				break;
		}
	}

	public void RemoveGadget(PowerUps p)
	{
		if (p == PowerUps.Magnet)
		{
			magnet = false;
		}
		else if (p == PowerUps.DoubleCoin)
		{
			doubleCoin = false;
		}
	}

	void StopMagnet()
	{
		RemoveGadget(PowerUps.Magnet);
	}

	void StopDoubleCoin()
	{
		RemoveGadget(PowerUps.DoubleCoin);
	}

	/// <summary>A new run starts without power-up, gadgets or shield.</summary>
	public void Restart()
	{
		CancelInvoke();
		currentPowerupID = (int)PowerUps.Default;
		magnet = doubleCoin = false;
		shieldLayers = 0;
	}

	public bool HasMagnet()
	{
		return magnet;
	}

	public bool HasDoubleCoin()
	{
		return doubleCoin;
	}

	public void SetShieldLayers(int layers)
	{
		shieldLayers = layers;
	}

	public bool HasShieldLayer()
	{
		return shieldLayers > 0;
	}

	public void DecreaseShieldLayer()
	{
		if (shieldLayers > 0)
		{
			shieldLayers--;
		}
	}

	public void SetInvincible()
	{
		PlayerControl_Default control = GetCurrentControl() as PlayerControl_Default;
		if (control != null)
		{
			control.SetInvincible();
		}
	}

	/// <summary>The localization key of the power-up's name.</summary>
	public static string LocalizedPowerupName(PowerUps p)
	{
		return "T_POWERUP_" + p.ToString().ToUpper();
	}
}
