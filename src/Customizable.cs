/// <summary>
/// The slots of the player's outfit, numbered as the database's customizableType and as the
/// indices of the saved customization values, whose index 0 holds the gender.
/// </summary>
public enum Customizable
{
	Gender = 0,
	HatFront = 1,
	HairFront = 2,
	Beard = 3,
	Glasses = 4,
	Nose = 5,
	/// <summary>Shop sprites of this slot may have a "_v2" variant.</summary>
	Top = 6,
	Pelvis = 7,
	EarLeft = 8,
	EarRight = 9,
	Wart = 10,
	/// <summary>The skin the top leaves bare; tinted with the skin colour.</summary>
	TopSkin = 11
}
