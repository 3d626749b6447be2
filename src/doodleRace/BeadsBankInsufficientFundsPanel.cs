/*
 * Tells the player they lack beads. Opening it sets the title and reports to analytics. OK closes
 * it and opens the beads bank.
 */
using UnityEngine;
namespace doodleRace {
public class BeadsBankInsufficientFundsPanel : Panel {
	
	public void okButtonClick() {
		
		// Closes first because close clears the top bar's current panel; opening the bank
		// afterwards leaves the bank as current.
		close();
		((Showroom)Level.instance).showroomMenu.beadsBankPanel.open();
		SoundPlayer.instance.play("ButtonClick");
		
	}
	
	public override void open() {
		
		base.open();
		
		((Showroom)Level.instance).showroomMenu.topBar.title = branoren.LocaleManager.getString("bank_beads_insufficient_funds_label", true);
		
		AnalyticsDecorator.instance.insufficientBeadsOpen();
		
	}

}
}
