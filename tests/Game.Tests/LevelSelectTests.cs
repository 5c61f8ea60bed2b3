/*
 * Checks level select against saved progress: which level and video buttons exist, the cups and
 * clock digits on each, the hover colouring, drag scrolling with its snap, and the video buttons'
 * round trips. Progress is written in the Play constructor's beforeStart hook, so the buttons'
 * Start already sees it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelSelectTests
{
	/// <summary>
	/// Returns one entry per direct child with exactly that name, so the list's length counts the
	/// clones; grandchildren are not searched.
	/// </summary>
	static List<string> children(GameObject go, string name)
	{
		List<string> found = new List<string>();
		for(int i = 0; i < go.transform.childCount; i++)
		{
			if(go.transform.GetChild(i).gameObject.name == name) found.Add(name);
		}
		return found;
	}

	/// <summary>
	/// Joins the last character of each NumberFrame sprite name under the button's first
	/// ClockControl; with no digits the result is empty.
	/// </summary>
	static string clockDigits(GameObject button)
	{
		ClockControl clock = button.GetComponentsInChildren<ClockControl>()[0];
		return string.Concat(clock.GetComponentsInChildren<NumberFrame>().Select(n => n.GetComponent<SpriteRenderer>().sprite.name.Last()));
	}

	[Fact]
	public void ShowsTheUnlockedLevelsWithTheirCupsAndBestTimes()
	{
		using(Play play = new Play("LevelSelect", () =>
		{
			SaveData.setLevelUnlocked(3);
			SaveData.setLevelTime(1, 12.5f);
			SaveData.setLevelAward(1, GameController.Award.GOLD);
			SaveData.setLevelTime(2, 75f);
			SaveData.setLevelAward(2, GameController.Award.BRONZE);
		}))
		{
			GameObject one = Play.Find("lvl_1"), two = Play.Find("lvl_2"), three = Play.Find("lvl_3");
			Assert.NotNull(three);
			Assert.Null(Play.Find("lvl_4"));
			Assert.NotNull(Play.Find("BtnVideo_0"));
			Assert.Null(Play.Find("BtnVideo_41"));

			// A gold award brings a silver and a bronze cup as well, one of each, while a bronze
			// award adds only its own cup.
			Assert.Equal(new[] { "cupGold(Clone)" }, children(one, "cupGold(Clone)"));
			Assert.Single(children(one, "cupSilver(Clone)"));
			Assert.Single(children(one, "cupBronze(Clone)"));
			Assert.Single(children(two, "cupBronze(Clone)"));
			Assert.Empty(children(two, "cupGold(Clone)").Concat(children(two, "cupSilver(Clone)")));
			Assert.Empty(children(three, "cupBronze(Clone)"));

			// 12.5 seconds shows as 012 and 75 seconds as 115, so the clock reads minutes then
			// seconds with the fraction dropped; level three has no time and shows no digits.
			Assert.Equal("012", clockDigits(one));
			Assert.Equal("115", clockDigits(two));
			Assert.Equal("", clockDigits(three));
			Color gold = new Color32(242, 192, 20, 255);
			Assert.Equal(gold, one.GetComponentsInChildren<ClockControl>()[0].GetComponent<SpriteRenderer>().color);
			Assert.Equal(Color.white, two.GetComponentsInChildren<ClockControl>()[0].GetComponent<SpriteRenderer>().color);

			// Level 1's number turns gold while the pointer is over its button, and back after.
			SpriteRenderer number = one.transform.GetChild(0).GetComponent<SpriteRenderer>();
			Color red = new Color32(164, 0, 67, 255);
			Assert.Equal(red, number.color);
			Assert.Equal(red, one.GetComponent<SpriteRenderer>().color);
			Assert.Equal(Color.white, two.GetComponent<SpriteRenderer>().color);
			Vector2 p = Play.Screen(one.transform.position);
			// The pointer only has to be over the button, not pressed, to give the hover state
			// after two frames; 300 pixels higher it is off the button again.
			Engine.SetMouse(p.x, p.y, false);
			Host.Frames(2);
			Assert.True(one.GetComponent<BasicButton>()._isOver);
			Assert.Equal(gold, number.color);
			Assert.Equal("levelButtonOver_1", one.GetComponent<SpriteRenderer>().sprite.name);
			Assert.Equal(Color.white, one.GetComponent<SpriteRenderer>().color);
			Engine.SetMouse(p.x, p.y + 300, false);
			Host.Frames(2);
			Assert.Equal(red, number.color);
			Assert.Equal("levelButtonUp_1", one.GetComponent<SpriteRenderer>().sprite.name);
		}
	}

	[Fact]
	public void ADragScrollsTheListWithButtonsDormantThenItSnapsToTheNearestButton()
	{
		using(Play play = new Play("LevelSelect", () =>
		{
			for(int i = 2; i <= 10; i++) SaveData.setLevelUnlocked(i);
		}))
		{
			Transform cam = Camera.main.transform;
			Assert.Equal(Play.Find("lvl_9").transform.position.y, cam.position.y, 3);

			Engine.SetMouse(320, 300, true);
			Host.Frames(1);
			for(int i = 1; i <= 10; i++)
			{
				Engine.SetMouse(320, 300 - 20 * i, true);
				Host.Frames(1);
			}
			// Dragging up 200 pixels over ten frames carries the camera more than half a unit past
			// level 9.
			Assert.True(cam.position.y > Play.Find("lvl_9").transform.position.y + 0.5f);
			Engine.SetMouse(320, 100, false);
			Host.Frames(1);

			// While the list still glides, a press on the button in view does nothing.
			GameObject inView = Enumerable.Range(1, 10).Select(i => Play.Find("lvl_" + i))
				.OrderBy(b => System.Math.Abs(b.transform.position.y - cam.position.y)).First();
			Assert.True(inView.GetComponent<BasicButton>().dormant);
			Play.Click(inView);
			// With no transition instance after the click, the dormant button started nothing.
			Assert.Null(Transition.GetInstance());

			Host.Wait(4);
			float y = cam.position.y;
			// After four seconds the camera rests within 0.01 of some button's height, and that
			// button takes presses again.
			Assert.Contains(Enumerable.Range(1, 10), i => System.Math.Abs(Play.Find("lvl_" + i).transform.position.y - y) < 0.01f);
			Assert.False(inView.GetComponent<BasicButton>().dormant);
		}
	}

	[Fact]
	public void TheVideoButtonsReplayTheCutscenesAndComeBackToLevelSelect()
	{
		using(Play play = new Play("LevelSelect"))
		{
			Play.Click(Play.Find("BtnVideo_0"));
			Assert.True(Play.InScene("StoryOpen", 2));
			Host.Click(320, 568);
			Assert.True(Play.InScene("LevelSelect", 2));

			// Level 41's video needs every level open and the game marked complete, and the screen
			// shows it only after a fresh boot on the same save.
			for(int i = 2; i <= 40; i++) SaveData.setLevelUnlocked(i);
			SaveData.setGameComplete();
			play.Boot("LevelSelect");
			Play.Click(Play.Find("BtnVideo_41"));
			Assert.True(Play.InScene("StoryEnd", 2));
			Host.Click(320, 568);
			Assert.True(Play.InScene("LevelSelect", 3));
		}
	}
}
