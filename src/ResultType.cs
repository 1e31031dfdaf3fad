/// <summary>
/// 町の結果画面の項目
/// </summary>
public enum ResultType
{
	ALLY,
	GOLD,
	WEAPON,
	STAGE,
	ALL,
}
