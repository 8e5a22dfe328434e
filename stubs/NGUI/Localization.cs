// Stand-in for NGUI's Localization: keys looked up in Resources/Localization.csv (header `KEY,English,...`).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public static class Localization
{
	static string mLanguage = "English";
	static string[] mLanguages;
	static Dictionary<string, List<string>> mDict;

	public static string language { get { return mLanguage; } set { mLanguage = value; } }

	public static string[] knownLanguages { get { Load(); return mLanguages; } }

	public static bool Exists(string key) { Load(); return mDict.ContainsKey(key); }

	// The current language's text, the English text when the language has no column or an empty cell, or the key itself when missing.
	public static string Get(string key)
	{
		Load();
		List<string> row;
		if (key == null || !mDict.TryGetValue(key, out row)) return key;
		int i = Array.IndexOf(mLanguages, mLanguage) + 1, e = Array.IndexOf(mLanguages, "English") + 1;
		if (i > 0 && i < row.Count && row[i].Length > 0) return row[i];
		return e > 0 && e < row.Count ? row[e] : key;
	}

	static void Load()
	{
		if (mDict != null) return;
		TextAsset ta = Resources.Load("Localization", typeof(TextAsset)) as TextAsset;
		string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization.csv");
		string text = ta != null ? ta.text : File.Exists(path) ? File.ReadAllText(path) : "";
		List<List<string>> rows = ParseCsv(text.TrimStart('\uFEFF'));
		mDict = new Dictionary<string, List<string>>();
		mLanguages = rows.Count > 0 ? rows[0].GetRange(1, rows[0].Count - 1).ToArray() : new string[0];
		for (int r = 1; r < rows.Count; r++)
			if (rows[r][0].Length > 0) mDict[rows[r][0]] = rows[r];
	}

	// Fields split by commas, rows by line ends; quoted fields may hold commas, line ends and "" for a quote.
	static List<List<string>> ParseCsv(string s)
	{
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder sb = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < s.Length; i++)
		{
			char c = s[i];
			if (quoted)
			{
				if (c != '"') sb.Append(c);
				else if (i + 1 < s.Length && s[i + 1] == '"') { sb.Append('"'); i++; }
				else quoted = false;
			}
			else if (c == '"') quoted = true;
			else if (c == ',') { row.Add(sb.ToString()); sb.Clear(); }
			else if (c == '\n' || c == '\r')
			{
				if (c == '\r' && i + 1 < s.Length && s[i + 1] == '\n') i++;
				row.Add(sb.ToString()); sb.Clear();
				rows.Add(row); row = new List<string>();
			}
			else sb.Append(c);
		}
		if (sb.Length > 0 || row.Count > 0) { row.Add(sb.ToString()); rows.Add(row); }
		return rows;
	}
}
