using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 言語テーブル（Resources/Localization、行は KEY,Japanese,English）
/// </summary>
public static class Localization
{
	public enum Langage
	{
		Japanese,
		English,
	}

	public static string language = Langage.Japanese.ToString();

	private static Dictionary<string, string[]> table;

	public static void Load()
	{
		table = new Dictionary<string, string[]>();
		TextAsset asset = Resources.Load<TextAsset>("Localization");
		if (asset == null)
		{
			return;
		}
		foreach (string line in asset.text.Replace("\r", string.Empty).Split('\n'))
		{
			// Only the first two commas split, so the English text may hold commas of its own.
			string[] values = line.Split(new[] { ',' }, 3);
			if (values.Length == 3)
			{
				table[values[0]] = new[] { values[1].Replace("\\n", "\n"), values[2].Replace("\\n", "\n") };
			}
		}
	}

	/// <summary>
	/// 現在の言語の文字列。テーブルに無ければキーそのもの
	/// </summary>
	public static string Get(string key)
	{
		if (table == null)
		{
			Load();
		}
		string[] values;
		if (!table.TryGetValue(key, out values))
		{
			return key;
		}
		return language == Langage.English.ToString() ? values[1] : values[0];
	}

	public static void ChangeLangage(Langage lang)
	{
		language = lang.ToString();
	}
}
