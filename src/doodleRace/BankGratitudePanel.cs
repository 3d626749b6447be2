/*
 * Shows a thank-you panel after currency is added. It activates only the item child whose name
 * matches the given item and builds a two-line text from two localized format strings, holding the
 * added amount and then the new balance. It then sets the top bar title, scales the particle
 * emission rate by the amount, and plays the particles and a sound.
 */
using UnityEngine;
using UnityEngine.UI;
namespace doodleRace {
public class BankGratitudePanel : Panel {
	
	[SerializeField]
	ParticleSystem _particles;
	
	[SerializeField]
	[Tooltip("Refers to min in-app purchase / min ads reward")]
	int _minAmount = 1;
	
	[SerializeField]
	[Tooltip("Refers to max in-app purchase")]
	int _maxAmount = 100;
	
	public string balanceStringId  = string.Empty;
	public string purchaseStringId = string.Empty;
	
	public void okButtonClick() {
		
		close();		
		SoundPlayer.instance.play("ButtonClick");
		
	}
	
	public void open(string itemName, int balance, int amount) {
		
		base.open();
		
		Transform content = transform.Find("Content/Items");
		
		for(int i = 0; i < content.childCount; i++) {
			
			Transform element = content.GetChild(i);
			
			// Every other child is hidden, so if no child name matches itemName, no item is shown.
			element.gameObject.SetActive(itemName == element.name);
			
		}
		
		Text purchaseText = transform.Find("Content/PurchaseText").GetComponent<Text>();
		
		string purchaseString = string.Format( branoren.LocaleManager.getString( purchaseStringId, true ), branoren.NumberFormatter.format( amount ));
		string balanceString  = string.Format( branoren.LocaleManager.getString( balanceStringId , true ), branoren.NumberFormatter.format( balance ));
		
		purchaseText.text = purchaseString + "\n" + balanceString;
		
		((Showroom)Level.instance).showroomMenu.topBar.title = branoren.LocaleManager.getString("bank_gratitude_label", true);
		
		// Maps amount onto 0..1 over the configured range. With the defaults 1 and 100, amount 50
		// gives k = 49/99 ≈ 0.49 and a rate of about 32 + 0.49 × 96 ≈ 79. Mathf.Lerp clamps k, so
		// amounts above the maximum stay at 128.
		float k = (float)(amount - _minAmount) / (_maxAmount - _minAmount);
		float r = Mathf.Lerp(32, 128, k);
		
		ParticleSystem.EmissionModule emission = _particles.emission;
		emission.rateOverTime = r;
		
		_particles.Play();
		SoundPlayer.instance.play("GiftCollect");
		
	}
	
}
}
