using System.Collections.Generic;
using UnityEngine;

namespace branoren
{
	/// <summary>
	/// Localized strings from Resources/Locale/&lt;locale&gt;.txt: one key=value a line; blank lines
	/// and lines starting with '#' are skipped; "\n" in a value stands for a line break.
	/// </summary>
	public static class LocaleManager
	{
		private const string DEFAULT_LOCALE = "en";

		private static string _locale = null;
		private static Dictionary<string, string> _strings = null;

		/// <summary>
		/// Setting a locale loads its strings.
		/// </summary>
		public static string locale
		{
			get { return _locale; }
			set
			{
				_locale = value;
				_strings = load(value);
			}
		}

		/// <summary>
		/// The text for key; strings are loaded with "en" when no locale was set. With multiline the
		/// "\n" escapes become line breaks, without it spaces. A missing key logs a warning and gives
		/// the key itself.
		/// </summary>
		public static string getString(string key, bool multiline = false)
		{
			if(_strings == null)
			{
				locale = DEFAULT_LOCALE;
			}

			string text;
			if(key == null || !_strings.TryGetValue(key, out text))
			{
				Debug.LogWarning("LocaleManager: no string \"" + key + "\" in locale \"" + _locale + "\"");
				return key;
			}

			return text.Replace("\\n", multiline ? "\n" : " ");
		}

		private static Dictionary<string, string> load(string localeCode)
		{
			Dictionary<string, string> strings = new Dictionary<string, string>();

			TextAsset asset = Resources.Load<TextAsset>("Locale/" + localeCode);
			if(asset == null)
			{
				Debug.LogWarning("LocaleManager: locale \"" + localeCode + "\" was not found");
				return strings;
			}

			string[] lines = asset.text.Split('\n');
			foreach(string rawLine in lines)
			{
				string line = rawLine.Trim();
				if(line.Length == 0 || line.StartsWith("#"))
				{
					continue;
				}

				int separator = line.IndexOf('=');
				if(separator <= 0)
				{
					Debug.LogWarning("LocaleManager: line without a key in locale \"" + localeCode + "\": " + line);
					continue;
				}

				strings[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
			}

			return strings;
		}
	}
}
