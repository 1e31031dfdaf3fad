using System.Collections.Generic;

/// <summary>
/// マスターデータ構築の共通インターフェース
/// </summary>
public interface IData<T>
{
	List<T> InitTableDataList();
}
