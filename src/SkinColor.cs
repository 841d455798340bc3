/// <summary>
/// The player's skin tones.
/// </summary>
public enum SkinColor
{
	Pale,
	Light,
	Medium,
	Tan,
	Dark
}
