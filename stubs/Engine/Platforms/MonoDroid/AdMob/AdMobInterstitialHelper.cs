// Stand-in for the Delta engine's AdMob interstitial ads: there is no ad network here, no ad is ever shown.
using Android.Util;

namespace Delta.Platforms.MonoDroid.AdMob
{
	public static class AdMobInterstitialHelper
	{
		/// <summary>An interstitial ad covers the game.</summary>
		public static bool isInterstitialAdActive;

		public static void Show()
		{
			Log.Info("AdMob", "No ad network here: no interstitial ad is shown");
		}
	}

	/// <summary>Loads and times the interstitial ads of a match; with no ad network it has nothing to do.</summary>
	public class InterstitialManager
	{
		public void Update()
		{
		}
	}
}
