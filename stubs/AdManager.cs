// Stand-in for the ad service: the console says what would be loaded and shown.
using UnityEngine;

public static class AdManager
{
	private static bool loaded;

	public static void RequestAd()
	{
		loaded = true;
		Debug.Log("ad loaded");
	}

	public static void CheckShowAd()
	{
		if (loaded) Debug.Log("ad shown");
		loaded = false;
	}
}
