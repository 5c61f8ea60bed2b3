/*
 * Checks the end of the game. On level 40 the wheel stays locked until the right claw is hit, then
 * StoryEnd plays, completion is saved and Title follows. A fresh boot keeps level 1's cup and the
 * level 2 unlock through the Title and StoryOpen scenes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EndingTests
{
	[Fact]
	public void TheBossFallsThenTheEndingPlaysThenTheTitle()
	{
		using(Play play = new Play("LevelSelect"))
		{
			play.PlayLevel(40);
			Assert.True(GameController.bossLevel);
			Assert.True(Play.Wheel.GetComponent<WheelControl>().isLocked());
			Assert.True(Play.Until(() => Play.Find("RightClaw(Clone)").GetComponent<BossClaw>()._state == BossClaw.State.HIT, 4));
			Assert.False(Play.Wheel.GetComponent<WheelControl>().isLocked());
			Assert.True(Play.InScene("StoryEnd", 4));
			Assert.True(GameController.gameComplete);
			Assert.True(SaveData.getGameComplete());
			Assert.Equal(Achievements.ACH_1_REUNITED, GameServices.reportedAchievements.Last());
			Assert.True(Play.InScene("Title", Scenes.STORY_END_LENGTH + 3));
		}
	}

	[Fact]
	public void SavedProgressIsThereInANewRun()
	{
		using(Play play = new Play("LevelSelect"))
		{
			play.PlayLevel(1);
			Assert.True(Play.Until(() => Play.Controller.state == Play.Controller.GAME_OVER, 4));

			play.Boot();
			Assert.False(SaveData.getLevelUnlocked(3));
			Assert.True(Play.InScene("Title", Scenes.INTRO_LENGTH + 3));
			Play.Click(Play.Find("BtnStart"));
			Assert.True(Play.InScene("StoryOpen", 2));
			// 320, 568 is the centre of the stub screen's default 640 by 1136 size, and the click
			// there moves on from StoryOpen.
			Host.Click(320, 568);
			Assert.True(Play.InScene("LevelSelect", 3));
			Assert.NotNull(Play.Find("lvl_2"));
			Assert.Equal(3, Play.Find("lvl_1").GetComponentsInChildren<SpriteRenderer>().Count(r => r.sprite != null && r.sprite.name.StartsWith("cup")));
		}
	}
}
