/*
 * Shows the localized reminder text when it opens. Yes and No both just close the panel and play a
 * click.
 */
using branoren;
using UnityEngine;
using UnityEngine.UI;

namespace doodleRace
{
	public class ReminderPanel : Panel
	{
		public ReminderPanel()
		{}
		
		public void yesButtonClick()
		{
			close();
			SoundPlayer.instance.play("ButtonClick");
		}

		public void noButtonClick()
		{
			close();
			SoundPlayer.instance.play("ButtonClick");
		}
		
		public override void open()
		{
			base.open();
			
			// The text is read from LocaleManager again each time the panel opens, after
			// base.open().
			applyLocale();
		}
		
		public override void applyLocale()
		{
			Transform content = transform.Find("Content");
			content.Find("Text").GetComponent<Text>().text = LocaleManager.getString("reminder_text", true);
		}
	}
}
