/*
 * Coins bank with two ways to get coins: buying a pack with beads, or watching a rewarded ad. A
 * pack click goes to the insufficient-funds panel or to the confirmation panel. The ad button
 * moves the environment to its silence state over half a second, then a delayed invoke shows an ad
 * if one is available. On completion, a rewarded view credits the base ad reward times the
 * available seasons, and environment settings are restored either way.
 */
using UnityEngine;
using UnityEngine.UI;
namespace doodleRace {
public class CoinsBankPanel : BankPanel {
	
	Button _adsButton;
	
	public void adsButtonClick() {
		
		SoundPlayer.instance.play("ButtonClick");
		
		Console.trace("adsButtonClick");
		// While the 0.5 s wait is pending, IsInvoking stops repeated clicks from scheduling the ad
		// twice.
		if(!IsInvoking("adsStartInvoker")) {
		
			Environment environment = Level.instance.environment;
			environment.silence.TransitionTo(0.5f);
			// The delay matches the 0.5 s transition, so the ad starts once the switch to silence
			// has finished.
			Invoke("adsStartInvoker", 0.5f);
			
		}
		
	}
	
	void adsStartInvoker() {
			
		Console.trace("CoinsBankPanel::adsStartInvoker(): " + AdMobDecorator.instance.isRewardedAvailable);
		
		AnalyticsDecorator.instance.adsBankFreeCoinsClick();
		
		if(AdMobDecorator.instance.isRewardedAvailable) {
		
			AdMobDecorator.instance.onCompleteEvent += onAdsComplete;
			AdMobDecorator.instance.showRewarded();
				
		}else {
			
			// With no ad available, restores the environment settings that the silence transition
			// replaced.
			Level.instance.environment.applySettings();
			
		}
		
	}
	
	void onAdsComplete(bool isRewarded) {
		
		Console.trace("CoinsBankPanel::onAdsComplete(): isRewarded=" + isRewarded);
		
		AdMobDecorator.instance.onCompleteEvent -= onAdsComplete;
		
		if(isRewarded) {
			
			Console.trace("Get Free Coins!");

			int gratitude = SettingManager.instance.getAdsReward();
			// For example, a base reward of 50 with 3 seasons available credits 150 coins.
			gratitude    *= Player.SeasonsAvailable();

			SettingManager.data.coins += gratitude;
			AnalyticsDecorator.instance.sourceCoins("Reward", gratitude, "Ads");
						
			Level.instance.coins = SettingManager.data.coins;
			close();
			
			((Showroom)Level.instance).showroomMenu.coinsBankGratitudePanel.open("CoinPack_1", SettingManager.data.coins, gratitude);
			
		}
		
		// Runs whether or not the ad was rewarded, so the environment settings come back after
		// every completed ad.
		Environment environment = Level.instance.environment;
		environment.applySettings();
		
	}
	
	/// <summary>
	/// Computes the reward the same way onAdsComplete does, so the text matches what is granted.
	/// </summary>
	public override void applyLocale() {
		
		int gratitude = SettingManager.instance.getAdsReward();
		gratitude    *= Player.SeasonsAvailable();
		
		string adsContentText = string.Format(branoren.LocaleManager.getString("bank_coins_ads", true), gratitude);
		
		Transform content = transform.Find("Content");
		
		content.Find("Text").GetComponent<Text>().text = adsContentText;
		
	}
	
	public override void open() {
		
		base.open();
		
		// Enabled only if a rewarded ad is available at opening time; the button is not refreshed
		// while the panel stays open.
		_adsButton.interactable = AdMobDecorator.instance.isRewardedAvailable;
		
		AnalyticsDecorator.instance.bankCoinsOpen();
		
	}
	
	public override void itemClick(BankItemRenderer item) {
		
		base.itemClick(item);
		
		AnalyticsDecorator.instance.bankCoinsClick(item.identifier);
		
		// Closes before opening the next panel so the top bar's current panel ends on that panel.
		close();
		
		if(SettingManager.data.beads < item.price) {
			
			((Showroom)Level.instance).showroomMenu.beadsBankInsufficientFundsPanel.open();
			
		}else {
		
			((Showroom)Level.instance).showroomMenu.coinsBankConfirmationPanel.open(item.identifier, item.amount, item.price);
			
		}
		
	}
	
	/// <summary>
	/// base.open activates the object, so this has cached the button before open reads _adsButton.
	/// </summary>
	public void Awake() {
		
		Transform content = transform.Find("Content");
		
		_adsButton = content.Find("AdsButton").GetComponent<Button>();
		
	}
	
}
}
