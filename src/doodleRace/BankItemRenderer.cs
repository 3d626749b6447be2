/*
 * View for one bank item. Start fills the amount label once. The write-only properties update the
 * nested price label and, for interactable, dim the icon and enable or disable the button.
 */
using UnityEngine;
using UnityEngine.UI;
namespace doodleRace {
public class BankItemRenderer : MonoBehaviour {
	
	public string identifier = string.Empty;
	public int amount;
	
	[Tooltip("Used only for conversion beads to coins.")]
	public int price;
	
	public Color priceColor {
		
		set {
			
			// The child label is looked up on every set rather than cached.
			Text priceText = transform.Find("Label/Label").GetComponent<Text>();
			priceText.color = value;
			
		}
		
	}
	
	public string priceText {
		
		set {
			
			Text priceText = transform.Find("Label/Label").GetComponent<Text>();
			priceText.text = value;
			
		}
		
	}
	
	public bool interactable {
		
		set {
			
			Image icon = transform.Find("Icon").GetComponent<Image>();
			// Keeps the icon white and sets its alpha to 1 when enabled or 0.5 when disabled.
			icon.color = new Color(1, 1, 1, value ? 1f : 0.5f);
			
			Button button = GetComponent<Button>();
			button.interactable = value;	
			
		}
		
	}
	
	void Start() {
		
		Text amountText = transform.Find("AmountLabel").GetComponent<Text>();
		amountText.text = branoren.NumberFormatter.format(amount);
		
	}
	
}
}
