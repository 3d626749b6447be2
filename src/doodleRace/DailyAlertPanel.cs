/*
 * Shows a title and message. Its OK button closes it and hands control to the level's
 * DailyAlertMenu, which leaves for the Garage.
 */
using UnityEngine;
using UnityEngine.UI;

namespace doodleRace
{
	public class DailyAlertPanel : Panel
	{
		[SerializeField] private Text _title;
		[SerializeField] private Text _message;
		
		public DailyAlertPanel()
		{}
		
		public void okButtonClick()
		{
			close();
			
			// The cast expects the current level to be a DailyAlert; with any other level type
			// this line throws.
			DailyAlertMenu dailyAlertMenu = ((DailyAlert) Level.instance).menu;
			dailyAlertMenu.nextButtonClick();
			
			SoundPlayer.instance.play("ButtonClick");
		}
		
		public override void close()
		{
			gameObject.SetActive(false);
		}
		
		/// <summary>
		/// Does nothing, so the panel is only shown through open(title, message).
		/// </summary>
		public override void open() {}
		
		public void open(string title, string message)
		{
			gameObject.SetActive(true);
			
			_title.text = title;
			_message.text = message;
		}
	}
}
