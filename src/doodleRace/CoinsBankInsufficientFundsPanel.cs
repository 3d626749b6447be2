/*
 * Tells the player they lack coins. Opening it sets the title and reports to analytics. OK closes
 * it and opens the coins bank.
 */
using UnityEngine;
namespace doodleRace {
public class CoinsBankInsufficientFundsPanel : Panel {
	
	public void okButtonClick() {
		
		// Closes first because close clears the top bar's current panel; opening the bank
		// afterwards leaves the bank as current.
		close();
		((Showroom)Level.instance).showroomMenu.coinsBankPanel.open();
		SoundPlayer.instance.play("ButtonClick");
		
	}
	
	public override void open() {
		
		base.open();
		
		((Showroom)Level.instance).showroomMenu.topBar.title = branoren.LocaleManager.getString("bank_coins_insufficient_funds_label", true);
		
		AnalyticsDecorator.instance.insufficientCoinsOpen();
		
	}

}
}
