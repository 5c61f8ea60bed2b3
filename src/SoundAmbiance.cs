/// <summary>
/// The in-game background sound: it starts with a level, rain when the level has rain and birds
/// otherwise, and stops when the player leaves for the menus.
/// </summary>
public static class SoundAmbiance 
{
	private static bool _playing;
	private static SoundManager.SFXTypes _bg;

	public static void startInGameBg(bool raining)
	{
		stopInGameBg();
		_bg = raining ? SoundManager.SFXTypes.rain_loop : SoundManager.SFXTypes.ambiance_birds;
		SoundManager.PlaySFX(_bg, 0.5f, 1f, true);
		_playing = true;
	}

	public static void stopInGameBg()
	{
		if(!_playing)
		{
			return;
		}
		SoundManager.stopSFX(_bg);
		_playing = false;
	}
}
