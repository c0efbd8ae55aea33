// Stand-in for SmartLocalization's LanguageManager: reads Localization/<code> through Resources.Load,
// one key=value a line; starts in English, keeps the current language when a code has no file.
using System.Collections.Generic;
using UnityEngine;

namespace SmartLocalization
{
	public class LanguageManager
	{
		internal static LanguageManager instance;
		public static LanguageManager Instance => instance ?? (instance = new LanguageManager());

		Dictionary<string, string> texts;

		LanguageManager() { ChangeLanguage("en"); }

		public void ChangeLanguage(string code)
		{
			TextAsset file = Resources.Load("Localization/" + code) as TextAsset;
			if (file == null) return;
			texts = new Dictionary<string, string>();
			foreach (string line in file.text.Split('\n'))
			{
				int i = line.IndexOf('=');
				if (i > 0) texts[line.Substring(0, i)] = line.Substring(i + 1).TrimEnd('\r').Replace("\\n", "\n");
			}
		}

		public string GetTextValue(string key) => texts != null && texts.TryGetValue(key, out string v) ? v : null;
	}
}
