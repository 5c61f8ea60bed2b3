// Stand-in for the achievement and video-ad services: a reported achievement is recorded and
// logged, and no video ad is available. Only a test's own call to SetVideoAdAvailable says
// otherwise. Not the service; see README.
using System.Collections.Generic;
using UnityEngine;

public static class GameServices
{
	public static List<string> reportedAchievements = new List<string>();
	private static bool _videoAdAvailable;

	public static void ReportAchievement(string id)
	{
		reportedAchievements.Add(id);
		Debug.Log("achievement reported: " + id);
	}

	public static bool IsVideoAdAvailable()
	{
		return _videoAdAvailable;
	}

	/// <summary>
	/// For tests only.
	/// </summary>
	public static void SetVideoAdAvailable(bool available)
	{
		_videoAdAvailable = available;
	}
}
