using UnityEngine;
using branoren;

namespace doodleRace
{
	/// <summary>
	/// Test-purchase alert scene: shows the alert, whose OK wipes the save and goes to the garage.
	/// </summary>
	public class DailyAlert : Level
	{
		private DailyAlertMenu _menu = null;
		public DailyAlertMenu menu
		{
			get
			{
				if(_menu == null)
				{
					_menu = transform.Find("DailyAlertMenu").GetComponent<DailyAlertMenu>();
				}
				return _menu;
			}
		}

		public override void Start()
		{
			base.Start();

			menu.dailyAlertPanel.open(LocaleManager.getString("daily_alert_title"), LocaleManager.getString("daily_alert_message"));

			AnalyticsDecorator.instance.startDailyAlert();
		}
	}
}
