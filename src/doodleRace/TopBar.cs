using UnityEngine;
using UnityEngine.UI;
using branoren;

namespace doodleRace
{
	/// <summary>
	/// The garage's title and balance bar; also holds the popup panel that is open.
	/// </summary>
	public class TopBar : MonoBehaviour
	{
		[SerializeField] private Text _titleText;
		[SerializeField] private Text _coinsText;
		[SerializeField] private Text _beadsText;

		/// <summary>
		/// The open popup, or null; Panel.open and Panel.close set it.
		/// </summary>
		public Panel currentPanel;

		public string title
		{
			set { _titleText.text = value; }
		}

		public int coins
		{
			set { _coinsText.text = NumberFormatter.format(value); }
		}

		public int beads
		{
			set { _beadsText.text = NumberFormatter.format(value); }
		}
	}
}
