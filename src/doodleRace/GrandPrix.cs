/*
 * Race scene controller built on Level. At start it spends one battery charge, counts sessions and
 * moves pending winnings into coins. After the opening fade it logs the charge spend and, on one
 * named track, offers gameplay recording through an Android alert whose answer updates the
 * recording setting. Recording starts on enable when it is switched on and stops on disable, and
 * an app pause is routed into the pause panel.
 */
using UnityEngine;

namespace doodleRace 
{
	public class GrandPrix : Level
	{
		private LevelRace _levelRace = null;
		public LevelRace levelRace 
		{
			get
			{
				if(_levelRace == null)
				{
					_levelRace = transform.GetComponent<LevelRace>();
				}
				return _levelRace;
			}
		}

		private GameMenu _gameMenu = null;
		public GameMenu gameMenu 
		{
			get
			{
				if(_gameMenu == null)
				{
					_gameMenu = transform.Find("GameMenu").GetComponent<GameMenu>();
				}
				return _gameMenu;
			}
		}

		/// <summary>
		/// Reading reports whether time is frozen; writing takes effect only while the pause panel
		/// is visible, so after finish hides the panel the setter does nothing.
		/// </summary>
		public bool pauseGame
		{
			get { return Time.timeScale == 0f; }
			set
			{
				if(gameMenu.pausePanel.visible)
				{
					gameMenu.pausePanel.pause = value;
				}
			}
		}

		public override void Awake()
		{
			base.Awake();

			ActionFactory.create();
		}

		public override void OnApplicationPause (bool pause)
		{
			base.OnApplicationPause (pause);

			if(pause)
			{
				pauseGame = true;
			}
		}

		public override void OnEnable ()
		{
			base.OnEnable ();

			// Subscribed here and unsubscribed in OnDisable, so the handlers are removed together
			// with the scene object.
			Prime31.EtceteraAndroidManager.alertButtonClickedEvent += onAlertButtonClicked;
			Prime31.EtceteraAndroidManager.alertCancelledEvent += onAlertCancelled;

			if(SettingManager.data.everyplayRecordEnabled)
			{
				// The face camera session is started before recording begins, so the two run
				// together.
				if(SettingManager.data.everyplayFaceCamEnabled)
				{
					Everyplay.FaceCamStartSession();
				}
				
				Everyplay.StartRecording ();
			}
		}

		public override void OnDisable ()
		{
			base.OnDisable ();

			Prime31.EtceteraAndroidManager.alertButtonClickedEvent -= onAlertButtonClicked;
			Prime31.EtceteraAndroidManager.alertCancelledEvent -= onAlertCancelled;

			Console.warning("GrandPrix::OnDisable()");
			if(Everyplay.IsRecording())
			{
				if(Everyplay.FaceCamIsSessionRunning())
				{
					Everyplay.FaceCamStopSession();
				}

				Everyplay.StopRecording();
			}
		}


		private void onAlertCancelled()
		{
			Console.warning("onAlertCancelled()");
		}
		
		private void onAlertButtonClicked(string text)
		{
			Console.warning("onAlertButtonClicked(): " + text);
			// The clicked button comes back as its label, so it is matched against the same
			// localized string used to build the alert.
			if(text == branoren.LocaleManager.getString("everyplay_alert_yes"))
			{
				SettingManager.data.everyplayRecordEnabled = true;
				// Avoids starting a second recording when OnEnable has already begun one.
				if(!Everyplay.IsRecording())
				{
					if(SettingManager.data.everyplayFaceCamEnabled)
					{
						Everyplay.FaceCamStartSession();
					}
					
					Everyplay.StartRecording();
				}
			}
			else
			{
				SettingManager.data.everyplayRecordEnabled = false;
			}
		}
		
		private void onScreenFadeComplete(branoren.CustomEvent customEvent)
		{
			branoren.ScreenOverlay.instance.removeEventListener("complete", onScreenFadeComplete);

			AnalyticsDecorator.instance.sinkCharges(1, "Gameplay");

			// The alert is offered only on this track and only while recording is off.
			if(ShareData.loadedTrack.name == "03-mouses_ear" && !SettingManager.data.everyplayRecordEnabled)
			{
				showEveryplayAlert();
			}
		}

		public void showEveryplayAlert()
		{
			string title = branoren.LocaleManager.getString("everyplay_alert_title");
			string message = branoren.LocaleManager.getString("everyplay_alert_message");
			string[] buttons = new string[] { branoren.LocaleManager.getString("everyplay_alert_yes"), branoren.LocaleManager.getString("everyplay_alert_no") };
			
			// The game is paused before the native alert appears, so the race does not keep
			// running behind it.
			gameMenu.pausePanel.forcePause();
			Prime31.EtceteraAndroid.showAlert(title, message, buttons[0], buttons[1]);
		}

		public override void Start()
		{
			base.Start();

			// Example: 3 charges become 2; at 0 the clamp keeps the value at 0.
			SettingManager.data.charge = Mathf.Clamp(SettingManager.data.charge - 1, 0, SettingManager.MAX_CHARGE);

			SettingManager.data.gameSessionOverall += 1;
			SettingManager.data.gameSessionCount += 1;
			
			// Winnings from the previous scene are credited to coins and then cleared, so they are
			// not counted twice.
			if(SettingManager.data.winning > 0)
			{
				AnalyticsDecorator.instance.sourceCoins("Reward", SettingManager.data.winning, "Gameplay");
				SettingManager.data.coins += SettingManager.data.winning;
				SettingManager.data.winning = 0;
			}

			branoren.ScreenOverlay.instance.addEventListener("complete", onScreenFadeComplete);
		}

		public void finish()
		{
			gameMenu.pausePanel.visible = false;
		}
	}
}
