using System.IO;
using UnityEngine;

/// <summary>
/// 定数ファイルの読み込み
/// </summary>
public static class ExternalFile
{
	/// <summary>
	/// Application.dataPath 以下のファイルの中身。fileName が null なら ConstGameData.csv。無ければ null
	/// </summary>
	public static string ReadFile(string fileName)
	{
		string path = Path.Combine(Application.dataPath, fileName ?? "ConstGameData.csv");
		if (!File.Exists(path))
		{
			return null;
		}
		return File.ReadAllText(path);
	}
}
