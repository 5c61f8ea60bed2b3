using UnityEngine;
using Xunit;

/// <summary>
/// The way through the game's scenes.
/// </summary>
public class FlowTests
{
	[Fact]
	public void SplashTitleAndOpeningMoveOnByThemselvesAndOnATap()
	{
		using(Play play = new Play())
		{
			Assert.Equal("Intro", Engine.SceneName);
			Assert.True(Play.InScene("Title", Scenes.INTRO_LENGTH + 2));
			Play.Click(Play.Find("BtnStart"));
			Assert.True(Play.InScene("StoryOpen", 2));
			Host.Wait(0.5f);
			Host.Click(320, 568);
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
			Assert.True(Play.Until(() => Play.Find("LevelCompleteMenu(Clone)") != null, 15));
			Assert.True(SaveData.getLevelUnlocked(2));
		}
	}
}
