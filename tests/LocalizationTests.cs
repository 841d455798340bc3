/*
 * Checks the localization lookup: known keys give their text, unknown keys come back unchanged,
 * and a registered table is read for the asked language.
 */
using galrerel;
using UnityEngine;
using Xunit;

public class LocalizationTests
{
	[Fact]
	public void AKeyIsReadFromTheTableAndAnUnknownKeyComesBackAsItIs()
	{
		GameWorld.Start(GameWorld.NewDataFolder());

		Assert.Equal("Thank you for your purchase!", Language.Get("T_IAP_SUCCESS"));
		Assert.Equal("T_NO_SUCH_TEXT", Language.Get("T_NO_SUCH_TEXT"));
	}

	[Fact]
	public void TheAskedLanguagesColumnIsReadAndAnEmptyCellFallsBackToTheFirstLanguage()
	{
		GameWorld.Start(GameWorld.NewDataFolder());
		// The header row is KEY, en, tr; T_NO's Turkish cell is empty, so it falls back to the
		// English "No".
		Resources.Register("Localization", new TextAsset("KEY\ten\ttr\nT_YES\tYes\tEvet\nT_NO\tNo\t\n"));

		Language.Load("Localization", "tr");

		Assert.Equal("tr", Language.currentLocale.LanguageCode);
		Assert.Equal(("Evet", "No"), (Language.Get("T_YES"), Language.Get("T_NO")));
	}
}
