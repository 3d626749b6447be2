// Stand-in for the GameAnalytics Unity SDK: records each call as an event in memory and logs one line.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus
    {
        Undefined = 0,
        Start = 1,
        Complete = 2,
        Fail = 3
    }

    public enum GAErrorSeverity
    {
        Undefined = 0,
        Info = 1,
        Warning = 2,
        Error = 3,
        Critical = 4
    }

    public enum GAResourceFlowType
    {
        Undefined = 0,
        Source = 1,
        Sink = 2
    }

    /// <summary>
    /// One recorded call: its kind ("progression", "design", "error", "resource", "business")
    /// and the arguments in the order they were passed.
    /// </summary>
    public class GAEvent
    {
        public string kind;
        public object[] args;

        public GAEvent(string kind, object[] args)
        {
            this.kind = kind;
            this.args = args;
        }

        public override string ToString()
        {
            return kind + "(" + string.Join(", ", args) + ")";
        }
    }

    public static class GameAnalytics
    {
        /// <summary>
        /// Every call since the process started, oldest first; a test may clear it.
        /// </summary>
        public static readonly List<GAEvent> events = new List<GAEvent>();

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01)
        {
            Record("progression", progressionStatus, progression01);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02)
        {
            Record("progression", progressionStatus, progression01, progression02);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, int score)
        {
            Record("progression", progressionStatus, progression01, progression02, score);
        }

        public static void NewDesignEvent(string eventName)
        {
            Record("design", eventName);
        }

        public static void NewErrorEvent(GAErrorSeverity severity, string message)
        {
            Record("error", severity, message);
        }

        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            Record("resource", flowType, currency, amount, itemType, itemId);
        }

        public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
        {
            Record("business", currency, amount, itemType, itemId, cartType, receipt, signature);
        }

        /// <summary>
        /// Any arguments are accepted and nothing has to be initialized first, whereas the
        /// GameAnalytics SDK checks each event's fields and drops events that fail those checks or
        /// arrive before it is initialized.
        /// </summary>
        private static void Record(string kind, params object[] args)
        {
            GAEvent recorded = new GAEvent(kind, args);
            events.Add(recorded);
            Debug.Log("GameAnalytics: " + recorded);
        }
    }
}
