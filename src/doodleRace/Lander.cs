/*
 * Opening scene. Start logs controls and language, may register reminder notifications, and after
 * 7 seconds fades the screen in. When the fade completes it picks the next scene: DailyBonus when
 * the bonus delay is zero or the current cup is won but unrewarded, otherwise Garage.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace doodleRace 
{
	public class Lander : Level
	{
		private LanderMenu _mainMenu = null;
		public LanderMenu mainMenu 
		{
			get
			{
				if(_mainMenu == null)
				{
					_mainMenu = transform.Find("MainMenu").GetComponent<LanderMenu>();
				}
				return _mainMenu;
			}
		}
		
		private void loadGameInvoker()
		{
			branoren.ScreenOverlay.instance.addEventListener("complete", onScreenFadeComplete);
			branoren.ScreenOverlay.instance.fadeIn(0.35f, 0f, true);
		}

		private void reminderInvoker()
		{
			LocalNotificationDecorator.instance.registerNotifications();
		}

		private void onScreenFadeComplete(branoren.CustomEvent customEvent)
		{
			branoren.ScreenOverlay.instance.removeEventListener("complete", onScreenFadeComplete);

			if(SettingManager.data.testIAP)
			{
				SceneManager.LoadScene("DailyAlert");
				return;
			}
			Console.trace("SettingManager.instance.getDailyBonusDelay() = " + SettingManager.instance.getDailyBonusDelay());


			// Sets the shared season that DailyBonus later reads to choose its panel and payout.
			ShareData.curSeason = CompaingControl.Instance.GetCupByNum ( 0, GameSaver.GameSave.progressCup);
			
			if(SettingManager.instance.getDailyBonusDelay() == 0 || (ShareData.curSeason.isWin && !ShareData.curSeason.IsAwardReceived) )
			{
				SceneManager.LoadScene("DailyBonus");
			}
			else
			{
				SceneManager.LoadScene("Garage");
			}
		}
		
		/// <summary>
		/// Left empty, so this scene skips the base notification scheduling and settings flush on
		/// pause.
		/// </summary>
		public override void OnApplicationPause (bool pause)
		{
		}
		
		public override void Start()
		{
			base.Start();
			
			// Registered only once, and only from the second overall session on.
			if(SettingManager.data.gameSessionOverall > 1 && !SettingManager.data.reminderPermission)
			{
				Invoke("reminderInvoker", 3.5f);
				SettingManager.data.reminderPermission = true;
			}
			
			AnalyticsDecorator.instance.playControls(SettingManager.data.control);
			AnalyticsDecorator.instance.playLanguage(SettingManager.data.locale);
			
			Invoke("loadGameInvoker", 7f);
			
			AdMobDecorator.instance.requestRewardedVideo();
		}
	}
}
