/*
 * Plays levels through Play.PlayLevel, which unlocks every level up to the one asked for and waits
 * for the player to appear. The tests then check how level two's data becomes objects on the
 * wheel, and how a turn of the wheel on level one ends its tutorial.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
	[Fact]
	public void ALevelIsBuiltFromItsXml()
	{
		using(Play play = new Play("LevelSelect"))
		{
			play.PlayLevel(2);
			GameController gc = Play.Controller;
			Assert.Equal(40, gc.numCols);
			Assert.Equal(60, gc.numRows);
			Assert.Equal(Vector3.zero, Play.Wheel.transform.position);
			Near.Equal(new Vector3(0, 1.44f, 0), Play.Find("start").transform.position);

			// Runs of three rectangles become one object three tiles wide, on the wheel.
			GameObject[] rects = Play.All("tileRect").OrderBy(r => r.transform.position.x).ToArray();
			Assert.Equal(2, rects.Length);
			Assert.Equal(-0.72f, rects[0].transform.position.x, 3);
			Assert.Equal(-0.32f, rects[0].transform.position.y, 3);
			Assert.Equal(3f, rects[0].transform.localScale.x);
			Assert.Equal(new[] { 1, 2 }, rects.Select(r => r.GetComponent<Tile>().index));
			Assert.All(rects, r => Assert.Same(Play.Wheel.transform, r.transform.parent));
			Assert.Equal(4, Play.All("tilePoly").Count);

			// The background tiles on the wheel are flattened into one sprite the wheel's size.
			Assert.Empty(Play.All("bgTile"));
			Sprite background = Play.Wheel.transform.FindChild("ElementsBackground").GetComponent<SpriteRenderer>().sprite;
			// Widths are compared in sprite pixels, so the flattened background must match the
			// wheel sprite exactly.
			Assert.Equal(Play.Wheel.GetComponent<SpriteRenderer>().sprite.rect.width, background.rect.width);
			Near.Equal(new Vector3(-0.04f, -1.72f, 0), Play.Find("goal").transform.position);
		}
	}

	[Fact]
	public void ADragTurnsTheWheelAndOnLevelOneTheTutorialGoes()
	{
		using(Play play = new Play("LevelSelect"))
		{
			play.PlayLevel(1);
			GameObject tutorial = Play.Find("tutorial(Clone)");
			// The tutorial flag is set by the turn itself, while the tutorial object stays until
			// it is destroyed within ten seconds.
			Assert.False(Play.Controller._removeTutorial);
			Play.TurnWheelQuarter();
			float angle = Play.Wheel.transform.eulerAngles.z;
			// A quarter-turn drag is checked against a band around 90 degrees, not an exact angle.
			Assert.InRange(angle, 60f, 120f);
			Assert.True(Play.Controller._removeTutorial);
			Assert.NotNull(tutorial);
			Assert.True(Play.Until(() => tutorial == null, 10));
		}
	}
}
