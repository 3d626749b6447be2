// Stand-in for the Prime31 Etcetera plugin for Android (a device): alerts, review prompts and share
// intents are recorded; the device's answers are raised through EtceteraAndroidManager by the host or a
// test; scheduled notifications get rising ids and are held until cancelled.
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace Prime31
{
    public class AndroidNotificationConfiguration
    {
        public long secondsFromNow;
        public string title;
        public string subtitle;
        public string tickerText;
        public bool sound;
        public bool vibrate;

        public AndroidNotificationConfiguration(long secondsFromNow, string title, string subtitle, string tickerText)
        {
            this.secondsFromNow = secondsFromNow;
            this.title = title;
            this.subtitle = subtitle;
            this.tickerText = tickerText;
        }
    }

    public static class EtceteraAndroid
    {
        public class Alert
        {
            public string title;
            public string message;
            public string positiveButton;
            public string negativeButton;
        }

        public class ReviewPrompt
        {
            public int launchesUntilPrompt;
            public int hoursUntilFirstPrompt;
            public int hoursBetweenPrompts;
            public string title;
            public string message;
        }

        public class ShareIntent
        {
            public string text;
            public string subject;
            public string chooserText;
            public string pathToImage;
        }

        /// <summary>
        /// What the device was asked to show, oldest first; a test may clear these lists.
        /// </summary>
        public static readonly List<Alert> alerts = new List<Alert>();
        public static readonly List<ReviewPrompt> reviewPrompts = new List<ReviewPrompt>();
        public static readonly List<ShareIntent> shares = new List<ShareIntent>();

        /// <summary>
        /// Notifications scheduled and not cancelled, by id.
        /// </summary>
        public static readonly Dictionary<int, AndroidNotificationConfiguration> notifications = new Dictionary<int, AndroidNotificationConfiguration>();

        private static int _lastNotificationId = 0;

        public static void showAlert(string title, string message, string positiveButton, string negativeButton)
        {
            alerts.Add(new Alert { title = title, message = message, positiveButton = positiveButton, negativeButton = negativeButton });
            Debug.Log("EtceteraAndroid: showAlert \"" + title + "\" [" + positiveButton + "] [" + negativeButton + "]");
        }

        /// <summary>
        /// The launch count and hour thresholds are only stored. The plugin shows its prompt once
        /// those thresholds are met, while here nothing is ever shown and no answer comes unless
        /// EtceteraAndroidManager is called.
        /// </summary>
        public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message)
        {
            reviewPrompts.Add(new ReviewPrompt
            {
                launchesUntilPrompt = launchesUntilPrompt,
                hoursUntilFirstPrompt = hoursUntilFirstPrompt,
                hoursBetweenPrompts = hoursBetweenPrompts,
                title = title,
                message = message
            });
            Debug.Log("EtceteraAndroid: askForReview \"" + title + "\"");
        }

        public static void shareWithNativeShareIntent(string text, string subject, string chooserText, string pathToImage)
        {
            shares.Add(new ShareIntent { text = text, subject = subject, chooserText = chooserText, pathToImage = pathToImage });
            Debug.Log("EtceteraAndroid: shareWithNativeShareIntent \"" + subject + "\" image=" + pathToImage);
        }

        /// <summary>
        /// Ids rise across the process (1, 2, 3, …) and are never reused.
        /// </summary>
        public static int scheduleNotification(AndroidNotificationConfiguration config)
        {
            // secondsFromNow, sound and vibrate are never acted on. The plugin posts the
            // notification when the delay runs out, while here nothing ever fires, and an entry
            // leaves the dictionary only through cancelNotification.
            int id = Interlocked.Increment(ref _lastNotificationId);
            notifications[id] = config;
            Debug.Log("EtceteraAndroid: scheduleNotification id=" + id + " in " + config.secondsFromNow + " s \"" + config.title + "\"");
            return id;
        }

        public static void cancelNotification(int notificationId)
        {
            bool held = notifications.Remove(notificationId);
            Debug.Log("EtceteraAndroid: cancelNotification id=" + notificationId + (held ? "" : " (none scheduled)"));
        }
    }

    /// <summary>
    /// The device's answers. The host or a test calls the methods below to answer an alert or a
    /// review prompt; each raises its event for whoever listens.
    /// </summary>
    public static class EtceteraAndroidManager
    {
        public static event Action<string> alertButtonClickedEvent;
        public static event Action alertCancelledEvent;
        public static event Action askForReviewDontAskAgainEvent;
        public static event Action askForReviewRemindMeLaterEvent;
        public static event Action askForReviewWillOpenMarketEvent;

        public static void alertButtonClicked(string buttonText)
        {
            Debug.Log("EtceteraAndroidManager: alertButtonClicked \"" + buttonText + "\"");
            Action<string> handler = alertButtonClickedEvent;
            if (handler != null)
            {
                handler(buttonText);
            }
        }

        public static void alertCancelled()
        {
            Debug.Log("EtceteraAndroidManager: alertCancelled");
            Raise(alertCancelledEvent);
        }

        public static void askForReviewDontAskAgain()
        {
            Debug.Log("EtceteraAndroidManager: askForReviewDontAskAgain");
            Raise(askForReviewDontAskAgainEvent);
        }

        public static void askForReviewRemindMeLater()
        {
            Debug.Log("EtceteraAndroidManager: askForReviewRemindMeLater");
            Raise(askForReviewRemindMeLaterEvent);
        }

        public static void askForReviewWillOpenMarket()
        {
            Debug.Log("EtceteraAndroidManager: askForReviewWillOpenMarket");
            Raise(askForReviewWillOpenMarketEvent);
        }

        private static void Raise(Action handler)
        {
            if (handler != null)
            {
                handler();
            }
        }
    }
}
