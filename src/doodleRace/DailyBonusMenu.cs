/*
 * Drives the daily bonus screen's navigation. Awake finds the Bonus, Reward and Next buttons and
 * the season reward panel, and hides all four. Other code reveals them through the read-only
 * properties. Both collect buttons claim the gift on the current DailyBonus level, then hide
 * themselves. Next fades the overlay, reports analytics, and loads Garage once the fade completes.
 */
using branoren;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace doodleRace
{
	public class DailyBonusMenu : MonoBehaviour
	{
		private SeasonRewardPanel _seasonRewardPanel;
		private Transform _collectButton;
		private Transform _rewardButton;
		private Transform _nextButton;
		
		public DailyBonusMenu()
		{}
		
		public SeasonRewardPanel seasonRewardPanel
		{
			get {return _seasonRewardPanel;}
		}
		
		public Transform collectButton
		{
			get {return _collectButton;}
		}
		
		public Transform rewardButton
		{
			get {return _rewardButton;}
		}
		
		public Transform nextButton
		{
			get {return _nextButton;}
		}
		
		/// <summary>
		/// Left empty; the menu sets no localized text of its own.
		/// </summary>
		public void applyLocale()
		{
		}
		
		public void collectBonusButtonClick()
		{
			((DailyBonus) Level.instance).claimGift();
			SoundPlayer.instance.play("ButtonClick");
			// Hiding the button right after claiming keeps the same gift from being claimed again
			// by a second press.
			_collectButton.gameObject.SetActive(false);
		}
		
		public void collectRewardButtonClick()
		{
			((DailyBonus) Level.instance).claimGift();
			SoundPlayer.instance.play("ButtonClick");
			// Same claim as the bonus button; the reward button is revealed by SeasonRewardPanel's
			// OK button.
			_rewardButton.gameObject.SetActive(false);
		}
		
		public void nextButtonClick()
		{
			MonoBehaviourDispatcher screenOverlay = ScreenOverlay.instance;
			screenOverlay.addEventListener("complete", onScreenFadeNextComplete);
			ScreenOverlay.instance.fadeIn(0.35f, 0f, true);
			
			SoundPlayer.instance.play("ButtonClick");
			
			AnalyticsDecorator.instance.completeDailyBonus();
		}
		
		private void onScreenFadeNextComplete(CustomEvent customEvent)
		{
			MonoBehaviourDispatcher screenOverlay = ScreenOverlay.instance;
			// Unsubscribing before loading keeps the handler from firing on a later fade of the
			// shared overlay.
			screenOverlay.removeEventListener("complete", onScreenFadeNextComplete);
			
			SceneManager.LoadScene("Garage");
		}
		
		public void Awake()
		{
			_collectButton = transform.Find("Navigation").Find("BonusButton");
			_rewardButton = transform.Find("Navigation").Find("RewardButton");
			_nextButton = transform.Find("Navigation").Find("NextButton");
			// All four children must exist under these names, or Awake throws before anything is
			// hidden.
			_seasonRewardPanel = transform.Find("SeasonRewardPanel").GetComponent<SeasonRewardPanel>();
			
			_collectButton.gameObject.SetActive(false);
			_rewardButton.gameObject.SetActive(false);
			_nextButton.gameObject.SetActive(false);
			_seasonRewardPanel.gameObject.SetActive(false);
		}
	}
}
