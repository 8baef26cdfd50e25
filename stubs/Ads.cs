// Stand-in for the ad networks (banners, interstitials, rewarded and non-rewarded video) and for
// the web config the game asks for at start. Nothing is shown and no server is asked: each call
// that would show an ad prints one line. A rewarded video is ready unless RewardedReady is
// turned off, and showing it ends with ShowResult.Finished.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }
}

namespace UnityEngine
{
	using UnityEngine.Advertisements;

	public class AdServices
	{
		public bool RewardedReady = true;

		/// <summary>No server to ask: the default config is taken at once and the callback runs.</summary>
		public void LoadWebConfig(Action loaded) { loaded(); }

		public void ShowAdsGame() { Debug.Log("[ad] game banner"); }
		public void ShowAdsPause() { Debug.Log("[ad] pause banner"); }
		public void ShowAdsEnd() { Debug.Log("[ad] game-end banner"); }
		public bool IsHitGameEndInterstitialDisplay() { return true; }
		public bool IsAdMobInterstitial() { return true; }
		public void RequestAdMobInterstitial() { }
		public void ShowAdMobInterstitial() { Debug.Log("[ad] interstitial"); }
		public void ShowUnityAdNonRewarded() { Debug.Log("[ad] video"); }
		public bool IsReadyUnityAdRewarded() { return RewardedReady; }
		public void ShowUnityAdRewarded(Action<ShowResult> finished)
		{
			Debug.Log("[ad] rewarded video");
			finished(ShowResult.Finished);
		}
	}
}
