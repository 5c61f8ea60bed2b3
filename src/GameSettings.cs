using UnityEngine;

/// <summary>
/// The platform the game runs on, as the game's services tell them apart.
/// </summary>
public static class GameSettings 
{
	public enum PlatformTypes { ios, android, other };

	public static PlatformTypes getPlatform()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			return PlatformTypes.android;
		}
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			return PlatformTypes.ios;
		}
		return PlatformTypes.other;
	}
}
