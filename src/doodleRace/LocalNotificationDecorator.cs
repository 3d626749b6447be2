/*
 * Schedules and cancels Android local notifications through Prime31's EtceteraAndroid. It keeps
 * the returned ids in PlayerPrefs under notification.ids as a semicolon-joined string, so they
 * survive restarts. scheduleNotification appends each new id to that string, and
 * cancelNotifications cancels every stored id and then removes the key. Callers reach the single
 * lazily created object through the instance property.
 */
using System;

namespace doodleRace
{
    public class LocalNotificationDecorator
    {
        private static LocalNotificationDecorator _instance = null;
        /// <summary>
        /// An in-memory copy of the stored ids, reloaded from PlayerPrefs before each use whenever
        /// the key exists.
        /// </summary>
        private System.Collections.Generic.List<string> _notificationIdentifierList = new System.Collections.Generic.List<string>();
        private LocalNotificationDecorator() { }
        public static LocalNotificationDecorator instance { get { if (_instance == null) _instance = new LocalNotificationDecorator(); return _instance; } }

        public void cancelNotifications()
        {
            if (UnityEngine.PlayerPrefs.HasKey("notification.ids"))
            {
                string notificationsString = UnityEngine.PlayerPrefs.GetString("notification.ids");
                string[] notificationsList = notificationsString.Split(';');
                _notificationIdentifierList = new System.Collections.Generic.List<string>(notificationsList);
                for (int i = 0; i < _notificationIdentifierList.Count; i++)
                {
                    // Each stored entry must parse as an integer, and int.Parse throws a
                    // FormatException otherwise.
                    Prime31.EtceteraAndroid.cancelNotification(int.Parse(_notificationIdentifierList[i]));
                }
                _notificationIdentifierList.Clear();
                // Deleting the key makes the next schedule start a fresh list instead of
                // cancelling these ids again.
                UnityEngine.PlayerPrefs.DeleteKey("notification.ids");
            }
        }

        public void resetAppIconBudgeNumber()
        {
        }

        public void registerNotifications()
        {
        }

        public void scheduleNotification(string title, string text, DateTime date, int iconBadgeNumber = 0)
        {
            DateTime tcurrent = System.DateTime.Now;
            TimeSpan dt = date.Subtract(tcurrent);
            // The delay is counted in whole seconds from now, truncated toward zero. A date 90.7
            // seconds ahead gives 90, and a past date gives a negative value.
            int seconds = (int)dt.TotalSeconds;
            Prime31.AndroidNotificationConfiguration configuration = new Prime31.AndroidNotificationConfiguration(seconds, title, text, title);
            configuration.sound = true;
            configuration.vibrate = false;
            // Reloads the stored ids before adding, so ids saved in earlier sessions are kept.
            if (UnityEngine.PlayerPrefs.HasKey("notification.ids"))
            {
                string notificationsString = UnityEngine.PlayerPrefs.GetString("notification.ids");
                string[] notificationsList = notificationsString.Split(';');
                _notificationIdentifierList = new System.Collections.Generic.List<string>(notificationsList);
            }
            int scheduledId = Prime31.EtceteraAndroid.scheduleNotification(configuration);
            _notificationIdentifierList.Add("" + scheduledId);
            // For example, a stored value of 3;7 plus a new id 9 is saved as 3;7;9.
            UnityEngine.PlayerPrefs.SetString("notification.ids", string.Join(";", _notificationIdentifierList));
        }
    }
}
