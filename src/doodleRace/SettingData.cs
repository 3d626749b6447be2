using System;
using UnityEngine;

namespace doodleRace
{
	/// <summary>
	/// The player's settings and balances, kept in a file of their own by SettingManager. A new
	/// record has a full battery, the "en" locale and the steering wheel; everything else is off or 0.
	/// </summary>
	[Serializable]
	public class SettingData
	{
		public enum ControlType
		{
			SteeringWheel,
			Joystick,
			Touch
		}

		/// <summary>
		/// Tutorial steps; the names are parts of locale keys ("tutorial_" + slide) and analytics ids.
		/// </summary>
		public enum TutorialSlide
		{
			InputPractise,
			NitroPractise,
			RepairPractise,
			CrashPractise,
			BoosterPractise,
			VehiclePurchase,
			VehicleUpgrade
		}

		/// <summary>Control scheme used on Android and iOS.</summary>
		public ControlType control = ControlType.SteeringWheel;

		/// <summary>Every rise of the balance is also added to coinsOverall.</summary>
		public int coins
		{
			get { return _coins; }
			set
			{
				if(value > _coins)
				{
					coinsOverall += value - _coins;
				}
				_coins = value;
			}
		}

		/// <summary>Every rise of the balance is also added to beadsOverall.</summary>
		public int beads
		{
			get { return _beads; }
			set
			{
				if(value > _beads)
				{
					beadsOverall += value - _beads;
				}
				_beads = value;
			}
		}

		/// <summary>Coins and beads ever gained.</summary>
		public int coinsOverall;
		public int beadsOverall;

		/// <summary>Battery charge 0..10; a race spends one.</summary>
		public int charge = SettingManager.MAX_CHARGE;

		/// <summary>Winnings not yet moved into coins.</summary>
		public int winning;

		/// <summary>Races started, ever.</summary>
		public int gameSessionOverall;

		/// <summary>Races started since the game was launched (SettingManager.init sets it to 0).</summary>
		public int gameSessionCount;

		public bool everyplayRecordEnabled;
		public bool everyplayFaceCamEnabled;
		public bool isAdRemoved;

		/// <summary>The player rated the game or declined to.</summary>
		public bool gameRated;

		public bool tutorialRaceFinish;
		public bool tutorialVehiclePurchase;
		public bool tutorialVehicleUpgrade;

		/// <summary>Debug: the startup scene goes to "DailyAlert".</summary>
		public bool testIAP;

		/// <summary>Permission for reminders was already asked for.</summary>
		public bool reminderPermission;

		/// <summary>High-quality effects.</summary>
		public bool fxEnabled;

		public string locale = "en";

		[SerializeField]
		private int _coins;
		[SerializeField]
		private int _beads;

		[SerializeField]
		private long _gameRatedReminder;

		/// <summary>Time of the last daily-bonus claim (UTC ticks); 0 when never claimed.</summary>
		[SerializeField]
		internal long dailyBonusTime;

		/// <summary>
		/// Time (UTC ticks) from which the battery gains its next charge; 0 while the battery is full.
		/// </summary>
		[SerializeField]
		internal long chargeTime;

		/// <summary>
		/// When the rate-us prompt was last shown (local time). Kept as ticks, which the serializer
		/// writes, unlike DateTime.
		/// </summary>
		public DateTime gameRatedReminder
		{
			get { return new DateTime(_gameRatedReminder); }
			set { _gameRatedReminder = value.Ticks; }
		}
	}
}
