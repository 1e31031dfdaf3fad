// The host: the project's assets that the code loads or instantiates: the constants asset, the
// prefabs, and blank sprites under the names ImageManager looks for (the game's art is missing).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

static class Assets
{
	public static void Register()
	{
		Engine.RegisterAsset("Data/ConstGameData", ScriptableObject.CreateInstance<ConstGameDataObject>());
		for (int i = 1; i <= 20; i++)
		{
			GameObject eff = Ui.Node("AllyEff_" + i.ToString("00"));
			eff.AddComponent<Image>();
			eff.AddComponent<AllyEffectController>();
			Engine.RegisterAsset("Prefabs/AllyEff/" + eff.name, eff);
		}
		GameObject attack = Ui.Node("AllyAttack");
		attack.AddComponent<Image>();
		attack.AddComponent<AllyAttackController>();
		Engine.RegisterAsset("Prefabs/AllyAttack", attack);
		Engine.RegisterAsset("Prefabs/FlyText", Ui.Node("FlyText").AddComponent<FlyTextControl>().gameObject);
		GameObject weapon = Ui.Node("FlyWeapon");
		weapon.AddComponent<Image>();
		weapon.AddComponent<FlyWeaponIcon>();
		Engine.RegisterAsset("Prefabs/FlyWeapon", weapon);
		foreach (string name in new[] { "TapEffect", "TapEffectSP", "Explosion_1", "Explosion_2", "Coin_1", "Coin_2", "Coin_3", "TreasureOpen_1", "TreasureOpen_2", "TreasureOpen_3" })
			Engine.RegisterAsset("Prefabs/Effect/" + name, new GameObject(name));
		Rows();
		Sprites();
	}

	public static GameObject Prefab(string name) { return (GameObject)Resources.Load("Prefabs/" + name); }
	public static List<GameObject> Prefabs(params string[] names) { return new List<string>(names).ConvertAll(Prefab); }

	static List<T> Many<T>(GameObject parent, string name, int count) where T : Component
	{
		List<T> list = new List<T>();
		for (int i = 1; i <= count; i++) list.Add(Ui.Node(name + i, parent).AddComponent<T>());
		return list;
	}

	/// <summary>The rows that the tab managers and the records window generate.</summary>
	static void Rows()
	{
		UGuiLongPress press;
		GameObject row = Ui.Node("AllyRow");
		AllySegmentController ally = row.AddComponent<AllySegmentController>();
		Image icon = Ui.Picture(row, "AllyIcon");
		icon.gameObject.AddComponent<Button>().onClick.AddPersistentListener(ally, "OnAbilityClick");
		Ui.Set(ally, "icon", icon, "Name", Ui.Label(row, "Name"), "Level", Ui.Label(row, "Level"), "Damage", Ui.Label(row, "Damage"),
			"LevelUPButton", Ui.LongPress(row, "AllyLevelUp", out press), "LongPress", press,
			"buttonText", Ui.Label(press.gameObject, "Text"), "abilityList", Many<Image>(row, "Ability", 7));
		Engine.RegisterAsset("Prefabs/UI/AllyRow", row);

		row = Ui.Node("AbilityRow");
		Ui.Set(row.AddComponent<AbilitySegmentController>(), "icon", Ui.Picture(row, "Icon"), "Name", Ui.Label(row, "Name"), "Damage", Ui.Label(row, "Info"));
		Engine.RegisterAsset("Prefabs/UI/AbilityRow", row);

		row = Ui.Node("SkillRow");
		Ui.Set(row.AddComponent<SkillSegmentController>(), "icon", Ui.Picture(row, "Icon"), "Name", Ui.Label(row, "Name"), "Level", Ui.Label(row, "Level"),
			"Damage", Ui.Label(row, "Effect"), "Explanation2", Ui.Label(row, "Info"),
			"LevelUPButton", Ui.LongPress(row, "SkillLevelUp", out press), "LongPress", press, "buttonText", Ui.Label(press.gameObject, "Text"));
		Engine.RegisterAsset("Prefabs/UI/SkillRow", row);

		row = Ui.Node("OrbRow");
		Ui.Set(row.AddComponent<OrbSegmentController>(), "icon", Ui.Picture(row, "Icon"), "Name", Ui.Label(row, "Name"), "Level", Ui.Label(row, "Level"),
			"Damage", Ui.Label(row, "Info"), "LevelUPButton", Ui.LongPress(row, "OrbLevelUp", out press), "LongPress", press, "buttonText", Ui.Label(press.gameObject, "Text"));
		Engine.RegisterAsset("Prefabs/UI/OrbRow", row);

		row = Ui.Node("ShopRow");
		Ui.Set(row.AddComponent<PaymentSegmentController>(), "icon", Ui.Picture(row, "Icon"), "Name", Ui.Label(row, "Name"), "Damage", Ui.Label(row, "Info"),
			"button", Ui.LongPress(row, "ShopBuy", out press), "LongPress", press, "buttonText", Ui.Label(press.gameObject, "Text"));
		Engine.RegisterAsset("Prefabs/UI/ShopRow", row);

		row = Ui.Node("RecordRow");
		Ui.Set(row.AddComponent<RecordSegmentController>(), "Icon", Ui.Picture(row, "Icon"), "Title", Ui.Label(row, "Title"), "Value", Ui.Label(row, "Value"));
		Engine.RegisterAsset("Prefabs/UI/RecordRow", row);
	}

	/// <summary>Blank sprites named as ImageManager expects in the folders it loads whole.</summary>
	static void Sprites()
	{
		List<string> names = new List<string>();
		foreach (string tail in new[] { "_r", "_w", "_y", "_bl" })
		{
			for (int i = 0; i <= 9; i++) names.Add("text/" + i + tail);
			for (char c = 'a'; c <= 'z'; c++) names.Add("text/" + c + tail);
			foreach (string s in new[] { "period", "kl", "ml", "bl", "tl" }) names.Add("text/" + s + tail);
		}
		for (int i = 0; i <= 11; i++) names.Add("text/" + i + "_b");
		for (int i = 0; i <= 30; i++) names.Add("icon_weapon/icon_Weapon_" + i.ToString("00"));
		for (int i = 1; i <= 30; i++) names.Add("icon_weapon/icon_Weapon_" + i.ToString("00") + "b");
		for (int i = 1; i <= 20; i++) names.Add("icon_Ally/icon_Ally_" + i.ToString("00"));
		foreach (string s in new[] { "OA_001", "OB_001", "OC_001", "OC_002", "OC_003", "OC_004", "OD_001", "NOA_001", "NOB_001", "NOC_001",
			"KOA_001", "KOB_001", "KOB_002", "KOB_003", "KOC_001", "KOC_002", "KOD_001", "KOD_002", "KOD_003", "KOE_001" })
			names.Add("icon_Orb/" + s);
		for (int i = 1; i <= 13; i++) names.Add("icon_Record/record_icon_" + i.ToString("000"));
		foreach (string path in names)
			Engine.RegisterAsset("TAP_UI/" + path, new Sprite { name = path.Substring(path.IndexOf('/') + 1) });
	}
}
