using UnityEngine;

/// <summary>
/// Chooses the font of the texts by language: the game's own font where it has the glyphs,
/// another where it has not.
/// </summary>
public static class FontSwitcher
{
	public enum Fonts
	{
		Default,
		Garuda,
		Slackey
	}

	private static Fonts currentFont = Fonts.Slackey;

	public static void SetFont(Fonts font)
	{
		currentFont = font;
	}
}
