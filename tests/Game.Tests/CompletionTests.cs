/*
 * Plays levels through the Play harness, starting from the LevelSelect scene. The tests check the
 * in-game timer's digits, colour and award as seconds pass, and the best time, award and unlock
 * that SaveData keeps across play.Boot. They also check the achievements GameServices reports, and
 * the level-complete menu and its buttons. Each Play.Until call waits for its condition with a
 * limit in seconds, so those limits must stay above how long the level really takes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CompletionTests
{
	/// <summary>
	/// Joins the last character of each NumberFrame child's sprite name in hierarchy order. Frames
	/// whose sprites end in 1, 0 and 4 give "104". Every frame must have a SpriteRenderer with a
	/// sprite.
	/// </summary>
	static string digits(GameObject timer)
	{
		return string.Concat(timer.GetComponentsInChildren<NumberFrame>().Select(n => n.GetComponent<SpriteRenderer>().sprite.name.Last()));
	}

	[Fact]
	public void TheTimerCountsDownFromTheBronzeParAndItsAwardFollowsTheTimeTaken()
	{
		using(Play play = new Play("LevelSelect"))
		{
			// Level 22's par times are 66, 46 and 34 seconds. Turned aside at the start, the player
			// misses the water switch and floats on the water.
			play.PlayLevel(22);
			Play.TurnWheelQuarter();
			TimerInGame timer = Play.Find("timer(Clone)").GetComponent<TimerInGame>();
			Host.Wait(1);
			Assert.Equal("104", digits(timer.gameObject));
			Assert.Equal(GameController.Award.GOLD, timer.GetAward());
			Assert.Equal(new Color32(242, 192, 20, 255), (Color32)timer.GetComponent<SpriteRenderer>().color);

			// The award drops to silver once the time taken passes the gold par of 34 s, so the
			// time checked next must lie within 0.1 s of 34.
			Assert.True(Play.Until(() => timer.GetAward() == GameController.Award.SILVER, 34));
			Assert.InRange(timer.getTimeTaken(), 33.9f, 34.1f);
			// Exactly one audio source must be playing the ting clip just after the award drops.
			Assert.Single(Play.Playing("ting"));
			// The 13 s limit covers the 12 s from 34 to the silver par of 46. Likewise, the 21 s
			// limit below covers the 20 s from 46 to the bronze par of 66.
			Assert.True(Play.Until(() => timer.GetAward() == GameController.Award.BRONZE, 13));
			Assert.InRange(timer.getTimeTaken(), 45.9f, 46.1f);
			Assert.True(Play.Until(() => timer.GetAward() == GameController.Award.NONE, 21));
			// Once no award is left the display reads all zeros, and the player is still there, so
			// running out of time does not end the run.
			Assert.Equal("000", digits(timer.gameObject));
			Assert.NotNull(Play.Controller.GetPlayer());
		}
	}

	[Fact]
	public void CompletingALevelSavesItsTimeAndCupUnlocksTheNextAndGrantsAchievements()
	{
		using(Play play = new Play("LevelSelect"))
		{
			play.PlayLevel(1);
			Assert.False(SaveData.getLevelUnlocked(2));
			// Level 1 ends by itself, with no input, within 4 s.
			Assert.True(Play.Until(() => Play.Controller.state == Play.Controller.GAME_OVER, 4));
			Assert.True(SaveData.getLevelUnlocked(2));
			Assert.False(SaveData.getLevelUnlocked(3));
			Assert.Equal(GameController.Award.GOLD, GameController.GetLevelAward(1));
			Assert.InRange(GameController.GetLevelTime(1), 1f, 3f);
			// Achievement IDs are compared by the part after the last dot, in the order they were
			// reported.
			Assert.Equal(new[] { "firstcup", "firstgold" }, GameServices.reportedAchievements.Select(a => a.Split('.').Last()));
			Assert.Contains("achievement reported: " + Achievements.ACH_3_START_OF_THE_COLLECTION, play.log);
			Assert.Equal(1, SaveData.isAchievementUnlocked(Achievements.ACH_4_GOLDEN_TOUCH));

			// A slower run later keeps the best.
			SaveData.setLevelTime(1, 1.5f);
			// After Boot, the saved 1.5 s is still the level's time when the new run ends.
			play.Boot("LevelSelect");
			play.PlayLevel(1);
			Assert.True(Play.Until(() => Play.Controller.state == Play.Controller.GAME_OVER, 4));
			Assert.Equal(1.5f, GameController.GetLevelTime(1));
			Assert.Empty(GameServices.reportedAchievements);
		}
	}

	[Fact]
	public void HalfwayAllCupsAndAllGoldAreGrantedWhenTheirRulesAreMet()
	{
		using(Play play = new Play("LevelSelect"))
		{
			// Gold on every level but 39, with bronze on level 2. Finishing 39 then meets halfway
			// and alltrophies, but not allgold.
			for(int i = 1; i <= 40; i++)
			{
				if(i != 39) SaveData.setLevelAward(i, i == 2 ? GameController.Award.BRONZE : GameController.Award.GOLD);
			}
			play.PlayLevel(39);
			Assert.True(Play.Until(() => Play.Controller.state == Play.Controller.GAME_OVER, 4));
			Assert.Equal(new[] { "firstcup", "firstgold", "halfway", "alltrophies" },
				GameServices.reportedAchievements.Select(a => a.Split('.').Last()));

			// With level 2 raised to gold, finishing another level (here 19) reports allgold
			// alone.
			SaveData.setLevelAward(2, GameController.Award.GOLD);
			play.Boot("LevelSelect");
			play.PlayLevel(19);
			Assert.True(Play.Until(() => Play.Controller.state == Play.Controller.GAME_OVER, 4));
			Assert.Equal(new[] { "allgold" }, GameServices.reportedAchievements.Select(a => a.Split('.').Last()));
		}

		// The boss level, finished last with gold on every other, is counted too.
		using(Play play = new Play("LevelSelect"))
		{
			// Gold on levels 1 to 39 only, so level 40's cup is the last one. Finishing it leads
			// to StoryEnd rather than waiting on GAME_OVER.
			for(int i = 1; i < 40; i++) SaveData.setLevelAward(i, GameController.Award.GOLD);
			play.PlayLevel(40);
			Assert.True(Play.InScene("StoryEnd", 8));
			Assert.Equal(new[] { "firstcup", "firstgold", "halfway", "alltrophies", "allgold", "gamecomplete" },
				GameServices.reportedAchievements.Select(a => a.Split('.').Last()));
		}
	}

	[Fact]
	public void TheLevelCompleteMenuShowsTheTimeAndCupAndItsButtonsGoOnReplayAndLeave()
	{
		using(Play play = new Play("LevelSelect"))
		{
			play.PlayLevel(1);
			GameObject menu = null;
			Assert.True(Play.Until(() => (menu = Play.Find("LevelCompleteMenu(Clone)")) != null, 10));
			// A gold cup shows the award_3 sprite. The menu's time digits are read the same way
			// digits() reads the timer.
			Assert.Equal("award_3", menu.GetComponent<SpriteRenderer>().sprite.name);
			Assert.Equal("001", string.Concat(menu.GetComponentsInChildren<NumberFrame>().Select(n => n.GetComponent<SpriteRenderer>().sprite.name.Last())));

			// BtnNext loads level 2, BtnReplay restarts that same level with the menu gone, and
			// BtnLevelSelect leaves for the LevelSelect scene.
			Play.Click(Play.Find("BtnNext"));
			Assert.True(Play.Until(() => GameController.gameLevel == 2 && Play.Player != null, 3));
			Assert.True(Play.Until(() => Play.Find("LevelCompleteMenu(Clone)") != null, 10));
			Play.Click(Play.Find("BtnReplay"));
			Assert.True(Play.Until(() => Play.Find("LevelCompleteMenu(Clone)") == null && Play.Player != null, 3));
			Assert.Equal(2, GameController.gameLevel);
			Assert.True(Play.Until(() => Play.Find("LevelCompleteMenu(Clone)") != null, 10));
			Play.Click(Play.Find("BtnLevelSelect"));
			Assert.True(Play.InScene("LevelSelect", 3));
		}
	}
}
