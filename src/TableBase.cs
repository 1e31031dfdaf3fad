/*
 * Treats a serializable list of pairs as a dictionary that is built the first time GetTable is
 * called. Changes reach only the dictionary until Apply copies it back into the list. When a key
 * appears twice in the list, the later pair wins.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Serialize
{
	/// <summary>
	/// シリアライズできるキーと値のリストを辞書として扱う
	/// </summary>
	[System.Serializable]
	public class TableBase<TKey, TValue, TPair> where TPair : KeyAndValue<TKey, TValue>, new()
	{
		[SerializeField]
		private List<TPair> list = new List<TPair>();
		private Dictionary<TKey, TValue> table;

		public Dictionary<TKey, TValue> GetTable()
		{
			if (table == null)
			{
				table = new Dictionary<TKey, TValue>();
				foreach (TPair pair in list)
				{
					table[pair.Key] = pair.Value;
				}
			}
			return table;
		}

		public void SetValue(TKey key, TValue value)
		{
			GetTable()[key] = value;
		}

		/// <summary>
		/// 辞書の内容をシリアライズ用のリストに書き戻す
		/// </summary>
		public void Apply()
		{
			list.Clear();
			foreach (KeyValuePair<TKey, TValue> pair in GetTable())
			{
				list.Add(new TPair { Key = pair.Key, Value = pair.Value });
			}
		}
	}
}
