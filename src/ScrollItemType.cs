/// <summary>
/// The layers of scrolling items the ScrollController moves.
/// </summary>
public enum ScrollItemType
{
	Crowd,
	Misc
}
