using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

/// <summary>
/// Debug console: keeps its lines in memory and prints them to the log. trace prints only while
/// DEBUG is on; warning and error always print. A typed command line reaches the registered
/// callback through submit, split into words on spaces.
/// </summary>
public class Console
{
    /// <summary>
    /// Master switch for trace output. Level.Awake switches it off.
    /// </summary>
    public static bool DEBUG = true;

    /// <summary>
    /// Shows or hides the on-screen console. Level.Awake switches it off.
    /// </summary>
    public static bool visible = true;

    private static Console _instance = null;
    private static Action<string[]> _executeCommandCallback = null;

    private readonly List<string> _lines = new List<string>();

    public static Console instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Console();
            }
            return _instance;
        }
    }

    /// <summary>
    /// The console's lines, oldest first.
    /// </summary>
    public ReadOnlyCollection<string> lines
    {
        get { return _lines.AsReadOnly(); }
    }

    public static void trace(params object[] args)
    {
        if (!DEBUG)
        {
            return;
        }

        string line = args == null ? string.Empty : string.Join(" ", args);
        instance._lines.Add(line);
        Debug.Log(line);
    }

    public static void warning(string message)
    {
        instance._lines.Add(message);
        Debug.LogWarning(message);
    }

    public static void error(string message)
    {
        instance._lines.Add(message);
        Debug.LogError(message);
    }

    public void clear()
    {
        _lines.Clear();
    }

    /// <summary>
    /// Registers the handler of typed commands: args[0] is the command word, the rest its values.
    /// </summary>
    public static void setExecuteCommandCallback(Action<string[]> callback)
    {
        _executeCommandCallback = callback;
    }

    /// <summary>
    /// The console's own submit path (its input field calls it). A blank line is not handed on.
    /// </summary>
    public static void submit(string commandLine)
    {
        if (commandLine == null || _executeCommandCallback == null)
        {
            return;
        }

        string[] args = commandLine.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (args.Length == 0)
        {
            return;
        }

        _executeCommandCallback(args);
    }
}
