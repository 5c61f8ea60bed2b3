// Stand-in for the ads service: it answers that the ads have not been removed (nothing has been
// bought). Only a test's own call to SetAdsRemoved says otherwise. Not the service; see README.
using UnityEngine;

public class AdsManager
{
	public static AdsManager instance = new AdsManager();
	private static bool _adsRemoved;

	public bool AreAdsRemoved()
	{
		return _adsRemoved;
	}

	/// <summary>
	/// For tests only.
	/// </summary>
	public static void SetAdsRemoved(bool removed)
	{
		_adsRemoved = removed;
	}
}
