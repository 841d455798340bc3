/// <summary>
/// Names of the power-up artwork.
/// </summary>
public static class Powerup
{
	/// <summary>The NGUI atlas sprite that shows the power-up's icon.</summary>
	public static string PowerupIconSpriteName(StateSwitcher.PowerUps p)
	{
		switch (p)
		{
			case StateSwitcher.PowerUps.DoubleCoin:
				return "spr_CollectDoubleCoinl";
			default:
				return "spr_Collect" + p;
		}
	}
}
