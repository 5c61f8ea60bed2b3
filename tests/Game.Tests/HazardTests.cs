using UnityEngine;
using Xunit;

public class HazardTests
{
	/// <summary>
	/// Each level has its hazard on the line the player falls along from the start.
	/// </summary>
	[Theory]
	[InlineData(5)]  // spike
	[InlineData(9)]  // trigger spikes, under the player floating at the waterline
	[InlineData(11)] // touch spikes, out while the screen is held
	[InlineData(13)] // moving spikes
	[InlineData(14)] // stomper
	[InlineData(16)] // crab box
	[InlineData(24)] // bomb from a spawner
	[InlineData(25)] // axe
	[InlineData(26)] // large axe
	[InlineData(40)] // the boss's claw
	public void TheHazardKills(int level)
	{
		using(Play play = new Play("LevelSelect"))
		{
			play.PlayLevel(level);
			if(level == 11)
			{
				Engine.SetMouse(600, 100, true);
			}
			Assert.True(Play.Died(6));
			Assert.Null(Play.Controller.GetPlayer());
		}
	}

	[Fact]
	public void TouchSpikesAreSafeWhileTheScreenIsNotHeld()
	{
		using(Play play = new Play("LevelSelect"))
		{
			play.PlayLevel(11);
			Assert.True(Play.Until(() => Play.Controller.state == Play.Controller.GAME_OVER, 6));
			Assert.Null(Play.Find("playerDeath(Clone)"));
		}
	}

	[Fact]
	public void AfterADeathThePlayerComesBackAtTheStart()
	{
		using(Play play = new Play("LevelSelect"))
		{
			play.PlayLevel(5);
			Assert.True(Play.Died(8));
			Assert.True(Play.Until(() => Play.Player != null, 8));
			Near.Equal(new Vector3(0, 1.44f, 0), Play.Player.transform.position);
			Assert.Null(Play.Find("playerDeath(Clone)"));

			// A slow frame that steps the death past its frame 15 still brings the player back.
			Assert.True(Play.Died(8));
			SpriteRenderer death = Play.Find("playerDeath(Clone)").GetComponent<SpriteRenderer>();
			Assert.True(Play.Until(() => death.sprite.name == "playerDeath_14", 2));
			Engine.FrameTime = 0.2f;
			Engine.Step();
			Engine.FrameTime = 1f / 60f;
			Assert.True(Play.Until(() => Play.Player != null, 8));
		}
	}

	[Fact]
	public void AfterACheckpointThePlayerComesBackThere()
	{
		using(Play play = new Play("LevelSelect"))
		{
			play.PlayLevel(6);
			Assert.True(Play.Died(6));
			Assert.True(Play.Controller.checkpointReached);
			Assert.True(Play.Until(() => Play.Player != null, 8));
			Near.Equal(Play.Find("checkpoint").transform.position, Play.Player.transform.position);
			Near.Equal(new Vector3(0, 1.2f, 0), Play.Player.transform.position);

			// From the checkpoint, as from the start, a quarter turn brings the player to the exit.
			Play.TurnWheelQuarter();
			Assert.True(Play.Until(() => Play.Controller.state == Play.Controller.GAME_OVER, 6));
			Assert.Null(Play.Find("playerDeath(Clone)"));
		}
	}
}
