/*
 * Runs the daily alert screen. Awake caches the AlertPanel child and hides it until something
 * opens it. nextButtonClick starts a screen fade. It then deletes the save file, resets and
 * flushes the settings, and reports to analytics. When the shared overlay dispatches "complete",
 * the handler unsubscribes and loads the Garage scene.
 */
using branoren;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace doodleRace
{
       public class DailyAlertMenu : MonoBehaviour
	{
		private DailyAlertPanel _dailyAlertPanel;
		
		public DailyAlertMenu()
		{}
		
		public DailyAlertPanel dailyAlertPanel
		{
			get {return _dailyAlertPanel;}
		}
		
		public void nextButtonClick()
		{
			MonoBehaviourDispatcher screenOverlay = ScreenOverlay.instance;
			screenOverlay.addEventListener("complete", onScreenFadeNextComplete);
			ScreenOverlay.instance.fadeIn(0.35f, 0f, true);
			
			// The save data is wiped while the fade is still running, so the Garage scene loads
			// only after the reset and flush have happened.
			BinarySaver.Delete(GlobalSettings.File_save);
			SettingManager.instance.resetData();
			SettingManager.instance.flush();
			
			AnalyticsDecorator.instance.completeDailyAlert();
		}
		
		private void onScreenFadeNextComplete(CustomEvent customEvent)
		{
			MonoBehaviourDispatcher screenOverlay = ScreenOverlay.instance;
			// Removing the listener first keeps a later fade on the shared overlay from loading
			// Garage again.
			screenOverlay.removeEventListener("complete", onScreenFadeNextComplete);
			
			SceneManager.LoadScene("Garage");
		}
		
		public void Awake()
		{
			_dailyAlertPanel = transform.Find("AlertPanel").GetComponent<DailyAlertPanel>();
			_dailyAlertPanel.gameObject.SetActive(false);
		}
	}
}
