/*
 * Confirms an exchange of beads for coins. Open stores the item identifier, coin amount and bead
 * price, shows the matching item and the formatted texts. OK subtracts the price from beads, adds
 * the coins and records both analytics events. It then syncs the level's counters and opens the
 * coins gratitude panel.
 */
using UnityEngine;
using UnityEngine.UI;
namespace doodleRace {
public class CoinsBankConfirmationPanel : Panel {
	
	string _identifier;
	int _amount;
	int _price;
	
	public void okButtonClick() {
			
		SoundPlayer.instance.play("ButtonClick");
		
		// There is no balance check here; CoinsBankPanel.itemClick opens this panel only when the
		// bead balance is at least the price.
		SettingManager.data.beads -= _price;
		SettingManager.data.coins += _amount;

		AnalyticsDecorator.instance.sourceCoins("IAP", _amount, _identifier);
		AnalyticsDecorator.instance.sinkBeads("IAP", _price, _identifier);
		
		Level.instance.beads = SettingManager.data.beads;
		Level.instance.coins = SettingManager.data.coins;		
		close();
			
		((Showroom)Level.instance).showroomMenu.coinsBankGratitudePanel.open(_identifier, SettingManager.data.coins, _amount);
			
	}
	
	/// <summary>
	/// Must run before okButtonClick, which spends the values stored here.
	/// </summary>
	public void open(string identifier, int amount, int price) {
		
		base.open();
		
		_identifier = identifier;
		_amount     = amount;
		_price      = price;
		
		Transform content = transform.Find("Content/Items");
		
		for(int i = 0; i < content.childCount; i++) {
			
			Transform element = content.GetChild(i);
			
			// Shows only the child named after the identifier.
			element.gameObject.SetActive(_identifier == element.name);
			
		}
		
		Text confirmationText = transform.Find("Content/PurchaseText").GetComponent<Text>();
		Text confirmationOkButtonLabelText = transform.Find("Content/OkButton/Label/Label").GetComponent<Text>();
		
		confirmationText.text = string.Format(branoren.LocaleManager.getString("bank_coins_confirmation", true), branoren.NumberFormatter.format(amount));
		// The OK button's label shows the bead price.
		confirmationOkButtonLabelText.text = branoren.NumberFormatter.format(price);
		
		((Showroom)Level.instance).showroomMenu.topBar.title = branoren.LocaleManager.getString("bank_label", true);
		
	}
	
}
}
