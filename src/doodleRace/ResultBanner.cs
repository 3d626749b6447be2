/*
 * Runs the final result step. Start hides the Remove Ads and Next buttons and schedules them to
 * appear after 2.5 s. It then shows a native ad if one is available, otherwise an interstitial,
 * otherwise nothing. Next fades out, removes the native ad, and on fade completion loads
 * DailyBonus or Garage. Remove Ads starts a store purchase behind a busy indicator, and its
 * callback records the removal on success.
 */
using UnityEngine;
using branoren;
using UnityEngine.SceneManagement;

namespace doodleRace
{
	public class ResultBanner : MonoBehaviour
	{
		private Transform _removeAdsTransform;
		private Transform _nextTransform;
		
		public ResultBanner()
		{}
		
		public void nextButtonClick()
		{
			MonoBehaviourDispatcher screenOverlay = ScreenOverlay.instance;
			screenOverlay.addEventListener("complete", onScreenFadeNextComplete);
			ScreenOverlay.instance.fadeIn(0.35f, 0f, true);
			
			AdMobDecorator.instance.removeNative();
			SoundPlayer.instance.play("ButtonClick");
		}
		
		private void onScreenFadeNextComplete(CustomEvent customEvent)
		{
			MonoBehaviourDispatcher screenOverlay = ScreenOverlay.instance;
			screenOverlay.removeEventListener("complete", onScreenFadeNextComplete);

            // Example: a won season whose award has not been received goes to DailyBonus. A lost
            // season, or a won one already rewarded, goes to Garage.
            if (ShareData.curSeason.isWin && !ShareData.curSeason.IsAwardReceived)
                Loader.loadScene("DailyBonus");
            else
			    Loader.loadScene("Garage");
		}
		
		public void removeAdsButtonClick()
		{
			Console.warning("Buy Remove Ads Purchase");

			AnalyticsDecorator.instance.adsRemoveClick();
			// A purchase starts only if the store is initialized and no other purchase is running.
			// Otherwise the click only logs analytics and plays a sound.
			if (StoreKitDecorator.instance.isInitialized && !StoreKitDecorator.instance.isPurchaseInProgress)
			{
				Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
				Handheld.StartActivityIndicator();
				
				// The handler is subscribed before the purchase starts, so even an immediate
				// result reaches it. The handler then unsubscribes itself.
				StoreKitDecorator.instance.onPurchaseEvent += onPurchaseComplete;
				StoreKitDecorator.instance.purchase("RemoveAds");
			}
			
			SoundPlayer.instance.play("ButtonClick");
		}
		
		private void onPurchaseComplete(bool success, string identifier, int amount)
		{
			Console.trace("GeneralContent::onPurchaseComplete(): success=" + success + ", identifier=" + identifier + ", amount=" + amount);
			
			StoreKitDecorator.instance.onPurchaseEvent -= onPurchaseComplete;
			// The indicator is stopped whether the purchase succeeded or failed.
			Handheld.StopActivityIndicator();
			
			if (success)
			{
				SettingManager.data.isAdRemoved = true;
			}
			else
			{
				Console.trace("Purchase fails.");
			}
		}
		
		/// <summary>
		/// Called by name through Invoke in Start, so renaming this method would stop the buttons
		/// from appearing.
		/// </summary>
		private void showButtonsInvoker()
		{
			_removeAdsTransform.gameObject.SetActive(true);
			_nextTransform.gameObject.SetActive(true);

			SoundPlayer.instance.play("ItemShow");
		}
		
		private void Awake()
		{
			Transform navigation = transform.Find("Navigation");
			_removeAdsTransform = navigation.Find("RemoveAdsButton");
			_nextTransform = navigation.Find("NextButton");
		}
		
		private void Start()
		{
			//// Init.
			_removeAdsTransform.gameObject.SetActive(false);
			_nextTransform.gameObject.SetActive(false);
			
			//// Build sequence animation.
			Invoke("showButtonsInvoker", 2.5f);

			if (AdMobDecorator.instance.isNativeAvailable)
			{	////: Native
				AdMobDecorator.instance.showNative();
				
				AnalyticsDecorator.instance.adsNative();
			}
			else
			{
				Console.trace("AdMobDecorator.instance.isInterstitialAvailable = " + AdMobDecorator.instance.isInterstitialAvailable);
				if (AdMobDecorator.instance.isInterstitialAvailable)
				{	////: Interstitial
					AdMobDecorator.instance.showInterstitial();

					AnalyticsDecorator.instance.adsInterstitial();
				}
				else
				{	////: Nothing to do.
					Console.trace("Nothing to show");
				}
			}
			
			// Reported whichever ad branch ran, including none.
			AnalyticsDecorator.instance.proceedResult("Ads");
		}
	}
}
