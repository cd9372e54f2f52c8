/*
 * These tests check what the game reads and stores at start: the text language taken from LANG,
 * the install version and run count kept in PlayerPrefs, a diet choice carried into the next run,
 * title and parent-gate sprites that follow the language, and colourManager handing out its two
 * palettes in turn. Calling StartMenu twice in one test builds a new Host over the same
 * PlayerPrefs file, whose path the GameTest constructor sets once per test, so the second call
 * acts as a restart.
 */
using UnityEngine;
using Xunit;

public class SettingsTests : GameTest
{
	[Theory]
	[InlineData("fr_FR.UTF-8", "fr")]
	[InlineData("zh_CN.UTF-8", "zh-hans")]
	[InlineData("xx_XX.UTF-8", "en")]
	public void TheDeviceLanguagePicksTheTextLanguage(string lang, string text)
	{
		// This must come before StartMenu, since the language is expected to be fixed at start; an
		// unknown locale such as xx_XX falls back to "en".
		Setting("LANG", lang);

		StartMenu();

		Assert.Equal(text, appSettings.Instance.getLanguageText());
	}

	[Fact]
	public void TheFirstStartStoresTheInstallVersionAndEveryStartCountsOneMoreRun()
	{
		StartMenu();
		Assert.Equal("1.0", PlayerPrefs.GetString("versionInstall"));
		Assert.Equal(1, PlayerPrefs.GetInt("appRuns"));
		// The old value is overwritten to show that a later start keeps an existing versionInstall
		// and writes the current version only to versionNow.
		PlayerPrefs.SetString("versionInstall", "0.9");

		StartMenu();

		Assert.Equal("0.9", PlayerPrefs.GetString("versionInstall"));
		Assert.Equal("1.0", PlayerPrefs.GetString("versionNow"));
		Assert.Equal(2, PlayerPrefs.GetInt("appRuns"));
	}

	[Fact]
	public void ADietChoiceMadeInOneRunIsThereInTheNext()
	{
		StartMenu();
		appSettings.Instance.setUserVegetarian(true);

		StartMenu();

		Assert.True(appSettings.Instance.getUserVegetarian());
		Assert.False(appSettings.Instance.getUserVegan());
	}

	[Theory]
	[InlineData("fr_FR.UTF-8", "title_fr", "fr_pg_header")]
	[InlineData("nl_NL.UTF-8", "title_en", "nl_pg_header")]
	public void TheTitleAndTheParentGateTextsFollowTheTextLanguage(string lang, string title, string header)
	{
		// Dutch has no title sprite of its own, so the title falls back to title_en while the
		// parent gate still uses nl_pg_header.
		Setting("LANG", lang);

		StartMenu();

		Assert.Equal(title, Find("title").GetComponent<tk2dSprite>().spriteName);
		Assert.Equal(header, Find("parentGate").transform.Find("pg_header").GetComponent<tk2dSprite>().spriteName);
	}
}

public class ColourTests : GameTest
{
	/// <summary>
	/// This takes 21 colours, finds where the first sits in the palette and expects the next 20 to
	/// follow palette order modulo 20. For example, a start at 18 expects 18, 19, 0, 1 and so on.
	/// No colour may be white, and the 21st must repeat the first.
	/// </summary>
	static void AssertHandedOutInTurn(Color[] palette, System.Func<Color> next)
	{
		var handedOut = new Color[21];
		for (int i = 0; i < handedOut.Length; i++)
		{
			handedOut[i] = next();
		}
		// IndexOf compares with Equals, which is exact here; a first colour missing from the
		// palette gives -1, and palette[-1] then throws, failing the test.
		int start = System.Array.IndexOf(palette, handedOut[0]);
		Assert.Equal(20, palette.Length);
		for (int i = 0; i < 20; i++)
		{
			Assert.Equal(palette[(start + i) % 20], handedOut[i]);
			Assert.NotEqual(Color.white, handedOut[i]);
		}
		Assert.Equal(handedOut[0], handedOut[20]);
	}

	[Fact]
	public void TheColourManagerHandsItsPalettesOutInTurnAndWraps()
	{
		StartGame();
		colourManager colours = colourManager.Instance;

		AssertHandedOutInTurn(colours.baseColours, colours.getBaseColour);
		AssertHandedOutInTurn(colours.patternColours, colours.getPatternColour);
	}
}
