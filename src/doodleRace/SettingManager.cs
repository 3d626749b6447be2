using System;
using UnityEngine;

namespace doodleRace
{
	/// <summary>
	/// Owns the settings record (data), kept in its own file under persistentDataPath, and the
	/// rules built on it: battery recharge over time, ad reward and daily bonus.
	/// </summary>
	public class SettingManager
	{
		public const int MAX_CHARGE = 10;
		private const int ADS_REWARD_COINS = 25;
		private const int DAILY_BONUS_COINS = 50;

		/// <summary>One charge is regained per this time.</summary>
		private static readonly TimeSpan CHARGE_INTERVAL = TimeSpan.FromMinutes(15);
		private static readonly TimeSpan DAILY_BONUS_INTERVAL = TimeSpan.FromHours(24);

		private static SettingManager _instance = null;
		public static SettingManager instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = new SettingManager();
				}
				return _instance;
			}
		}

		private static SettingData _data = new SettingData();
		public static SettingData data
		{
			get { return _data; }
		}

		private bool _isInitialized = false;
		public bool isInitialized
		{
			get { return _isInitialized; }
		}

		private static string settingsPath
		{
			get { return Application.persistentDataPath + "/settings"; }
		}

		/// <summary>
		/// Loads the settings file, or starts from defaults when there is none.
		/// Runs once per process; later calls do nothing.
		/// </summary>
		public void init()
		{
			if(_isInitialized)
			{
				return;
			}

			_data = BinarySaver.FileExist(settingsPath) ? JsonUtility.FromJson<SettingData>(JSONSaver.Load(settingsPath)) : new SettingData();
			// The session count starts anew with every launch.
			_data.gameSessionCount = 0;
			_isInitialized = true;

			chargeInvalidate();
		}

		/// <summary>
		/// Writes the settings file.
		/// </summary>
		public void flush()
		{
			JSONSaver.Save(JsonUtility.ToJson(_data), settingsPath);
		}

		/// <summary>
		/// Replaces the settings by defaults in memory only; flush writes them.
		/// </summary>
		public void resetData()
		{
			_data = new SettingData();
		}

		/// <summary>
		/// Adds one charge for every 15 minutes since the stored time, up to 10, and moves the stored
		/// time on by the charges added. The time is stamped when the battery is below full and has
		/// none, and cleared once it is full.
		/// </summary>
		public void chargeInvalidate()
		{
			if(_data.charge >= MAX_CHARGE)
			{
				_data.chargeTime = 0;
				return;
			}

			DateTime now = DateTime.UtcNow;
			if(_data.chargeTime == 0)
			{
				_data.chargeTime = now.Ticks;
				return;
			}

			long gained = (now.Ticks - _data.chargeTime) / CHARGE_INTERVAL.Ticks;
			if(gained <= 0)
			{
				return;
			}

			if(gained >= MAX_CHARGE - _data.charge)
			{
				_data.charge = MAX_CHARGE;
				_data.chargeTime = 0;
			}
			else
			{
				_data.charge += (int)gained;
				_data.chargeTime += gained * CHARGE_INTERVAL.Ticks;
			}
		}

		/// <summary>
		/// Base coins for a rewarded ad; callers multiply it by Player.SeasonsAvailable().
		/// </summary>
		public int getAdsReward()
		{
			return ADS_REWARD_COINS;
		}

		/// <summary>
		/// Pays out the daily gift: stamps the claim time (the next gift is due 24 hours later) and
		/// returns the base bonus, which the caller multiplies by Player.SeasonsAvailable().
		/// </summary>
		public int getDailyBonus()
		{
			_data.dailyBonusTime = DateTime.UtcNow.Ticks;
			return DAILY_BONUS_COINS;
		}

		/// <summary>
		/// Seconds left until the next daily gift; 0 when it is due or was never
		/// claimed.
		/// </summary>
		public float getDailyBonusDelay()
		{
			if(_data.dailyBonusTime == 0)
			{
				return 0f;
			}

			TimeSpan left = new DateTime(_data.dailyBonusTime) + DAILY_BONUS_INTERVAL - DateTime.UtcNow;
			return left <= TimeSpan.Zero ? 0f : (float)left.TotalSeconds;
		}
	}
}
