/*
 * Base class for each scene controller. It keeps one static instance, sets up settings and locale
 * once, and at Start sets frame rate, time scale and quality. It refreshes the battery charge
 * every 5 seconds. On app pause it schedules three return reminders and saves settings, and on
 * resume it cancels them. Subclasses override the virtual hooks, mostly calling the base first.
 */
using UnityEngine;
using branoren;
using System;

namespace doodleRace 
{
	public class Level : MonoBehaviour
	{
		protected static Level _instance = null;
		public static Level instance 
		{
			get
			{
				// Throws when read before any Level's Awake has run.
				if(_instance != null)
				{
					 return _instance;
				}
				else
				{
					throw new UnityException("Level instance is not initialized.");
				}
			}
		}
		public Environment environment;

		/// <summary>
		/// The setter throws unless a subclass overrides it; Showroom forwards the value to its top
		/// bar.
		/// </summary>
		public virtual int beads 
		{ 
			set
			{
				throw new UnityException("Property beads is abstract.");
			}
		}

		public virtual int coins 
		{ 
			set
			{
				throw new UnityException("Property coins is abstract.");
			}
		}

		public virtual void applySettings()
		{
			if(SettingManager.data.fxEnabled)
			{
				// With effects enabled quality level 1 is used, otherwise level 0.
				QualitySettings.SetQualityLevel(1);
			}
			else
			{
				QualitySettings.SetQualityLevel(0);
			}

			if(SettingManager.data.locale != LocaleManager.locale)
			{
				LocaleManager.locale = SettingManager.data.locale;
			}
		}

		protected virtual void chargeBatteryInvoker()
		{
			SettingManager.instance.chargeInvalidate();
		}

		public virtual void Awake()
		{
			Console.DEBUG = false;
			Console.visible = false;
			FPSDisplay.DEBUG = Stats.DEBUG = false;

			// setup a singleton instance
			if(_instance != null)
			{
				// A second Level that wakes while one is registered throws instead of replacing
				// the first.
				throw new UnityException("Level instance is already initialized.");
			}
			_instance = this;

			// Settings setup runs only on the first Level to wake while SettingManager is still
			// uninitialized.
			if(!SettingManager.instance.isInitialized)
			{
				SettingManager.instance.init();
				Console.warning("Blocky Racing v" + Application.version + "-" + CurrentBundleVersion.bundleVersionCode);
				LocaleManager.locale = SettingManager.data.locale;
				
				LocalNotificationDecorator.instance.cancelNotifications();
			}
		}
		
		public virtual void Start()
		{
			AudioListener.volume = 0f;
			Application.targetFrameRate = 60;
			Time.timeScale = 1f;
			Time.fixedDeltaTime = 0.02f;
			applySettings();
			
			// Runs at once, then every 5 seconds.
			InvokeRepeating("chargeBatteryInvoker", 0f, 5f);
			ScreenOverlay.instance.fadeOut(0.35f, 0.25f);
		}

		public virtual void OnApplicationPause (bool pause)
		{
			if(pause)
			{
				DateTime current = DateTime.Now;
				// The reminders fall 1, 4 and 11 days after the pause.
				DateTime reminder1  = current.AddDays(1);
				DateTime reminder2  = reminder1.AddDays(3);
				DateTime reminder3  = reminder2.AddDays(7);
				
				// Range with integer bounds excludes the upper one, so the message keys end in 1
				// to 5.
				string reminderMessage1 = LocaleManager.getString("reminder_free_gift_" + UnityEngine.Random.Range(1, 6));
				string reminderMessage2 = LocaleManager.getString("reminder_return_" + UnityEngine.Random.Range(1, 6));
				string reminderMessage3 = LocaleManager.getString("reminder_return_" + UnityEngine.Random.Range(1, 6));
				
				LocalNotificationDecorator.instance.scheduleNotification("Blocky Racing", reminderMessage1, reminder1);
				LocalNotificationDecorator.instance.scheduleNotification("Blocky Racing", reminderMessage2, reminder2);
				LocalNotificationDecorator.instance.scheduleNotification("Blocky Racing", reminderMessage3, reminder3);
				
				SettingManager.instance.flush ();
			}
			else
			{
				LocalNotificationDecorator.instance.cancelNotifications();
				// Catches the charge up for the time spent in the background.
				chargeBatteryInvoker();
			}
		}
		
		public virtual void OnEnable()
		{
		}
		
		public virtual void OnDisable()
		{
		}

		public virtual void OnDestroy()
		{
			SettingManager.instance.flush();
		}
	}
}
