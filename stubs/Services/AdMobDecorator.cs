// Stand-in for the game's ads wrapper (doodleRace.AdMobDecorator over an ads SDK): a request makes that
// ad available at once, showing consumes it, and a rewarded video completes with the reward earned.
using System;
using UnityEngine;

namespace doodleRace
{
	public class AdMobDecorator
	{
		private static AdMobDecorator _instance = null;
		private AdMobDecorator() { }
		public static AdMobDecorator instance { get { if (_instance == null) _instance = new AdMobDecorator(); return _instance; } }

		/// <summary>
		/// Raised when a rewarded video ends: true when the reward was earned.
		/// </summary>
		public event Action<bool> onCompleteEvent;

		public bool isRewardedAvailable { get; private set; }
		public bool isInterstitialAvailable { get; private set; }
		public bool isNativeAvailable { get; private set; }

		/// <summary>
		/// A shown native ad stays on screen until removeNative.
		/// </summary>
		public bool isNativeShown { get; private set; }

		public int rewardedRequestCount { get; private set; }
		public int interstitialRequestCount { get; private set; }
		public int nativeRequestCount { get; private set; }
		public int rewardedShowCount { get; private set; }
		public int interstitialShowCount { get; private set; }

		public void requestRewardedVideo()
		{
			rewardedRequestCount++;
			isRewardedAvailable = true;
			Debug.Log("AdMobDecorator: requestRewardedVideo");
		}

		public void requestInterstitial()
		{
			interstitialRequestCount++;
			isInterstitialAvailable = true;
			Debug.Log("AdMobDecorator: requestInterstitial");
		}

		public void requestNative()
		{
			nativeRequestCount++;
			isNativeAvailable = true;
			Debug.Log("AdMobDecorator: requestNative");
		}

		/// <summary>
		/// Without a loaded video nothing is shown and no completion is raised.
		/// </summary>
		public void showRewarded()
		{
			if (!isRewardedAvailable)
			{
				Debug.Log("AdMobDecorator: showRewarded: no rewarded video loaded");
				return;
			}
			isRewardedAvailable = false;
			rewardedShowCount++;
			Debug.Log("AdMobDecorator: showRewarded: watched, reward earned");
			Action<bool> handler = onCompleteEvent;
			if (handler != null)
			{
				handler(true);
			}
		}

		public void showInterstitial()
		{
			if (!isInterstitialAvailable)
			{
				Debug.Log("AdMobDecorator: showInterstitial: no interstitial loaded");
				return;
			}
			isInterstitialAvailable = false;
			interstitialShowCount++;
			Debug.Log("AdMobDecorator: showInterstitial");
		}

		public void showNative()
		{
			if (!isNativeAvailable)
			{
				Debug.Log("AdMobDecorator: showNative: no native ad loaded");
				return;
			}
			isNativeAvailable = false;
			isNativeShown = true;
			Debug.Log("AdMobDecorator: showNative");
		}

		public void removeNative()
		{
			Debug.Log("AdMobDecorator: removeNative" + (isNativeShown ? "" : ": none shown"));
			isNativeShown = false;
		}
	}
}
