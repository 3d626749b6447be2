using UnityEngine;

namespace doodleRace
{
	/// <summary>
	/// The garage UI root ("GarageMenu"): top bar, navigation bar and the popups, set by the scene.
	/// </summary>
	public class ShowroomMenu : MonoBehaviour
	{
		/// <summary>
		/// Shared by every garage button, so one click blocks the others for 0.65 s. Starts at
		/// MaxValue so the first click passes.
		/// </summary>
		private static float _eventInvalidateInterval = float.MaxValue;

		public TopBar topBar;
		public GarageView navigationBar;
		public TutorialToast tutorialToast;
		public Panel chargePanel;
		public Panel multiplayerPanel;
		public Panel sharePanel;
		public CoinsBankPanel coinsBankPanel;
		public BeadsBankPanel beadsBankPanel;
		public CoinsBankInsufficientFundsPanel coinsBankInsufficientFundsPanel;
		public BeadsBankInsufficientFundsPanel beadsBankInsufficientFundsPanel;
		public BankGratitudePanel coinsBankGratitudePanel;
		public BankGratitudePanel beadsBankGratitudePanel;
		public CoinsBankConfirmationPanel coinsBankConfirmationPanel;

		/// <summary>
		/// True at most once per 0.65 s of garage frame time; a passing call restarts the interval.
		/// </summary>
		public static bool invalidateEvent()
		{
			if(_eventInvalidateInterval > 0.65f)
			{
				_eventInvalidateInterval = 0f;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Refreshes the localized texts of every panel under the menu, closed ones too.
		/// </summary>
		public void applyLocale()
		{
			Panel[] panels = GetComponentsInChildren<Panel>(true);
			for(int i = 0; i < panels.Length; i++)
			{
				panels[i].applyLocale();
			}
		}

		private void Awake()
		{
			// A new garage accepts its first click, whatever the previous visit left.
			_eventInvalidateInterval = float.MaxValue;
		}

		private void Update()
		{
			_eventInvalidateInterval += Time.deltaTime;
		}
	}
}
