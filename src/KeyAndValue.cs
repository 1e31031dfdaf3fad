/*
 * A serializable key and value pair; TableBase reads and writes its public fields.
 */
namespace Serialize
{
	/// <summary>
	/// TableBaseのリストの一要素
	/// </summary>
	[System.Serializable]
	public class KeyAndValue<TKey, TValue>
	{
		public TKey Key;
		public TValue Value;
	}
}
