/// <summary>
/// The colours a colourizable outfit sprite can be tinted with.
/// </summary>
public enum SpriteColor
{
	White,
	Black,
	Grey,
	Brown,
	Blonde,
	Red,
	Orange,
	Yellow,
	Green,
	Blue,
	Purple,
	Pink
}
