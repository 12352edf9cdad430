// Stand-ins for the ad services, which show no ad here: each ad that would be shown is written as a line.
using UnityEngine;

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		static bool isInitialized;

		public static void Initialize(string gameId, bool testMode) => isInitialized = true;

		public static bool IsReady() => isInitialized;

		public static void Show() => Debug.Log("Ad shown");
	}
}

/// <summary>The mobile ads package's interstitial script.</summary>
public class GoogleMobileAdsDemoScript : MonoBehaviour
{
	public void ShowInterstitial() => Debug.Log("Interstitial ad shown");
}
