/*
 * Covers the pause menu, which freezes time and leads back to level select, and the skip offer
 * after repeated deaths on level five, which appears only while GameServices reports a video ad.
 */
using UnityEngine;
using Xunit;

public class PauseAndSkipTests
{
	[Fact]
	public void PauseStopsPlayAndResumeGoesOnAndThePauseMenuLeadsToLevelSelect()
	{
		using(Play play = new Play("LevelSelect"))
		{
			play.PlayLevel(1);
			Play.Click(Play.Find("BtnPause"));
			Assert.True(GameController.isPaused);
			Assert.Equal(0f, Time.timeScale);
			Assert.NotNull(Play.Find("PauseMenu(Clone)"));
			Vector3 held = Play.Player.transform.position;
			// Time.timeScale is 0, so a second of waiting must leave the player exactly where it
			// was; after resume it falls within 0.2 seconds.
			Host.Wait(1);
			Assert.Equal(held, Play.Player.transform.position);

			Play.Click(Play.Find("BtnResume"));
			Assert.False(GameController.isPaused);
			Assert.True(Play.Until(() => Play.Find("PauseMenu(Clone)") == null, 0.1f));
			Host.Wait(0.2f);
			Assert.True(Play.Player.transform.position.y < held.y);

			Play.Click(Play.Find("BtnPause"));
			Play.Click(Play.Find("BtnLevelSelect"));
			Assert.True(Play.InScene("LevelSelect", 3));
			Assert.False(GameController.isPaused);
			// timeScale is global in Unity, so leaving through the pause menu must set it back to
			// 1 or level select would stay frozen.
			Assert.Equal(1f, Time.timeScale);
		}
	}

	[Fact]
	public void AfterDeathsASkipIsOfferedWhenAVideoAdIsAvailable()
	{
		using(Play play = new Play("LevelSelect"))
		{
			GameServices.SetVideoAdAvailable(true);
			play.PlayLevel(5);
			GameController gc = Play.Controller;
			Assert.True(Play.Until(() => Play.Find("SkipMenu(Clone)") != null, 30));
			// The offer comes at the fifth death, and while it is shown no player comes back.
			Assert.Equal(5, GameController.numDeathsForSkipMenu);
			Assert.Null(gc.GetPlayer());
			Host.Wait(1);
			Assert.Null(gc.GetPlayer());

			Play.Click(Play.Find("BtnNoThanks"));
			Assert.True(Play.Until(() => gc.GetPlayer() != null, 1));
			Assert.Null(Play.Find("SkipMenu(Clone)"));

			Assert.True(Play.Until(() => Play.Find("SkipMenu(Clone)") != null, 30));
			Play.Click(Play.Find("BtnSkip"));
			Assert.True(Play.Until(() => GameController.gameLevel == 6 && Play.Player != null, 3));
			Assert.True(SaveData.getLevelUnlocked(6));
		}
	}

	[Fact]
	public void WithoutAVideoAdThereIsNoOffer()
	{
		using(Play play = new Play("LevelSelect"))
		{
			play.PlayLevel(5);
			// With no ad the death count passes five without any offer, and the refusal is written
			// to the log that Play hands to Host.
			Assert.True(Play.Until(() => GameController.numDeathsForSkipMenu >= 6, 40));
			Assert.Null(Play.Find("SkipMenu(Clone)"));
			Assert.Contains("Pardon me but no ad is avail", play.log);
		}
	}
}
