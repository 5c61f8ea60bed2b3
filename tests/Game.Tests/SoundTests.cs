/*
 * Checks the sound manager's voices through Play.Playing, which lists the voices now playing a
 * named clip: level select's waves, a level's ambience and winch sounds, and effects that overlap
 * or are stopped.
 */
using UnityEngine;
using Xunit;

public class SoundTests
{
	[Fact]
	public void ALevelStartsLoopsAndStopsItsSounds()
	{
		using(Play play = new Play("LevelSelect"))
		{
			Assert.Single(Play.Playing("waves_loop"));
			play.PlayLevel(21);
			Assert.Single(Play.Playing("ambiance_birds"));
			Assert.True(Play.Playing("ambiance_birds")[0].loop);

			// Let go, the winch turns back with its loop, which stops with the end sound.
			Play.TurnWheelQuarter();
			Host.Frames(2);
			Assert.Single(Play.Playing("winch_loop"));
			Host.Wait(0.3f);
			Assert.Single(Play.Playing("winch_loop"));
			Assert.True(Play.Until(() => Play.Playing("winch_loop").Count == 0, 2));
			Assert.Single(Play.Playing("winch_end"));

			Play.Click(Play.Find("BtnPause"));
			Play.Click(Play.Find("BtnLevelSelect"));
			Assert.True(Play.InScene("LevelSelect", 3));
			// Leaving the level stops its ambience, and level select's waves play again as a
			// single voice.
			Assert.Empty(Play.Playing("ambiance_birds"));
			Assert.Single(Play.Playing("waves_loop"));
		}
	}

	[Fact]
	public void VoicesOfOneSoundOverlapEachAtItsOwnPitch()
	{
		using(Play play = new Play("Title"))
		{
			SoundManager.PlaySFX(SoundManager.SFXTypes.caw, 1f, 0.8f);
			SoundManager.PlaySFX(SoundManager.SFXTypes.caw, 1f, 1.2f);
			Assert.Equal(new[] { 0.8f, 1.2f }, Play.Playing("caw").ConvertAll(v => v.pitch));
			// The call with the extra flags adds no third caw while two are playing, and stopSFX
			// then silences every caw voice.
			SoundManager.PlaySFX(SoundManager.SFXTypes.caw, 1f, 1f, false, true);
			Assert.Equal(2, Play.Playing("caw").Count);
			SoundManager.stopSFX(SoundManager.SFXTypes.caw);
			Assert.Empty(Play.Playing("caw"));
		}
	}
}
