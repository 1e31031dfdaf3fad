// The host: one builder a scene. Each creates what the scene holds in the game: the components of
// src/ with the fields the code reads set, and the handlers wired to named buttons (README lists them).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using uTools;

static class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene("Boot", () => Boot(true));
		Engine.RegisterScene("OutputFile", () => Boot(false));
		Engine.RegisterScene("Battle", Battle);
		Engine.RegisterScene("Town", Town);
		Engine.RegisterScene("Ending", Ending);
		Engine.RegisterScene("Manual", Manual);
		Engine.RegisterScene("Staff", Staff);
		Engine.RegisterScene("Samples", Samples);
	}

	/// <summary>The UI root: a screen-space canvas whose children are placed in screen pixels.</summary>
	static GameObject Canvas()
	{
		GameObject canvas = Ui.Node("Canvas");
		canvas.AddComponent<Canvas>();
		canvas.transform.localPosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
		return canvas;
	}

	/// <summary>A panel, hidden at first, that keeps touches from what lies under it while shown.</summary>
	static GameObject Cover(GameObject parent, string name)
	{
		GameObject cover = Ui.Node(name, parent, false);
		Host.Covers.Add(cover);
		return cover;
	}

	static List<Sprite> Sprites(string path, int count)
	{
		List<Sprite> list = new List<Sprite>();
		for (int i = 1; i <= count; i++) list.Add(Resources.Load<Sprite>(path + i.ToString("00")));
		return list;
	}

	/// <summary>Boot: the constants file and the master tables, then Battle. OutputFile: the same tables, then the export.</summary>
	static void Boot(bool boot)
	{
		GameObject canvas = Canvas();
		Ui.Add<DebugReadFile>(canvas, "DebugReadFile", "_text", Ui.Label(canvas, "Log"));
		if (boot) Ui.Node("BootLoadingManager", canvas).AddComponent<BootLoadingManager>();
		else Ui.Node("OutputFile", canvas).AddComponent<OutputFile>();
	}

	static void Battle()
	{
		GameObject managers = new GameObject("Managers");
		managers.AddComponent<ImageManager>();
		managers.AddComponent<AudioManager>();
		GameManager game = managers.AddComponent<GameManager>();
		managers.AddComponent<ConstGameData>();
		managers.AddComponent<DataManager>();
		managers.AddComponent<PaymentManager>();
		PaymentSegmentManager paymentSegments = Ui.Set(managers.AddComponent<PaymentSegmentManager>(), "PaymentSegList", new List<PaymentSegmentController>());
		managers.AddComponent<CharacterManager>();

		Camera main = Ui.Node("Main Camera").AddComponent<Camera>();
		main.transform.localPosition = new Vector3(0f, 1f, -10f);
		Camera effectCamera = Ui.Node("EffectCamera").AddComponent<Camera>();
		effectCamera.transform.localPosition = new Vector3(0f, 0f, -10f);
		Ui.Set(managers.AddComponent<CameraManager>(), "MainCamera", main, "UICamera", Ui.Node("UICamera").AddComponent<Camera>(), "EffectCamera", effectCamera);

		GameObject deploy = new GameObject("ModelDeploy");
		GameObject display = new GameObject("ModelDisplay");
		display.transform.SetParent(deploy.transform, false);
		Projector shadow = new GameObject("Shadow").AddComponent<Projector>();
		GameObject effects = new GameObject("Effects");
		Ui.Set(managers.AddComponent<BattleViewManager>(), "modelDeployGameObject", deploy);

		GameObject canvas = Canvas();
		BattleManager battle = managers.AddComponent<BattleManager>();
		Ui.Press(canvas, "TapArea", battle, "OnAttack");

		GameObject chest = Ui.Node("Chest", canvas);
		chest.transform.localPosition = new Vector3(0f, -200f, 0f);
		((RectTransform)chest.transform).sizeDelta = new Vector2(300f, 300f);
		Image chestImage = chest.AddComponent<Image>();
		chestImage.enabled = false;
		Button chestButton = chest.AddComponent<Button>();
		chestButton.interactable = false;
		BossDropController bossDrop = chest.AddComponent<BossDropController>();
		chestButton.onClick.AddPersistentListener(bossDrop, "OnClick");
		Ui.Set(bossDrop, "button", chestButton, "image", chestImage, "TreasureSprites", Sprites("TAP_UI/main/treasure_", 6),
			"ConstData", Resources.Load("Data/ConstGameData"), "ParticleMaterialList", Assets.Prefabs("Effect/TreasureOpen_1", "Effect/TreasureOpen_2", "Effect/TreasureOpen_3"),
			"PrefFlyWeapon", Assets.Prefab("FlyWeapon"), "PrefFlyText", Assets.Prefab("FlyText"), "animator", chest.AddComponent<Animator>());

		GameObject allyEffects = Ui.Node("AllyEffects", canvas);
		GameObject flyTexts = Ui.Node("FlyTexts", canvas);
		GameObject stage = Ui.Node("StageProgress", canvas);
		List<Image> stageDigits = new List<Image>(), stageMax = new List<Image>();
		for (int i = 1; i <= 3; i++) stageDigits.Add(Ui.Picture(stage, "Stage" + i));
		for (int i = 1; i <= 3; i++) stageMax.Add(Ui.Picture(stage, "Max" + i));
		Ui.Set(stage.AddComponent<StageProgressController>(), "imageList", stageDigits, "bottomNumList", stageMax);
		Ui.Set(managers.AddComponent<CommonViewManager>(), "allyEffectDisp", allyEffects, "prefAllyAttack", Assets.Prefab("AllyAttack"),
			"stageProgress", stage.GetComponent<StageProgressController>());
		Ui.Press(canvas, "BossButton", battle, "OnBossBattle");

		Story(canvas);
		Tabs(canvas, game, battle, paymentSegments);
		Skills(canvas);
		Menu(canvas, game, battle, paymentSegments);

		GameObject dontTouch = Cover(canvas, "DontTouch");
		Ui.Set(battle, "modelDeployGameObject", deploy, "modelDisplayGameObject", display, "bossDrop", bossDrop, "EffectCamera", effectCamera,
			"PrefFlyText", Assets.Prefab("FlyText"), "flyTextParent", flyTexts, "EffectParent", effects.transform,
			"PrefExprosionList", Assets.Prefabs("Effect/Explosion_1", "Effect/Explosion_2"), "PrefTapEffect", Assets.Prefab("Effect/TapEffect"),
			"PrefTapEffectSP", Assets.Prefab("Effect/TapEffectSP"), "PrefCoinPerticleList", Assets.Prefabs("Effect/Coin_1", "Effect/Coin_2", "Effect/Coin_3"),
			"ShadowObject", shadow, "DontTouch", dontTouch);

		GameObject tutorialCover = Cover(canvas, "TutorialDontTouch");
		GameObject tutorial = Cover(canvas, "TutorialPanel");
		TutorialManager tutorials = managers.AddComponent<TutorialManager>();
		Ui.Set(tutorials, "TutorialPanel", tutorial, "TutorialBG", Ui.Picture(tutorial, "TutorialImage"),
			"CloseButton", Ui.Press(tutorial, "TutorialClose", tutorials, "OnCloseButton"), "DontTouch", tutorialCover);
	}

	static void Story(GameObject canvas)
	{
		GameObject story = Ui.Node("Story", canvas);
		StoryManager manager = story.AddComponent<StoryManager>();
		Ui.Set(manager, "TextArea", Ui.Label(story, "Lyric"), "Attack", Ui.Label(story, "AttackHead"),
			"TapDamageHead", Ui.Label(story, "TapDamageHead"), "TapDamage", Ui.Label(story, "TapDamage"),
			"AllyDamageHead", Ui.Label(story, "AllyDamageHead"), "AllyDamage", Ui.Label(story, "AllyDamage"),
			"GoldHead", Ui.Label(story, "GoldHead"), "Gold", Ui.Label(story, "Gold"), "MatHead", Ui.Label(story, "MaterialHead"),
			"Mat", Ui.Label(story, "Material"), "OrbHead", Ui.Label(story, "MedalHead"), "Orb", Ui.Label(story, "Medal"),
			"tweenPos", Ui.Set(story.AddComponent<uTweenPosition>(), "from", new Vector3(0f, 700f, 0f), "to", new Vector3(0f, 300f, 0f)));
		story.transform.localPosition = new Vector3(0f, 700f, 0f);
		Ui.Press(canvas, "StoryToggle", manager, "OnClick");
	}

	static T Tab<T>(GameObject panel, string name, int segments, string row) where T : ChildTabManagerBase
	{
		GameObject tab = Ui.Node(name, panel, false);
		GameObject list = Ui.Node("List", tab);
		list.AddComponent<ScrollRect>();
		return Ui.Set(tab.AddComponent<T>(), "SegmentNum", segments, "Parent", list, "PrefSegment", row == null ? null : Assets.Prefab("UI/" + row));
	}

	static void Tabs(GameObject canvas, GameManager game, BattleManager battle, PaymentSegmentManager paymentSegments)
	{
		GameObject panel = Ui.Node("TabPanel", canvas);
		panel.transform.localPosition = new Vector3(0f, -1400f, 0f);
		WeaponTabManager weapon = Tab<WeaponTabManager>(panel, "TabWeapon", 0, null);
		GameObject w = weapon.gameObject;
		Ui.Set(weapon, "icon", Ui.Picture(w, "WeaponIcon"), "Name", Ui.Label(w, "WeaponName"), "Level", Ui.Label(w, "WeaponLevel"),
			"Damage", Ui.Label(w, "WeaponPower"), "Next", Ui.Label(w, "WeaponNext"));
		AllyTabManager ally = Tab<AllyTabManager>(panel, "TabAlly", 20, "AllyRow");
		SkillTabManager skill = Tab<SkillTabManager>(panel, "TabSkill", 5, "SkillRow");
		GameObject s = skill.gameObject;
		Ui.Set(skill, "PlayerText", Ui.Label(s, "PlayerStatus"), "PlayerLvUpBtn", Ui.Press(s, "PlayerLevelUp", skill, "OnLevelUP_Player"));
		Ui.Set(skill, "PlayerButtonText", Ui.Label(skill.GetComponentsInChildren<Button>(true)[0].gameObject, "Text"));
		OrbTabManager orb = Tab<OrbTabManager>(panel, "TabOrb", 6, "OrbRow");
		ShopTabManager shop = Tab<ShopTabManager>(panel, "TabShop", 14, "ShopRow");

		Image newIcon = Ui.Picture(canvas, "AllyNewIcon", "TAP_UI/main/icon_new");
		newIcon.enabled = false;
		TabManager tabs = Ui.Set(panel.AddComponent<TabManager>(), "TabWeapon", weapon.gameObject, "TabAlly", ally.gameObject,
			"TabSkill", skill.gameObject, "TabOrb", orb.gameObject, "TabShop", shop.gameObject, "NewIcon", newIcon,
			"tweenPos", Ui.Set(panel.AddComponent<uTweenPosition>(), "from", new Vector3(0f, -1400f, 0f), "to", new Vector3(0f, -600f, 0f)));
		string[] names = { "WeaponTab", "AllyTab", "SkillTab", "OrbTab", "ShopTab" };
		for (int i = 0; i < names.Length; i++) Ui.Press(canvas, names[i], tabs, "OnTapTabButton", i);

		GameObject abilities = Ui.Node("AbilityManager", canvas);
		GameObject popup = Cover(canvas, "AbilityPopup");
		GameObject list = Ui.Node("List", popup);
		Ui.Set(abilities.AddComponent<AbilityManager>(), "SegmentNum", 7, "Parent", list, "PrefSegment", Assets.Prefab("UI/AbilityRow"),
			"Popup", popup, "AllyIcon", Ui.Picture(popup, "AbilityAllyIcon"), "Description", Ui.Label(popup, "AbilityDescription"));
		Ui.Press(popup, "AbilityClose", popup, "SetActive", false);
	}

	static void Skills(GameObject canvas)
	{
		GameObject bar = Ui.Node("Skills", canvas);
		List<SkillController> skills = new List<SkillController>();
		for (int id = 1; id <= 5; id++)
		{
			Button button = Ui.Press(bar, "Skill" + id);
			Image image = button.gameObject.AddComponent<Image>();
			image.sprite = Resources.Load<Sprite>("TAP_UI/icon_Skill/icon_Skill_" + id);
			uTweenAlpha alpha = Ui.Set(button.gameObject.AddComponent<uTweenAlpha>(), "target", image);
			alpha.enabled = false;
			SkillController skill = Ui.Set(button.gameObject.AddComponent<SkillController>(), "Id", id, "button", button, "image", image,
				"CoolDownTimeText", Ui.Label(button.gameObject, "CoolDown"), "utAlpha", alpha);
			button.onClick.AddPersistentListener(skill, "OnClick");
			skills.Add(skill);
		}
		GameObject effect = Ui.Node("SkillEffect", canvas);
		CanvasGroup group = effect.AddComponent<CanvasGroup>();
		group.alpha = 0f;
		Ui.Set(bar.AddComponent<SkillManager>(), "SkillList", skills, "Effecter", group, "SkillEffect", effect.AddComponent<Image>(),
			"SkillEffectSprites", Sprites("TAP_UI/skill/skill_effect_", 5));
	}

	static void Menu(GameObject canvas, GameManager game, BattleManager battle, PaymentSegmentManager paymentSegments)
	{
		GameObject menu = Ui.Node("Menu", canvas);
		GameObject leaderboard = Ui.Node("Leaderboard", menu);
		LeaderBoardManager board = Ui.Set(leaderboard.AddComponent<LeaderBoardManager>(), "playservice", leaderboard.AddComponent<PlayServiceLB>(),
			"gamecenter", leaderboard.AddComponent<GameCenterLB>());
		Ui.Press(menu, "LeaderboardButton", board, "OnClick");
		Ui.Press(menu, "TownButton", game, "GotoScene", "Town");
		Ui.Press(menu, "ManualSceneButton", game, "GotoScene", "Manual");
		Ui.Press(menu, "StaffSceneButton", game, "GotoScene", "Staff");
		Ui.Press(menu, "DebugLevelUp", battle, "LevelUp", 1);
		foreach (char skill in "ABCDE") Ui.Press(menu, "DebugSkill" + skill, battle, "LevelUpSkill" + skill, 1);
		Ui.Press(menu, "DebugAddOrb", battle, "DebugAddOrb");
		Ui.Press(menu, "DebugAllAllyMaxLevel", game, "DebugGetAllAllyMaxLevel");
		Ui.Press(menu, "DebugResetPayment", paymentSegments, "DebugResetFlags");

		GameObject setting = Cover(canvas, "SettingWindow");
		SettingViewController settings = setting.AddComponent<SettingViewController>();
		GameObject manual = Cover(canvas, "ManualWindow");
		ManualViewController manualWindow = Ui.Set(manual.AddComponent<ManualViewController>(), "_closeButton", Ui.Press(manual, "ManualClose"),
			"_manualImage", Ui.Picture(manual, "ManualImage"));
		GameObject staff = Cover(canvas, "StaffWindow");
		StaffViewController staffWindow = Ui.Set(staff.AddComponent<StaffViewController>(), "_closeButton", Ui.Press(staff, "StaffClose"),
			"versionText", Ui.Label(staff, "Version", "Version 1.0"));
		GameObject record = Cover(canvas, "RecordWindow");
		RecordViewController recordWindow = Ui.Set(record.AddComponent<RecordViewController>(), "SegmentNum", 13, "Parent", Ui.Node("List", record),
			"PrefSegment", Assets.Prefab("UI/RecordRow"), "_closeButton", Ui.Press(record, "RecordClose"));

		Ui.Set(settings, "_bgmOnButton", Ui.Press(setting, "BgmOn"), "_bgmOffButton", Ui.Press(setting, "BgmOff"),
			"_seOnButton", Ui.Press(setting, "SeOn"), "_seOffButton", Ui.Press(setting, "SeOff"),
			"_langEngButton", Ui.Press(setting, "LangEnglish"), "_langJpButton", Ui.Press(setting, "LangJapanese"),
			"_manualButton", Ui.Press(setting, "ManualButton"), "_creditButton", Ui.Press(setting, "CreditButton"),
			"_recordButton", Ui.Press(setting, "RecordButton"), "_closeButton", Ui.Press(setting, "SettingClose"),
			"_RestoreButton", Ui.Press(setting, "RestoreButton"), "_debugAddGold", Ui.Press(setting, "DebugAddGold"),
			"_debugAddMaterial", Ui.Press(setting, "DebugAddMedal"), "_debugGetAllWeapon", Ui.Press(setting, "DebugAllWeapon"),
			"_debugAllAllyMaxLevel", Ui.Press(setting, "DebugAllAlly"),
			"_manualWindow", manualWindow, "_staffWindow", staffWindow, "_recordWindow", recordWindow);
		Ui.Press(menu, "SettingButton", settings, "OpenWindow");
	}

	static void Town()
	{
		GameObject canvas = Canvas();
		Ui.Node("TownManager", canvas).AddComponent<TownManager>();
		GameObject result = Ui.Node("Result", canvas);
		ResultStateManager manager = Ui.Set(result.AddComponent<ResultStateManager>(), "Talk", Ui.Label(result, "Talk"));
		ResultType[] types = { ResultType.ALLY, ResultType.GOLD, ResultType.WEAPON, ResultType.STAGE, ResultType.ALL };
		for (int i = 0; i < types.Length; i++)
		{
			GameObject row = Ui.Node("Result" + types[i], result);
			Text medal = Ui.Label(row, "Medal");
			medal.enabled = false;
			Ui.Set(row.AddComponent<ResultSegmentController>(), "Id", i + 1, "rType", types[i], "medalText", medal);
		}
		Ui.Press(canvas, "TapArea", manager, "OnTap");
		Ui.Press(canvas, "BattleButton", canvas.GetComponentsInChildren<TownManager>()[0], "OnGoToBattle");
	}

	static void Ending()
	{
		GameObject canvas = Canvas();
		EndingManager ending = canvas.AddComponent<EndingManager>();
		Button next = Ui.Press(canvas, "EndingNext", ending, "OnClick");
		Button battle = Ui.Press(canvas, "EndingBattle", ending, "OnGotoBattle");
		battle.gameObject.SetActive(false);
		Ui.Set(ending, "_image", Ui.Picture(canvas, "EndingImage"), "GotoBattleButton", battle.gameObject, "NextButton", next.gameObject);
	}

	static void Manual()
	{
		GameObject canvas = Canvas();
		Ui.Set(canvas.AddComponent<ManualSceneManager>(), "gotoBattleButton", Ui.Press(canvas, "BackButton"),
			"_englishImage", Ui.Picture(canvas, "ManualEnglish", "TAP_UI/menu_Setting/setting_manual01 e").gameObject,
			"_japaneseImage", Ui.Picture(canvas, "ManualJapanese", "TAP_UI/menu_Setting/setting_manual01").gameObject);
	}

	static void Staff()
	{
		GameObject canvas = Canvas();
		Ui.Set(canvas.AddComponent<StaffSceneManager>(), "gotoBattleButton", Ui.Press(canvas, "BackButton"),
			"versionText", Ui.Label(canvas, "Version", "Version 1.0"));
	}

	/// <summary>One short example of the screen helpers; SamplesReport writes what they did into Texts.</summary>
	static void Samples()
	{
		Ui.Node("Main Camera").AddComponent<Camera>().transform.localPosition = new Vector3(0f, 0f, -10f);
		GameObject canvas = Canvas();
		GameObject placed = new GameObject("Placed");
		foreach (ScreenPosition position in System.Enum.GetValues(typeof(ScreenPosition)))
			new GameObject(position.ToString()).transform.SetParent(placed.transform, false);

		GameObject scaled = Ui.Node("Scaled", canvas);
		((RectTransform)scaled.transform).sizeDelta = new Vector2(200f, 100f);
		Ui.Set(scaled.AddComponent<XScaleModifayer>(), "XMaxSize", 50f, "calulateStartOnly", true);

		GameObject bar = new GameObject("StatusBar");
		Ui.Set(bar.AddComponent<SA_StatusBar>(), "title", Ui.Node("Title", bar).AddComponent<TextMesh>(), "shadow", Ui.Node("Shadow", bar).AddComponent<TextMesh>());
		GameObject quad = new GameObject("Quad");
		quad.AddComponent<Renderer>();
		quad.AddComponent<SA_Texture>();
		Ui.Set(canvas.AddComponent<SamplesReport>(), "placed", placed, "scaled", scaled, "texture", quad.GetComponent<SA_Texture>(), "report", canvas);
	}
}
