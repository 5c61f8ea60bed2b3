/*
 * Checks rules that need no player input: the decoding of compressed level entries and path
 * points, the par-time award thresholds, and how the camera is clamped to the level.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on.
/// </summary>
public class RuleTests
{
	[Fact]
	public void EntriesGiveNameSpriteCountBlanksMirrorAndAngle()
	{
		// By the expected values, debugStart yields no tile and takes no index, -:3 skips indices
		// 1 to 3, :2 repeats tilePeg, np, nn, pn and zz set the mirror scale, and X1, X2 and X3
		// give -90, -180 and 90 degrees.
		var tiles = XMLManager.DecompressXMLString("tileRect_2,-:3,t,debugStart,tilePeg:2,np$tileCorner_3X1,nn$spike_0X2,pn$axe_1X3,zz$scaff_1,bgDarkTile_5,scaff_0");
		Assert.Equal(new[] { "tileRect", "t", "tilePeg", "tilePeg", "tileCorner", "spike", "axe", "scaff", "bgDarkTile", "scaff" }, tiles.Select(t => t.tileName));
		Assert.Equal(new[] { 0, 4, 5, 6, 7, 8, 9, 10, 11, 12 }, tiles.Select(t => t.index));
		Assert.Equal(new[] { 2, 0, 0, 0, 3, 0, 1, 1, 5, 0 }, tiles.Select(t => t.spriteIndex));
		Assert.Equal(new[] { 0f, 0, 0, 0, -90, -180, 90, 0, 0, 0 }, tiles.Select(t => t.angle));
		Assert.Equal(new[] { new Vector2(-1, 1), new Vector2(-1, -1), new Vector2(1, -1), new Vector2(1, 1) },
			tiles.Skip(4).Take(4).Select(t => t.scale));
		Assert.Equal(new[] { true, true, false, false, false, false, false, true, true, false }, tiles.Select(t => t.canRepeat));
		Assert.Equal(new[] { true, false, true, true, true, true, true, false, false, false }, tiles.Select(t => t.castShadow));
	}

	[Fact]
	public void PathPointsAreShiftedByHalfTheGridRoundedUpWithRowsGoingUp()
	{
		// With 10 columns and 8 rows, 7,2 becomes (7-5, 4-2) = (2, 2); with 9 columns and 7 rows,
		// 5,3 becomes (5-4, 3-3) = (1, 0).
		PathData path = XMLManager.ExtractPathData("7,2>3,7>5,4", 10, 8);
		Assert.Equal(new[] { new Vector2(2, 2), new Vector2(-2, -3), new Vector2(0, 0) }, path.vertices);
		Assert.Equal(new[] { new Vector2(1, 0) }, XMLManager.ExtractPathData("5,3", 9, 7).vertices);
	}

	[Fact]
	public void ParTimesGiveTheBestAwardWhoseTimeIsNotExceeded()
	{
		using(Play play = new Play("Game"))
		{
			// Level 2: bronze 30, silver 18, gold 12.
			Assert.Equal(ParTimes.Award.GOLD, ParTimes.GetAward(2, 12f));
			// A time exactly on a par keeps that award, and a hundredth of a second over drops to
			// the next award down.
			Assert.Equal(ParTimes.Award.SILVER, ParTimes.GetAward(2, 12.01f));
			Assert.Equal(ParTimes.Award.SILVER, ParTimes.GetAward(2, 18f));
			Assert.Equal(ParTimes.Award.BRONZE, ParTimes.GetAward(2, 30f));
			Assert.Equal(ParTimes.Award.NONE, ParTimes.GetAward(2, 30.01f));
			Assert.Equal(45f, ParTimes.GetTime(40, ParTimes.Award.GOLD));
		}
	}

	[Fact]
	public void TheCameraIsKeptInsideTheLevelOrCentredWhereTheLevelIsSmaller()
	{
		using(Play play = new Play("Game"))
		{
			GameController gc = Play.Controller;
			Assert.Equal(3.2f, gc.screenWidth, 3);
			Assert.Equal(5.68f, gc.screenHeight, 3);
			gc.numCols = 80;
			gc.numRows = 100;
			// For an 80 by 100 level, (2, 3) and its mirror are held to plus or minus (1.6, 1.16)
			// and a point inside passes through unchanged; at 40 by 60 any target goes to the
			// centre.
			Near.Equal(new Vector2(1.6f, 1.16f), gc.clampCameraToScreen(new Vector2(2f, 3f)));
			Near.Equal(new Vector2(-1.6f, -1.16f), gc.clampCameraToScreen(new Vector2(-2f, -3f)));
			Near.Equal(new Vector2(1f, -0.5f), gc.clampCameraToScreen(new Vector2(1f, -0.5f)));
			gc.numCols = 40;
			gc.numRows = 60;
			Near.Equal(new Vector2(0, 0), gc.clampCameraToScreen(new Vector2(1f, -2f)));
		}
	}
}
