using UnityEngine;

/// <summary>
/// Progress kept between runs of the game, in PlayerPrefs: the unlocked levels, each level's best
/// time and cup, whether the game has been completed, and the achievements.
/// </summary>
public static class SaveData 
{
	/// <summary>
	/// Level 1 is always unlocked.
	/// </summary>
	public static bool getLevelUnlocked(int level)
	{
		return level == 1 || PlayerPrefs.GetInt("levelUnlocked" + level) == 1;
	}

	public static void setLevelUnlocked(int level)
	{
		PlayerPrefs.SetInt("levelUnlocked" + level, 1);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Seconds; 0 for a level never finished.
	/// </summary>
	public static float getLevelTime(int level)
	{
		return PlayerPrefs.GetFloat("levelTime" + level);
	}

	public static void setLevelTime(int level, float time)
	{
		PlayerPrefs.SetFloat("levelTime" + level, time);
		PlayerPrefs.Save();
	}

	public static GameController.Award getLevelAward(int level)
	{
		return (GameController.Award)PlayerPrefs.GetInt("levelAward" + level, (int)GameController.Award.NONE);
	}

	public static void setLevelAward(int level, GameController.Award award)
	{
		PlayerPrefs.SetInt("levelAward" + level, (int)award);
		PlayerPrefs.Save();
	}

	public static bool getGameComplete()
	{
		return PlayerPrefs.GetInt("gameComplete") == 1;
	}

	public static void setGameComplete()
	{
		PlayerPrefs.SetInt("gameComplete", 1);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// 1 when unlocked, else 0.
	/// </summary>
	public static int isAchievementUnlocked(string key)
	{
		return PlayerPrefs.GetInt(key);
	}

	public static void setAchievementUnlocked(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.Save();
	}
}
