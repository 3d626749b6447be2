/*
 * Shows a localized season thank-you message. OK hides the panel and reveals the DailyBonusMenu
 * reward button, which then claims the gift.
 */
using branoren;
using UnityEngine;
using UnityEngine.UI;

namespace doodleRace
{
	public class SeasonRewardPanel : Panel
	{
		public SeasonRewardPanel()
		{}
		
		public void okButtonClick()
		{
			close();
			
			// The cast expects the current level to be a DailyBonus.
			DailyBonusMenu dailyBonusMenu = ((DailyBonus) Level.instance).menu;
			dailyBonusMenu.rewardButton.gameObject.SetActive(true);
			
			SoundPlayer.instance.play("ButtonClick");
		}
		
		public override void close()
		{
			gameObject.SetActive(false);
		}
		
		/// <summary>
		/// Does nothing, so the panel is only shown through open(seasonName).
		/// </summary>
		public override void open() {}
		
		public void open(string seasonName)
		{
			gameObject.SetActive(true);

			Transform content = transform.Find("Content");
			Transform title = content.Find("Title");

			// The season name is itself a locale key; its translation fills the
			// season_gratitude_text format string.
			string text = string.Format(LocaleManager.getString("season_gratitude_text", true), LocaleManager.getString(seasonName, true));

			title.Find("Text").GetComponent<Text>().text = LocaleManager.getString("season_gratitude_label", true);
			content.Find("Text").GetComponent<Text>().text = text;
			
			SoundPlayer.instance.play("RaceFinish");
		}
	}
}
