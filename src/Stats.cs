using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named debug values for the on-screen overlay; kept only while DEBUG is on.
/// </summary>
public static class Stats {

    public static bool DEBUG;

    private static readonly Dictionary<string, Entry> _values = new Dictionary<string, Entry>();

    /// <summary>
    /// Keeps the latest value (and its colour) under name.
    /// </summary>
    public static void setValue(string name, object value, Color color = default(Color)) {
        if(!DEBUG) {
            return;
        }

        _values[name] = new Entry(value, color);
    }

    private struct Entry {

        public readonly object value;

        public readonly Color color;

        public Entry(object value, Color color) {
            this.value = value;
            this.color = color;
        }

    }

}
