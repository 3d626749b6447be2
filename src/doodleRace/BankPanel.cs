/*
 * Base bank panel. Opening it sets the top bar title and reapplies locale text, and item clicks
 * play a click sound. Purchase completion only logs here, and subclasses override these hooks to
 * handle currency.
 */
using UnityEngine;
namespace doodleRace {
public class BankPanel : Panel {
	
	public virtual void itemClick(BankItemRenderer item) {
		
		SoundPlayer.instance.play("ButtonClick");
		
	}
	
	protected virtual void onPurchaseComplete(bool success, string identifier, int amount) {
		
		Console.trace("BankPanel::onPurchaseComplete(): success=" + success + ", identifier=" + identifier + ", amount=" + amount);
		
	}
	
	public override void open() {
		
		base.open();
		
		((Showroom)Level.instance).showroomMenu.topBar.title = branoren.LocaleManager.getString("bank_label", true);
		
		applyLocale();
		
	}
	
}
}
