namespace galrerel {
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using UnityEngine;

	/// <summary>
	/// Localised texts. A table is a TextAsset in Resources: a header line "KEY" followed by the
	/// language codes, then one line per key with its text in each language, separated by tabs.
	/// </summary>
	public static class Language {

		/// <summary>The language the texts are shown in.</summary>
		public class Locale {

			public Locale(string languageCode) {
				LanguageCode = languageCode;
			}

			/// <summary>Lower-case two-letter ISO 639-1 code.</summary>
			public string LanguageCode { get; private set; }
		}

		private const string DefaultTable = "Localization";

		private static Locale sCurrentLocale = null;
		private static Dictionary<string, string> sTexts = null;

		public static Locale currentLocale {
			get {
				if (sCurrentLocale == null) {
					Load(DefaultTable, null);
				}
				return sCurrentLocale;
			}
		}

		/// <summary>
		/// Loads a table in the given language; null (or a language the table lacks) means the
		/// system language, else the table's first language.
		/// </summary>
		public static void Load(string tableName, string languageCode) {
			sTexts = new Dictionary<string, string>();
			TextAsset asset = Resources.Load(tableName) as TextAsset;
			if (asset == null) {
				Debug.LogError("Language: table " + tableName + " not found");
				sCurrentLocale = new Locale(languageCode ?? "en");
				return;
			}

			string[] lines = asset.text.Replace("\r\n", "\n").Split('\n');
			string[] header = lines[0].Split('\t');
			List<string> codes = new List<string>();
			for (int i = 1; i < header.Length; i++) {
				codes.Add(header[i].Trim().ToLowerInvariant());
			}
			string systemCode = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
			int column = codes.IndexOf(languageCode ?? systemCode);
			if (column < 0) {
				column = codes.IndexOf(systemCode);
			}
			if (column < 0) {
				column = 0;
			}
			sCurrentLocale = new Locale(codes.Count > 0 ? codes[column] : "en");

			for (int i = 1; i < lines.Length; i++) {
				string[] cells = lines[i].Split('\t');
				if (cells.Length < 2 || cells[0].Length == 0) {
					continue;
				}
				string text = column + 1 < cells.Length && cells[column + 1].Length > 0 ? cells[column + 1] : cells[1];
				sTexts[cells[0]] = text.Replace("\\n", "\n");
			}
		}

		/// <summary>The text of a key; a text that is not a key comes back unchanged.</summary>
		public static string Get(string key) {
			if (sTexts == null) {
				Load(DefaultTable, null);
			}
			string text;
			if (key != null && sTexts.TryGetValue(key, out text)) {
				return text;
			}
			return key;
		}
	}
}
