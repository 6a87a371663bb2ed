// Stand-in for the AdMobStarterDK plug-in (AdMob ads): no ad service is here, so it only logs
// that a full-screen ad would show.
using UnityEngine;

public class AdMobStarterDK
{
	public static void ShowFullscreen()
	{
		Debug.Log("[AdMob] full-screen ad shows");
	}
}
