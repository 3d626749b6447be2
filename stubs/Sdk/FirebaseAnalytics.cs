// Stand-in for the Firebase Analytics SDK: records each call (name and parameters) in memory and logs one line.
using System.Collections.Generic;
using UnityEngine;

namespace Firebase.Analytics
{
    public class Parameter
    {
        public string Name { get; private set; }

        /// <summary>
        /// A string or a long, as passed to the constructor.
        /// </summary>
        public object Value { get; private set; }

        public Parameter(string parameterName, string parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }

        public Parameter(string parameterName, long parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }

        public override string ToString()
        {
            return Name + "=" + Value;
        }
    }

    /// <summary>
    /// One recorded call: kind "event" (LogEvent: name is the event name) or "user_property"
    /// (SetUserProperty: name is the property name, one parameter holding the value).
    /// </summary>
    public class FirebaseEvent
    {
        public string kind;
        public string name;
        public Parameter[] parameters;

        public FirebaseEvent(string kind, string name, Parameter[] parameters)
        {
            this.kind = kind;
            this.name = name;
            this.parameters = parameters;
        }

        public override string ToString()
        {
            return kind + " " + name + "(" + string.Join<Parameter>(", ", parameters) + ")";
        }
    }

    public sealed class FirebaseAnalytics
    {
        /// <summary>
        /// Every call since the process started, oldest first; a test may clear it.
        /// </summary>
        public static readonly List<FirebaseEvent> events = new List<FirebaseEvent>();

        public static string EventTutorialBegin { get { return "tutorial_begin"; } }
        public static string EventTutorialComplete { get { return "tutorial_complete"; } }
        public static string EventSpendVirtualCurrency { get { return "spend_virtual_currency"; } }
        public static string EventEarnVirtualCurrency { get { return "earn_virtual_currency"; } }

        private FirebaseAnalytics()
        {
        }

        public static void LogEvent(string name)
        {
            Record("event", name, new Parameter[0]);
        }

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            Record("event", name, new Parameter[] { new Parameter(parameterName, parameterValue) });
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Record("event", name, parameters ?? new Parameter[0]);
        }

        public static void SetUserProperty(string name, string property)
        {
            Record("user_property", name, new Parameter[] { new Parameter(name, property) });
        }

        private static void Record(string kind, string name, Parameter[] parameters)
        {
            FirebaseEvent recorded = new FirebaseEvent(kind, name, parameters);
            events.Add(recorded);
            Debug.Log("FirebaseAnalytics: " + recorded);
        }
    }
}
