using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 重み付き抽選
/// </summary>
public static class Lottery
{
	/// <summary>
	/// Index i comes with probability weights[i] / sum; -1 when every weight is 0.
	/// </summary>
	public static int Lot(List<int> weights)
	{
		int value = UnityEngine.Random.Range(0, weights.Sum());
		for (int i = 0; i < weights.Count; i++)
		{
			if (value < weights[i])
			{
				return i;
			}
			value -= weights[i];
		}
		return -1;
	}
}
