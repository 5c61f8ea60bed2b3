/*
 * Drives the game from a fresh run through the splash clip, the title and the opening story to
 * level select, and from level select into level one. Each scene change is checked with
 * Play.InScene, which waits both for the scene name and for the transition into that scene to end.
 */
using GAF.Core;
using UnityEngine;
using Xunit;

/// <summary>
/// The splash, the title and the opening cutscene, and the way from them to a level.
/// </summary>
public class FlowTests
{
	[Fact]
	public void TheSplashAndTheOpeningMoveOnByThemselves()
	{
		using(Play play = new Play())
		{
			Assert.Equal("Intro", Engine.SceneName);
			// One second short of the splash's length the title must not yet be showing, so the
			// move to it is timed and not immediate.
			Assert.False(Play.InScene("Title", Scenes.INTRO_LENGTH - 1));
			// The clip plays once; at its end it is not started again.
			GAFMovieClip clip = Play.Find("RalnozoIntro").GetComponent<GAFMovieClip>();
			Assert.True(Play.Until(() => !clip.isPlaying(), 2));
			Host.Frames(1);
			Assert.False(clip.isPlaying());
			Assert.True(Play.InScene("Title", 3));
			Play.Click(Play.Find("BtnStart"));
			Assert.True(Play.InScene("StoryOpen", 2));
			// The story scene then gives way to level select on its own, within its length plus
			// three seconds to spare.
			Assert.True(Play.InScene("LevelSelect", Scenes.STORY_OPEN_LENGTH + 3));
		}
	}

	[Fact]
	public void ATapMovesOnTheSplashAndTheOpeningAndSoDoesTheSkipButton()
	{
		using(Play play = new Play())
		{
			Host.Wait(0.5f);
			Host.Click(320, 568);
			Assert.True(Play.InScene("Title", 2));
			Play.Click(Play.Find("BtnStart"));
			Assert.True(Play.InScene("StoryOpen", 2));
			Host.Click(320, 568);
			Assert.True(Play.InScene("LevelSelect", 2));

			play.Boot("StoryOpen");
			GameObject skip = Play.Find("SkipButton");
			Assert.Equal(0, skip.GetComponent<SpriteRenderer>().color.a);
			Assert.True(Play.Until(() => skip.GetComponent<SpriteRenderer>().color.a >= 1, 4));
			Play.Click(skip);
			Assert.True(Play.InScene("LevelSelect", 2));
		}
	}

	[Fact]
	public void LevelOneIsPlayedFromLevelSelectToItsExit()
	{
		using(Play play = new Play("LevelSelect"))
		{
			Play.Click(Play.Find("lvl_1"));
			Assert.True(Play.InScene("Game", 2));
			Assert.Equal(1, GameController.gameLevel);
			Assert.True(Play.Until(() => Play.Find("LevelCompleteMenu(Clone)") != null, 15));
		}
	}
}
