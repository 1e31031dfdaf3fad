/*
 * Drives the battle screen: it shows one enemy model at a time, turns taps into damage, effects
 * and flying numbers, and swaps in the next enemy when one dies. Control runs in a loop:
 * CharacterChange places the model GameManager picks and scales it, Attack or Update sees the dead
 * flag and calls DeadMonster, which scatters the parts and starts NextMonsterWait, and that
 * advances the count and reloads through CharacterChangeInit. The fields currentCharacterData,
 * IsMonsterMoving and WaitingNextMonster, together with GameManager's isTapEnable flag, gate taps
 * and buttons between these steps. A zako count of 11 marks a boss, which gets a timer that sends
 * play back to normal enemies when it runs out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class BattleManager : Singleton<BattleManager>
{
	// 現在のキャラクターマネージャー
	private CharacterTmp currentCharacterData;
    /// <summary>
    /// Seconds left to beat the current boss; SetBossTime fills it and Update counts it down in
    /// real time, calling ReturnZako when it reaches zero.
    /// </summary>
    public float BossTime { get; private set; }

	[SerializeField]
	private GameObject modelDeployGameObject;

	[SerializeField]
	private GameObject modelDisplayGameObject;

	[SerializeField]
	private BossDropController bossDrop;

	public Text _debugStageLog;

	// Canvas
	public Canvas _topCanvas;

	[SerializeField]
	private Camera EffectCamera;

	[SerializeField]
	private GameObject PrefFlyText;

	[SerializeField]
	private GameObject flyTextParent;

	[SerializeField]
	private Transform EffectParent;

	[SerializeField]
	private List<GameObject> PrefExprosionList;

	[SerializeField]
	private GameObject PrefTapEffect;

	[SerializeField]
	private GameObject PrefTapEffectSP;

	[SerializeField]
	private List<GameObject> PrefCoinPerticleList;

	[SerializeField]
	private UnityEngine.Projector ShadowObject;

	[SerializeField]
	private GameObject DontTouch;

	// default shadow settings
	private float ShadowBaseFOV;

	/// <summary>
	/// True only for the 0.2 second pause in NextMonsterWait; OnBossBattle checks it to cancel a
	/// pending rematch instead of reloading.
	/// </summary>
	private bool WaitingNextMonster;
	/// <summary>
	/// True from Awake until CharacterChange takes the first enemy, so RefreshEnemyModel does
	/// nothing before any model exists.
	/// </summary>
	private bool WaitingPopMonster;
	/// <summary>
	/// True while CharacterMoveAction plays the entry motion; Attack ends its hit loop and
	/// OnBossBattle ignores presses while it is set.
	/// </summary>
	private bool IsMonsterMoving;

	/// <summary>
	/// Real-time clock reading from the previous frame; zero means it has not been read yet, see
	/// CalcRealDeltaTime.
	/// </summary>
	float lastRealTime;
	float realDeltaTime;


	private void Awake ()
	{
		WaitingPopMonster = true;
		GameManager.getInstance().InitAnyData(this);

		// スキル2のダメージ演出コールバックを直接持たせてます。
		GameManager._skill02DamageCallback = Skill2DamageEffect;
		PaymentManager.Instance.Setup(DontTouch);
	}


	/// <summary>
	/// [デバッグ機能]レベルアップ
	/// 
	/// NumberValue異常値によるもの.
	/// レベルアップさせるとNumberValueによるぶっ壊れが起こってるので.
	/// </summary>
	/// <param name="levelUpCount">Level up count.</param>
	public void LevelUp (int levelUpCount)
	{
		GameManager.getInstance().LevelUpPlayer(levelUpCount);
	}

	/// <summary>
	/// [デバッグ機能]スキルのレベルアップ.
	/// </summary>
	/// <param name="levelUpCount">Level up count.</param>
	public void LevelUpSkillA (int levelUpCount)
	{
		GameManager.getInstance().LevelUpPlayerSkill(PlayerSkillDataMaster.SKILLTYPE.A, levelUpCount);
	}

	/// <summary>
	/// [デバッグ機能]スキルのレベルアップ.
	/// </summary>
	/// <param name="levelUpCount">Level up count.</param>
	public void LevelUpSkillB (int levelUpCount)
	{
		GameManager.getInstance().LevelUpPlayerSkill(PlayerSkillDataMaster.SKILLTYPE.B, levelUpCount);
	}

	/// <summary>
	/// [デバッグ機能]スキルのレベルアップ.
	/// </summary>
	/// <param name="levelUpCount">Level up count.</param>
	public void LevelUpSkillC (int levelUpCount)
	{
		GameManager.getInstance().LevelUpPlayerSkill(PlayerSkillDataMaster.SKILLTYPE.C, levelUpCount);
	}

	public void LevelUpSkillD (int levelUpCount)
	{
		GameManager.getInstance().LevelUpPlayerSkill(PlayerSkillDataMaster.SKILLTYPE.D, levelUpCount);
	}

	public void LevelUpSkillE (int levelUpCount)
	{
		GameManager.getInstance().LevelUpPlayerSkill(PlayerSkillDataMaster.SKILLTYPE.E, levelUpCount);
	}


	/// <summary>
	/// [デバッグ機能]チケットを得る
	/// </summary>
	public void DebugAddOrb ()
	{
		GameManager.getInstance().DebugAddOrb();
	}


	private void Start ()
	{
		WaitingNextMonster = false;
		IsMonsterMoving = false;
		// A strong pull, 75 instead of Unity's default 9.81, so the parts thrown by DeadMonster
		// drop back quickly.
		Physics.gravity = Vector3.down * 75;

		Application.backgroundLoadingPriority = ThreadPriority.Low;
		Application.targetFrameRate = 30;

		AudioManager.getInstance().BGMPreLoadOnPlay(AudioManager.BGMList.theme);

		// Captured before any scaling so Update can narrow the projector's field of view relative
		// to this base.
		ShadowBaseFOV = ShadowObject.fieldOfView;

		Init();
	}


	private void Init ()
	{
		// マスターに従ってオブジェクトを配置する
		CharacterManager.Instance.ModelPreloadSplit();
		StartCoroutine(CharacterChange());
	}

	private IEnumerator CharacterChangeInit ()
	{
		// ボスだったら、ソケット毎にロードして時間軸を分ける - FPS対策.
		if(GameManager._enemyStatus._zakoCount == 1 && GameManager._enemyStatus._stageCount % 5 == 1)
		{
			// Taken on the first enemy of stages 1, 6, 11 and so on (stage count mod 5 is 1),
			// waiting 0.4 seconds before preloading the next models.
			yield return new WaitForSeconds(0.4f);	// 破壊された後
			CharacterManager.Instance.ModelPreloadSplit();
		}
		StartCoroutine(CharacterChange());
	}

	private IEnumerator CharacterChange ()
	{
		// 初期処理終了するまで待機
		while(GameManager.getInstance().isInitEnd)
		{
			yield return new WaitForEndOfFrame();
		}

		// Takes the next enemy from GameManager; once WaitingPopMonster is cleared below,
		// RefreshEnemyModel may act.
		currentCharacterData = GameManager.getInstance().ChangeEnemy();

		//初期化終了
		WaitingPopMonster = false;

		// 表示用オブジェクトの設定
		currentCharacterData._modelRoot.transform.parent = modelDisplayGameObject.transform;
		// Local placement is reset so the model sits exactly at the display anchor.
		currentCharacterData._modelRoot.transform.localPosition = Vector3.zero;
		currentCharacterData._modelRoot.transform.localRotation = Quaternion.Euler(Vector3.zero);

		// 生成
		StartCoroutine(CharacterMoveAction(currentCharacterData));

		// スケールアップ
		float scale = 1;
		// Size comes from the stage band and whether this is the boss (zako count 11): stage 450
		// gives 1.6 for the boss and 1.3 otherwise, while stages above 999 keep 1.
		if(GameManager._enemyStatus._stageCount <= 300) {
			if(GameManager._enemyStatus._zakoCount == 11) {
				scale = 1.4f;
			} else {
				scale = 1;
			}
		} else if(GameManager._enemyStatus._stageCount <= 600) {
			if(GameManager._enemyStatus._zakoCount == 11) {
				scale = 1.6f;
			} else {
				scale = 1.3f;
			}
		} else if(GameManager._enemyStatus._stageCount <= 900) {
			if(GameManager._enemyStatus._zakoCount == 11) {
				scale = 1.8f;
			} else {
				scale = 1.5f;
			}
		} else if(GameManager._enemyStatus._stageCount <= 999) {
			if(GameManager._enemyStatus._zakoCount == 11) {
				scale = 2;
			} else {
				scale = 1.6f;
			}
		}
		// Runs as a coroutine because it must wait for the model's children to exist.
		StartCoroutine(CharacterSizeUp(scale));
	}

	void OnApplicationPause (bool pauseStatus)
	{
		// On resume while _isRetireBoss is set, the same scale table as in CharacterChange is
		// applied again.
		if (pauseStatus == false && GameManager._enemyStatus._isRetireBoss == true)
		{
			float scale = 1;
			if(GameManager._enemyStatus._stageCount <= 300) {
				if(GameManager._enemyStatus._zakoCount == 11) {
					scale = 1.4f;
				} else {
					scale = 1;
				}
			} else if(GameManager._enemyStatus._stageCount <= 600) {
				if(GameManager._enemyStatus._zakoCount == 11) {
					scale = 1.6f;
				} else {
					scale = 1.3f;
				}
			} else if(GameManager._enemyStatus._stageCount <= 900) {
				if(GameManager._enemyStatus._zakoCount == 11) {
					scale = 1.8f;
				} else {
					scale = 1.5f;
				}
			} else if(GameManager._enemyStatus._stageCount <= 999) {
				if(GameManager._enemyStatus._zakoCount == 11) {
					scale = 2;
				} else {
					scale = 1.6f;
				}
			}
			StartCoroutine(CharacterSizeUp(scale));
		}
	}

	private IEnumerator CharacterSizeUp (float size)
	{
		// Waits for a current enemy, then for its model to have children, before scaling anything.
		while(currentCharacterData == null)
		{
			yield return null;
		}

		while(currentCharacterData._modelRoot.transform.childCount == 0)
		{
			yield return null;
		}

		// Scales only transforms whose parent has the root's name, i.e. the first level under the
		// model root; GetCurrentMonsterScale reads the same set back.
		foreach(var trf in currentCharacterData._modelRoot.transform.GetComponentsInChildren<Transform>().Where(c => c.parent.name == currentCharacterData._modelRoot.name))
		{
			trf.localScale = Vector3.one * size;
		}

		// スケールアップ後に、シャドウON
		ShadowObject.gameObject.SetActive(true);

		// Tutorial checks run only after the model is sized and its shadow is on.
		BattleStartTutorial();
	}

	/// <summary>
	/// バトル開始時のチュートリアルトリガー検出.
	/// </summary>
	private void BattleStartTutorial ()
	{
		TutorialManager.Instance.Execute(TutorialFlag.TUTORIAL_TYPE.START);

		// スキル実装のお知らせ
		if(GameManager._playerStatus._playerData._level >= 10)
		{
			TutorialManager.Instance.Execute(TutorialFlag.TUTORIAL_TYPE.SKILL_UNLOCK);
		}

		// 10階のお知らせ
		if(GameManager._enemyStatus._stageCount >= 10)
		{
			TutorialManager.Instance.Execute(TutorialFlag.TUTORIAL_TYPE.STAGE10);
		}

		// 町へのお知らせ
		if(GameManager._playerStatus._playerData._level >= 100)
		{
			TutorialManager.Instance.Execute(TutorialFlag.TUTORIAL_TYPE.GOTO_TOWN);
		}

		// 町からのお知らせ
		if(GameManager._enemyStatus._stageCount == 1 && GameManager._enemyStatus._zakoCount == 1 && GameManager._systemStatus._orb.CompareIsLess(new NumberValue(1f)) == false)
		{
			// Fires on stage 1, enemy 1, when the orb count is not below 1.
			TutorialManager.Instance.Execute(TutorialFlag.TUTORIAL_TYPE.FROM_TOWN);
		}
	}

	private IEnumerator CharacterMoveAction(CharacterTmp tmp)
	{
		// Taps are enabled again only at the end of this 0.5 second entry motion.
		IsMonsterMoving = true;

		tmp.Move();

		yield return new WaitForSeconds(0.5f);

		// The model may have been destroyed during the wait, for instance by ReturnZako, so Wait
		// is skipped then.
		if(tmp._modelRoot != null)
		{
			tmp.Wait();
		}

		GameManager.getInstance().isTapEnable = true;
		IsMonsterMoving = false;
	}

	/// <summary>
	/// Handles a kill: frees every rigidbody in the model to fly off, plays an explosion and coin
	/// burst, destroys the model after 2 seconds, and clears currentCharacterData so this runs once
	/// per enemy before NextMonsterWait loads the next.
	/// </summary>
	private void DeadMonster (CharacterTmp tmpCharacterData, CharacterTmp.TouchArea touchArea)
	{
		AudioManager.getInstance().PlaySE(AudioManager.SEList.exp);

		// 死んだ場合
		tmpCharacterData.RemoveITween();

		// タッチ位置に応じてパーツを飛ばす.
		foreach(var child in tmpCharacterData._modelRoot.transform.GetComponentsInChildren<Rigidbody>())
		{
			child.useGravity = true;
			child.isKinematic = false;

			// 飛ばす位置.
			if(touchArea == CharacterTmp.TouchArea.Left)
			{
				child.AddForce(UnityEngine.Random.Range(-8.0f, 2.0f), UnityEngine.Random.Range(20.0f, 30.0f), UnityEngine.Random.Range(-5.0f, -3.0f), ForceMode.VelocityChange);
			}
			else if(touchArea == CharacterTmp.TouchArea.Right)
			{
				child.AddForce(UnityEngine.Random.Range(-2.0f, 8.0f), UnityEngine.Random.Range(20.0f, 30.0f), UnityEngine.Random.Range(-5.0f, -3.0f), ForceMode.VelocityChange);
			}
			else
			{
				child.AddForce(UnityEngine.Random.Range(-5.0f, 5.0f), UnityEngine.Random.Range(20.0f, 30.0f), UnityEngine.Random.Range(-8.0f, -5.0f), ForceMode.VelocityChange);
			}

			child.angularVelocity = new Vector3(UnityEngine.Random.Range(0.0f, 360.0f), UnityEngine.Random.Range(0.0f, 360.0f), UnityEngine.Random.Range(0.0f, 360.0f));
			// Expects each rigidbody part to also carry a MeshCollider, turned on here so the
			// falling parts collide.
			child.GetComponent<MeshCollider>().enabled = true;
		}

		// 爆発エフェクトの取得
		GameObject tmpGO = PrefExprosionList[UnityEngine.Random.Range(0, PrefExprosionList.Count)];
		GameObject effect = Instantiate(tmpGO);
		effect.transform.SetParent(EffectParent);
		effect.transform.localPosition = new Vector3(0, 2, 30);
		effect.transform.localScale = new Vector3(1, 1, 1);
		Destroy(effect, 1.0f);

		// コインエフェクト
		int selectIndex = 0;
		// Coin effect by stage: up to 50 uses index 0, 51 to 100 index 1, above 100 index 2, so
		// the list needs at least three entries.
		if(GameManager._enemyStatus._stageCount > 50)
		{
			selectIndex = 1;
		}
		if(GameManager._enemyStatus._stageCount > 100)
		{
			selectIndex = 2;
		}

		tmpGO = PrefCoinPerticleList[selectIndex];
		GameObject effect2 = Instantiate(tmpGO);
		effect2.transform.SetParent(EffectParent);
		effect2.transform.localPosition = new Vector3(0, 0, 20);
		effect2.transform.localScale = new Vector3(1, 1, 1);
		Destroy(effect2, 0.5f);

		// 影オフ
		ShadowObject.gameObject.SetActive(false);

		StartCoroutine(DeadMonster(tmpCharacterData._modelRoot, 2.0f));
		// Cleared at once so Update and OnAttack stop treating the dying model as the target.
		currentCharacterData = null;

		// 次のキャラが表示されるまで待機
		StartCoroutine(NextMonsterWait());
	}

	/// <summary>
	/// A separate overload from the kill handler: it only destroys the given object after the
	/// delay.
	/// </summary>
	private IEnumerator DeadMonster (GameObject go, float delay)
	{
		yield return new WaitForSeconds(delay);
		Destroy(go);
	}


	// 画面タッチ関数
	public void OnAttack ()
	{
		// Checks run in order: taps disabled, then a playing boss drop takes the tap, then no
		// enemy shown.
		if(GameManager.getInstance().isTapEnable == false)
			return;	// タップ操作不可

		if(bossDrop.isPlaying)
		{
			// ボス出現時の演出
			bossDrop.OnClick();
			return;
		}

		if(currentCharacterData == null)
			return; // 表示対象が無ければスルー

		// 複数回攻撃する攻撃手段を持っている場合はここで稼働
		StartCoroutine(Attack(GameManager.getInstance().GetAttackNumberOfTimes())); // タップはここで！

	}

	/// <summary>
	/// Hits n times, interval seconds apart, at one touch position. It stops early on a kill, or if
	/// the monster is gone or moving in again.
	/// </summary>
	private IEnumerator Attack(int n, float interval = 0.2f)
	{
		// 操作の仕方によりタッチポイントが変わる
		Vector3 touchPos = Input.mousePosition;
		// A touch that began this frame replaces the mouse position; when several began, the last
		// one wins.
		foreach(var touch in Input.touches)
		{
			if(touch.phase != TouchPhase.Began)
			{
				continue;
			}
			touchPos = new Vector3(touch.position.x, touch.position.y, 0);
		}

		// Each pass applies one hit through TapDamageAction, then reads _isCritical, _damage and
		// _isDead from the enemy status.
		for(int i = 0; i < n; i++)
		{
			//　SE
			AudioManager.getInstance().PlayTapSE();

			// ダメージ元を計算する
			GameManager.getInstance().TapDamageAction(true);

			// エフェクトの取得
			GameObject pref;
			if(GameManager._enemyStatus._status._isCritical == false)
			{
				pref = PrefTapEffect; // 通常
			}
			else
			{
				pref = PrefTapEffectSP; // 会心
			}


			GameObject tapEffect = Instantiate(pref);

			tapEffect.transform.SetParent(EffectParent);

			// The touch point has z 0, so after conversion z is raised by 5 in world space before
			// placing the effect.
			Vector3 effectPos = EffectCamera.ScreenToWorldPoint(touchPos);
			effectPos.z += 5;
			tapEffect.transform.position = effectPos;

			Destroy(tapEffect, 1.0f);


			//フライテキスト
			GameObject flyText = Instantiate(PrefFlyText);

			// Canvas転記
			flyText.transform.SetParent(flyTextParent.transform);

			// 描画バグに関する対応
			flyText.transform.localScale = new Vector3(1, 1, 1);


			FlyTextControl ctrl = flyText.GetComponent<FlyTextControl>();

			// The fly text starts at the touch point in the parent's local space and rises 300
			// units.
			var start = flyTextParent.transform.InverseTransformPoint(touchPos);
			var end = new Vector3(start.x, start.y + 300, start.z);
			ctrl.Play(GameManager._enemyStatus._status._damage.GetValue(), start, end, false);

			Destroy(flyText, 0.5f); // 残像みたいなものが出るのを抑える.

			// モーション開始処理

			// 反応する範囲
			CharacterTmp.TouchArea touchArea;
			// Screen split in thirds: on a 1080-wide screen, x up to 360 is Left, up to 720 is
			// Center, the rest Right.
			if(touchPos.x <= Screen.width / 3f)
			{
				touchArea = CharacterTmp.TouchArea.Left;
			}
			else if(touchPos.x <= Screen.width * 2f / 3f)
			{
				touchArea = CharacterTmp.TouchArea.Center;
			}
			else
			{
				touchArea = CharacterTmp.TouchArea.Right;
			}

			// A kill ends the loop and drops any remaining hits.
			if(GameManager._enemyStatus._status._isDead == true)
			{
				DeadMonster(currentCharacterData, touchArea);
				yield break;
			}
			else
			{
				StartCoroutine(currentCharacterData.Damage(touchArea));
			}
			//モーション終了処理

			// 停止.
			yield return new WaitForSeconds(interval);

			// The enemy may have died through Update or been replaced during the wait, so the loop
			// stops instead of hitting a null or incoming model.
			if(currentCharacterData == null || IsMonsterMoving)
			{
				yield break;
			}
		}
	}

	// 次のキャラクターが来るまでのウェイトが挟まれてます
	private IEnumerator NextMonsterWait ()
	{
		// Set when the Ending scene is loaded, which skips advancing to the next enemy.
		bool gotoEnding = false;

		// ボス切り替えの場合は一呼吸ゲーム止める
		if(GameManager._enemyStatus._zakoCount == 11)
		{
			// After a boss kill the drop presentation plays first, with OnAttack forwarding taps
			// to it, and the wait then continues while FlyWeaponIcon.isAlive is true.
			bossDrop.Play();

			while(bossDrop.isPlaying)
			{
				yield return null;
			}

			while(FlyWeaponIcon.isAlive)
			{
				yield return null;
			}

			// Beating the stage 300 boss with _isEnding unset stops ally attacks, sets the flag,
			// saves and loads the Ending scene; the flag keeps later stage 300 boss kills from
			// doing it again.
			if(GameManager._enemyStatus._stageCount == 300 && GameManager._systemStatus._isEnding == false)
			{
				yield return new WaitForSeconds(1.5f);

				SingletonMonoBehaviour<GameManager>.Instance.StopAllyAutoAttack();

				GameManager._systemStatus._isEnding = true;
				GameManager.getInstance().GotoNextZako(1);
				GameManager.getInstance().Save();
				CommonViewManager.Instance.ChartBoostDestroy();

				UnityEngine.SceneManagement.SceneManager.LoadScene("Ending");

				gotoEnding = true;
			}
		}

		if(!gotoEnding)
		{
			GameManager.getInstance().isTapEnable = false;

			WaitingNextMonster = true;
			yield return new WaitForSeconds(0.2f);

			WaitingNextMonster = false;
			// Advances first, so the zako count checked next belongs to the new enemy: reaching 11
			// starts a boss timer.
			GameManager.getInstance().GotoNextZako(GameManager.getInstance().GetZakoCount());

			// ボスの場合は、残り時間を設定する
			if(GameManager._enemyStatus._zakoCount == 11)
			{
				SetBossTime(30.0f);
			}

			StartCoroutine(CharacterChangeInit());
		}
	}

	private void Update ()
	{
		// ステージ生成中はシャドウを非表示にしておく
		if(currentCharacterData != null && GameManager.getInstance().isTapEnable)
		{
			// The shadow shows only while an enemy exists and taps are allowed, which keeps it
			// hidden during loading and the entry motion.
			ShadowObject.gameObject.SetActive(true);

			// モデルの大きさに合わせて影の大きさを変える
			float scale = GetCurrentMonsterScale() - 1.0f;
			// Larger models get a narrower projector: scale 1.6 gives 0.6 and lowers the field of
			// view by 12 from the base.
			ShadowObject.fieldOfView = ShadowBaseFOV - scale * 20.0f;
		}
		else
		{
			ShadowObject.gameObject.SetActive(false);
		}

		// DeadフラグをUpdateで見てる 処理的にはあまり良しとはしたくない...
		if(currentCharacterData != null && GameManager._enemyStatus._status._isDead == true)
		{
			// Catches a dead flag set outside Attack; parts fly as for a center tap, and because
			// DeadMonster nulls currentCharacterData it fires once.
			DeadMonster(currentCharacterData, CharacterTmp.TouchArea.Center);
		}

		// Called every frame so the delta always spans one frame, even when the boss timer is not
		// running.
		CalcRealDeltaTime();
		// ボスのタイムアウト.
		if(Time.timeScale > 0f && GameManager._enemyStatus._status._isDead == false
		   && GameManager._enemyStatus._zakoCount == 11 && BossTime > 0f)
		{
			// Real time is not stretched by a reduced time scale, while the timeScale check above
			// stops the countdown at a scale of 0.
			BossTime -= realDeltaTime;
			if(BossTime <= 0f)
			{
				BossTime = 0f;
				ReturnZako();
			}
		}
	}

	private void CalcRealDeltaTime()
	{
		// The first call only stores the clock, so its delta is 0.
		if(lastRealTime == 0f)
		{
			lastRealTime = Time.realtimeSinceStartup;
		}
		realDeltaTime = Time.realtimeSinceStartup - lastRealTime;
		lastRealTime = Time.realtimeSinceStartup;
	}

	// 雑魚キャラに戻る.
	public void ReturnZako ()
	{
		// ステージ移動
		GameManager.getInstance().RetireBoss();

		// Modelの１つ前のステージオブジェクトを削除する
		if(currentCharacterData != null)
		{
			// Reached from the boss timeout in Update and from the retreat button; the model is
			// destroyed at once rather than after a delay as in a kill.
			Destroy(currentCharacterData._modelRoot);
		}
		currentCharacterData = null;

		// Taps stay off until CharacterMoveAction of the reloaded enemy turns them back on.
		GameManager.getInstance().isTapEnable = false;

		StartCoroutine(CharacterChangeInit());

		TutorialManager.Instance.Execute(TutorialFlag.TUTORIAL_TYPE.ESCAPE_BOSS);
	}

	// ボス回数ボタン
	public void OnBossBattle ()
	{
		// Ignored during the entry motion. The button does two jobs: during a live boss fight it
		// retreats, and after a retreat it starts a rematch.
		if(IsMonsterMoving)
			return;

		// ボス戦から撤退.
		if(GameManager._enemyStatus._zakoCount == 11 && GameManager._enemyStatus._status._isDead == false)
		{
			// SE
			AudioManager.Instance.PlaySE(AudioManager.SEList.btn);

			// ボスのタイムアウトを0にして、帰還.
			BossTime = 0f;
			ReturnZako();
		}
		else if(GameManager._enemyStatus._isRetireBoss) // ボス再戦
		{
			// SE
			AudioManager.Instance.PlaySE(AudioManager.SEList.btn);

			// When pressed during the pause in NextMonsterWait, only the retire flag is cleared
			// and the pending load goes on.
			if(WaitingNextMonster == true)
			{
				// ボスフラグを無効にする
				GameManager._enemyStatus._isRetireBoss = false;
				return;
			}

			// 修正 - 再生直後に撤退ボタンを押した場合すでにオブジェクトが見えている.
			// そのため、ボスフラグをオフにしただけでは、指定のステージでは無くなったのは確かだが
			// 表示は変で、ボタンを押した位置がおかしい

			// ボスのステージに戻る
			GameManager.getInstance().ReturnBoss();

			// Model削除
			if(currentCharacterData != null)
			{
				Destroy(currentCharacterData._modelRoot);
			}
			currentCharacterData = null;

			// ステージ生成
			StartCoroutine(CharacterChangeInit());

			// The rematch gets a fresh timer, as a boss reached normally does.
			SetBossTime(30.0f);
		}
	}

	/// <summary>
	/// モンスターを再読み込み.
	/// </summary>
	public void RefreshEnemyModel ()
	{
		// 出現中は処理しない.
		if(WaitingPopMonster)
		{
			return;
		}

		// Model削除
		if(currentCharacterData != null)
		{
			Destroy(currentCharacterData._modelRoot);
		}
		currentCharacterData = null;

		// ステージ生成
		StartCoroutine(CharacterChangeInit());
	}


	/// <summary>
	/// Called through GameManager._skill02DamageCallback; shows a tap effect at a random point
	/// within 1.5 units of (0, 1, 5) under EffectParent and plays the tap sound, doing nothing when
	/// no enemy is shown.
	/// </summary>
	private void Skill2DamageEffect (NumberValue value)
	{
		if(currentCharacterData == null)
			return; // 表示対象が無ければスルー

		// エフェクトの取得
		GameObject tapEffect = Instantiate(PrefTapEffect);

		tapEffect.transform.SetParent(EffectParent);

		Vector3 effectPos = new Vector3(0, 1, 5);
		effectPos.x += UnityEngine.Random.Range(-1.5f, 1.5f);
		effectPos.y += UnityEngine.Random.Range(-1.5f, 1.5f);
		tapEffect.transform.localPosition = effectPos;

		Destroy(tapEffect, 0.5f);

		AudioManager.getInstance().PlayTapSE();
	}


	/// <summary>
	/// ボスの時間を設定.
	/// </summary>
	/// <param name="time">Time.</param>
	private void SetBossTime(float time)
	{
		// The base time is extended by the NOA orb value: with a base of 30 and an orb value of 5
		// the boss gets 35 seconds.
		BossTime = time + GameManager.getInstance().GetRawOrbValue(OrbDataMaster.ORBTYPE.NOA);
	}


	/// <summary>
	/// 倍率取得 - モンスター.
	/// </summary>
	public float GetCurrentMonsterScale()
	{
		if(currentCharacterData == null)
		{
			return 1.0f;
		}

		foreach(var trf in currentCharacterData._modelRoot.transform.GetComponentsInChildren<Transform>().Where(c => c.parent.name == currentCharacterData._modelRoot.name))
		{
			// Returns the y scale of the first first-level child, the value CharacterSizeUp set; 1
			// when there is no enemy or no such child.
			return trf.localScale.y;
		}
		return 1.0f;
	}

	/// <summary>
	/// モンスターIDを取得.
	/// </summary>
	/// <returns>The current monster identifier.</returns>
	public int GetCurrentMonsterId()
	{
		if(currentCharacterData == null)
		{
			// -1 means no enemy is shown.
			return -1;
		}
		return currentCharacterData._monsterId;
	}
}
