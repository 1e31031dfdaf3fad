/// <summary>
/// 課金アイテムの定義（ストアのSKUとショップのアイテムID）
/// </summary>
public class ItemData
{
	public string SKU;
	public int ID;

	public ItemData(string SKU, int ID, int value)
	{
		this.SKU = SKU;
		this.ID = ID;
	}
}
