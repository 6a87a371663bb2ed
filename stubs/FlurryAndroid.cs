// Stand-in for the FlurryAndroid plug-in (Flurry analytics): no analytics service is here, so it
// logs each event with its parameters.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FlurryAndroid
{
	public static void logEvent(string eventName)
	{
		Debug.Log("[Flurry] " + eventName);
	}

	public static void logEvent(string eventName, Dictionary<string, string> parameters)
	{
		Debug.Log("[Flurry] " + eventName + " " + string.Join(", ", parameters.Select(p => p.Key + p.Value)));
	}
}
