/*
 * Bead purchase panel. On open, it fills each item's price with the store's localized price when
 * the store is initialized. A click subscribes to the store's purchase event and starts a
 * purchase. On completion, the handler unsubscribes, stops the activity indicator and, on success,
 * adds beads, records analytics, syncs the level's bead count and switches to the gratitude panel.
 */
using UnityEngine;
using UnityEngine.UI;
namespace doodleRace {
public class BeadsBankPanel : BankPanel {
	
	[SerializeField]
	Text         _warningText;
	
	public override void open() {
		
		base.open();
		
		Transform content = transform.Find("Items");
		
		for(int i = 0; i < content.childCount; i++) {
			
			Transform element         = content.GetChild(i);
			BankItemRenderer renderer = element.GetComponent<BankItemRenderer>();
			
			// If the store is not initialized, the price labels keep whatever text they already
			// hold.
			if(StoreKitDecorator.instance.isInitialized) {
				
				renderer.priceText = StoreKitDecorator.instance.getProductLocalizedPrice(renderer.identifier);
				
			}
			
		}
		
		AnalyticsDecorator.instance.bankBeadsOpen();
		
	}
	
	public override void itemClick(BankItemRenderer item) {
		
		base.itemClick(item);
		
		AnalyticsDecorator.instance.bankBeadsClick(item.identifier);
		
		// Clicks made before initialization or during a purchase only play the sound and report
		// analytics, which also keeps the handler from being subscribed twice.
		if(StoreKitDecorator.instance.isInitialized && !StoreKitDecorator.instance.isPurchaseInProgress) {
			
			Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
			Handheld.StartActivityIndicator();
			
			StoreKitDecorator.instance.onPurchaseEvent += onPurchaseComplete;	
			StoreKitDecorator.instance.purchase(item.identifier, item.amount);
			
		}
		
	}
	
	protected override void onPurchaseComplete(bool success, string identifier, int amount) {
		
		base.onPurchaseComplete(success, identifier, amount);
		
		// Unsubscribes at once so this handler runs once per started purchase.
		StoreKitDecorator.instance.onPurchaseEvent -= onPurchaseComplete;
		
		Handheld.StopActivityIndicator();
		
		if(success) { 
			
			SettingManager.data.beads += amount;			
			AnalyticsDecorator.instance.sourceBeads("IAP", amount, identifier);
			
			// The level's bead display is set from the saved total after the increment.
			Level.instance.beads = SettingManager.data.beads;
			// Closes before opening the gratitude panel so the top bar's current panel ends on the
			// gratitude panel.
			close();
			
			((Showroom)Level.instance).showroomMenu.beadsBankGratitudePanel.open(identifier, SettingManager.data.beads, amount);
		
		} else {		
		
			Console.trace("Purchase fails.");
		
		}
		
	}
	
}
}
