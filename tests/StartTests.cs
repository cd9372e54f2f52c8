/*
 * These tests check the start-up path: intro with a movie, menu, loading and game scenes in that
 * order. They also check that the intro chooses the movie by screen shape and the sprite set by
 * width.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void TheGameStartsWithTheIntroThenTheMenuAndPlayLeadsThroughLoadingIntoTheGame()
	{
		StartGame();

		Assert.Matches("(?s)scene sceneIntro.*movie .*scene sceneMenu.*scene sceneLoading.*scene sceneGame", Output);
		Assert.Equal("sceneGame", Application.loadedLevelName);
		Assert.True(Shown("button_add_1"));
	}

	[Theory]
	[InlineData(1024, 768, "1024.mp4", "1x")]
	[InlineData(1100, 800, "1024.mp4", "2x")]
	[InlineData(1136, 640, "1920.mp4", "2x")]
	public void TheIntroPicksTheMovieByScreenShapeAndTheSpritesByWidth(int width, int height, string movie, string platform)
	{
		// In the test data, 1024x768 and 1100x800 (ratio about 1.33) get 1024.mp4, while 1136x640
		// (about 1.78) gets 1920.mp4; a width of 1024 gives "1x" and wider screens give "2x".
		Screen.SetResolution(width, height, true);
		try
		{
			StartMenu();
		}
		finally
		{
			// The resolution outlives the test, so it is put back in finally, even if start-up
			// throws, so that later tests run at 1024x768.
			Screen.SetResolution(1024, 768, true);
		}

		Assert.Contains("movie " + movie, Output);
		Assert.Equal(platform, tk2dSystem.CurrentPlatform);
		Assert.Equal("sceneMenu", Application.loadedLevelName);
	}
}
