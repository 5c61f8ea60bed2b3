/*
 * Each test plays one level from level select and watches one kind of moving part: crumbling
 * tiles, sponges, the winch and its door, moving and turning platforms, the water switch,
 * collectables, birds and lightning. Input is held or released pointer positions set on Engine,
 * and time moves on through Host or through Play.Until, which steps a frame at a time until its
 * condition holds or the seconds run out.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ObstacleTests
{
	[Fact]
	public void ACrumblingTileCrumblesWhenThePlayerTouchesIt()
	{
		using(Play play = new Play("LevelSelect"))
		{
			play.PlayLevel(7);
			// The crumbling tile nearest x = 0 is picked; within four seconds it must lose its
			// sprite and its collider and leave crumbleBit pieces behind.
			GameObject tile = Play.All("tileCrumble").OrderBy(t => System.Math.Abs(t.transform.position.x)).First();
			Assert.True(Play.Until(() => !tile.GetComponent<SpriteRenderer>().enabled, 4));
			Assert.False(tile.GetComponent<BoxCollider2D>().enabled);
			Assert.NotEmpty(Play.All("crumbleBit"));
		}
	}

	[Fact]
	public void ASpongeSwellsAndTurnsSolidWhileTheScreenIsHeld()
	{
		using(Play play = new Play("LevelSelect"))
		{
			play.PlayLevel(18);
			GameObject swell = Play.All("swell")[0];
			// The sponge starts as a trigger, which blocks nothing; holding the screen makes it
			// solid at once, while it is still under half size, and it grows to full size within
			// 0.3 seconds.
			Assert.True(swell.GetComponent<BoxCollider2D>().isTrigger);
			Engine.SetMouse(600, 100, true);
			Host.Frames(1);
			Assert.True(swell.transform.localScale.x < 0.5f);
			Assert.False(swell.GetComponent<BoxCollider2D>().isTrigger);
			Host.Wait(0.3f);
			Assert.Equal(1f, swell.transform.localScale.x, 3);
			Assert.False(swell.GetComponent<BoxCollider2D>().isTrigger);
			Engine.SetMouse(600, 100, false);
			Host.Wait(0.5f);
			Assert.Equal(1f, swell.transform.localScale.x, 3);
			Assert.True(swell.GetComponent<BoxCollider2D>().isTrigger);
		}
	}

	[Fact]
	public void TheWinchWindsItsDoorOpenAndTurnsBackWhenLetGo()
	{
		using(Play play = new Play("LevelSelect"))
		{
			play.PlayLevel(21);
			GameObject door = Play.Find("winchDoor");
			WheelControl winch = Play.Wheel.GetComponent<WheelControl>();
			Assert.True(winch.isWinch);
			float closed = door.transform.localPosition.y;
			Vector3 c = Play.Wheel.transform.position;
			// The drag goes from 1.4 above the wheel's centre to 1.4 to its left in 16 equal steps
			// of one frame each, with the pointer held down throughout.
			Vector2 from = new Vector2(c.x, c.y + 1.4f);
			Vector2 a = Play.Screen(from), b = Play.Screen(new Vector2(c.x - 1.4f, c.y));
			Engine.SetMouse(a.x, a.y, true);
			for(int i = 0; i <= 15; i++)
			{
				Engine.SetMouse(a.x + (b.x - a.x) * i / 15, a.y + (b.y - a.y) * i / 15, true);
				Host.Frames(1);
			}
			// About a quarter turn raises the door by more than 0.1 and lights at least one frame
			// light; on release the angle goes back to exactly 0 within three seconds.
			Assert.InRange(winch.winchAngle, 60f, 100f);
			Assert.True(door.transform.localPosition.y > closed + 0.1f);
			Assert.NotEqual(0, Play.All("frameLight(Clone)").Count(l => l.GetComponent<SpriteRenderer>().enabled));
			Engine.SetMouse(b.x, b.y, false);
			Assert.True(Play.Until(() => winch.winchAngle == 0, 3));
			Assert.Equal(closed, door.transform.localPosition.y, 3);
		}
	}

	[Fact]
	public void AMovingPlatformGoesToTheEndOfItsPathAndBack()
	{
		using(Play play = new Play("LevelSelect"))
		{
			play.PlayLevel(12);
			Transform platform = Play.Find("tileMove").transform;
			float start = platform.localPosition.x;
			Host.Wait(1);
			Assert.Equal(start + 0.5f, platform.localPosition.x, 1);
			Assert.True(Play.Until(() => platform.localPosition.x < start + 0.3f, 3));
		}
	}

	[Fact]
	public void CrossTurnersTurnEachTheirOwnWay()
	{
		using(Play play = new Play("LevelSelect"))
		{
			play.PlayLevel(19);
			Transform[] crosses = Play.All("tileTurnCW").Concat(Play.All("tileTurnCCW")).Select(g => g.transform).ToArray();
			Host.Wait(1);
			// After one second the clockwise cross reads about 330 degrees and the anticlockwise
			// one about 30, so each has turned near 30 degrees in that second.
			Assert.InRange(crosses[0].eulerAngles.z, 328f, 331f);
			Assert.InRange(crosses[1].eulerAngles.z, 29f, 32f);
		}
	}

	[Fact]
	public void ACounterRotatingPlatformTurnsAgainstItsWheelAndCarriesThePlayer()
	{
		using(Play play = new Play("LevelSelect"))
		{
			play.PlayLevel(20);
			Transform platform = Play.Find("tileOpp").transform;
			Play.TurnWheelQuarter();
			float wheel = Play.Wheel.transform.eulerAngles.z;
			Assert.True(wheel > 45);
			Host.Frames(1);
			// One frame after the drag the platform's angle mirrors the wheel's: a wheel at 70
			// degrees puts the platform at 290.
			Assert.Equal(360f - Play.Wheel.transform.eulerAngles.z, platform.eulerAngles.z, 1);

			// A fresh boot gives an untouched wheel, so the falling player is parented to the
			// platform and then back to the wheel.
			play.Boot("LevelSelect");
			play.PlayLevel(20);
			Assert.True(Play.Until(() => Play.Player.transform.parent.name == "tileOpp", 3));
			Assert.True(Play.Until(() => Play.Player.transform.parent.name == "Wheel(Clone)", 3));
		}
	}

	[Fact]
	public void TheWaterSwitchLowersTheWater()
	{
		using(Play play = new Play("LevelSelect"))
		{
			play.PlayLevel(22);
			GameController gc = Play.Controller;
			Assert.Equal(0, gc.waterline, 3);
			Assert.True(Play.Until(() => Play.Find("waterSwitch").GetComponent<SpriteRenderer>().sprite.name == "waterSwitch_1", 3));
			Host.Wait(1);
			Assert.True(gc.waterline < -0.9f);
			Assert.All(Play.All("waterline"), w => Assert.True(w.transform.position.y < -0.9f));
		}
	}

	[Fact]
	public void ACollectableIsCollectedUnlessAdsAreRemoved()
	{
		using(Play play = new Play("LevelSelect"))
		{
			play.PlayLevel(27);
			GameObject collectable = Play.Find("collectable");
			// On collection the collectable moves to the Anim sorting layer and is destroyed
			// within two seconds; with ads removed the level is built without it.
			Assert.True(Play.Until(() => collectable.GetComponent<SpriteRenderer>().sortingLayerName == "Anim", 3));
			Assert.True(Play.Until(() => collectable == null, 2));

			play.Boot("LevelSelect");
			AdsManager.SetAdsRemoved(true);
			play.PlayLevel(27);
			Assert.Null(Play.Find("collectable"));
		}
	}

	[Fact]
	public void BirdsSitAndCawAndAFlyingBirdCrossesTheViewAndIsGone()
	{
		using(Play play = new Play("LevelSelect"))
		{
			play.PlayLevel(28);
			Assert.NotNull(Play.Find("bird"));
			Assert.True(Play.Until(() => Play.Playing("caw").Count > 0, 9));

			GameObject.FindWithTag("GameController").GetComponent<Generator>().addFlyingBird();
			GameObject flying = Play.Find("bird(Clone)");
			Assert.False(Utils.isOnScreen(flying.transform.position));
			Assert.True(Play.Until(() => flying != null && Utils.isOnScreen(flying.transform.position), 3));
			Assert.True(Play.Until(() => flying == null, 6));
		}
	}

	[Fact]
	public void WhileALevelIsPlayedBirdsFlyAcrossAndInTheRainLightningFlashes()
	{
		using(Play play = new Play("LevelSelect"))
		{
			// Turned aside at the start, the player misses the exit and the level stays in play.
			play.PlayLevel(30);
			Play.TurnWheelQuarter();
			bool bird = false, lightning = false;
			// The single & makes both |= updates run on every frame, so a bird and a lightning
			// flash seen at different times are both recorded.
			Play.Until(() => (bird |= Play.Find("bird(Clone)") != null) & (lightning |= Play.Find("lightning(Clone)") != null), 20);
			Assert.True(bird && lightning);

			play.PlayLevel(22);
			Play.TurnWheelQuarter();
			Assert.False(Play.Until(() => Play.Find("lightning(Clone)") != null, 20));
			Assert.NotNull(Play.Controller.GetPlayer());
		}
	}
}
