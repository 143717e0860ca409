using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Interstitial ads: one is requested at each level start and shown on Retry or Proceed when
/// it has loaded and the level's chance allowed it.
/// </summary>
public static class AdsManager
{
	// Google's sample interstitial unit.
	const string adUnitId = "ca-app-pub-3940256099942544/1033173712";

	static InterstitialAd interstitial;
	static bool showNext;

	/// <summary>
	/// Replaces the previous interstitial with a newly loading one; chance is how likely the
	/// next ShowInsterstitials is to show it.
	/// </summary>
	public static void RequestInterstitial (float chance)
	{
		if (interstitial != null) {
			interstitial.Destroy ();
		}
		interstitial = new InterstitialAd (adUnitId);
		interstitial.LoadAd (new AdRequest.Builder ().Build ());
		showNext = Random.value < chance;
	}

	/// <summary>
	/// Shows the interstitial once, only when it is loaded and was chosen to show.
	/// </summary>
	public static void ShowInsterstitials ()
	{
		if (interstitial != null && showNext && interstitial.IsLoaded ()) {
			interstitial.Show ();
			showNext = false;
		}
	}
}
