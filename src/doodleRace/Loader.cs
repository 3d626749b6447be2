/*
 * Changes scene in two steps. loadScene stores the target in a static field and opens the Loader
 * scene. Its Start shows a random tip and requests ads, then after 3 seconds loads the target
 * asynchronously and clears the stored name.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using branoren;

namespace doodleRace
{
	public class Loader : MonoBehaviour
	{
		private static string _sceneName = string.Empty;
		private const int TipCount = 9;

		[SerializeField]
		private Text _loadingText;

		[SerializeField]
		private TitlePanel _titlePanel;

		public static void loadScene(string sceneName)
		{
			_sceneName = sceneName;
			SceneManager.LoadScene("Loader");
		}
		
		private void Awake()
		{
			Time.timeScale = 1;
		}
		
		private void Start()
		{
			StartCoroutine(loadNewScene());

			// Interstitial and native ads are requested unless the target is DailyBonus or Garage.
			if(_sceneName != "DailyBonus" && _sceneName !="Garage")
			{
				AdMobDecorator.instance.requestInterstitial();
				AdMobDecorator.instance.requestNative();
			}

			AdMobDecorator.instance.requestRewardedVideo();
			ScreenOverlay.instance.fadeOut(0.35f, 0f);
			_titlePanel.open();

			// Tip keys run from 1 to 9, because the upper bound of the integer Range is excluded.
			_loadingText.text = LocaleManager.getString("tip_" + UnityEngine.Random.Range(1, TipCount + 1));
		}

		private IEnumerator loadNewScene()
		{
			yield return new WaitForSeconds(3f);

			AsyncOperation async = SceneManager.LoadSceneAsync(_sceneName);

			while( !async.isDone )
			{
				yield return null;
			}

			_sceneName = string.Empty;
		}
	}
}
