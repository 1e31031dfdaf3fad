/*
 * Runs the treasure chest that may drop after a boss is beaten. Play either restores a chest saved
 * in GameManager._bossDropTreasure, or draws a chest type and reward tier and saves them, then
 * plays the spawn animation. Each tap after the spawn animation bounces the chest and counts down
 * the taps needed. The chest opens when the count reaches zero or when a time limit, counted from
 * Play, runs out. Opening grants the reward through GameManager, plays a particle effect chosen by
 * tier, and flies up the reward text, plus a weapon icon when the current weapon changed.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class BossDropController : MonoBehaviour
{
    /// <summary>
    /// These are offsets into the CONSTDATA enum. Stages 1 to 10 read S1 to S10, and chest types 0
    /// to 5 read the rates TB1 to TB6.
    /// </summary>
    private const int BossTreasureReturnStartIndex = (int)ConstGameData.CONSTDATA.S1 - 1;
    private const int BossTreasureRateStartIndex = (int)ConstGameData.CONSTDATA.TB1;

    [SerializeField]
    private RectTransform rectTrans;
    [SerializeField]
    private Button button;
    [SerializeField]
    private Image image;
    [SerializeField]
    private List<Sprite> TreasureSprites;
    [SerializeField]
    private ConstGameDataObject ConstData;
    [SerializeField] //宝箱開いた演出
    private List<UnityEngine.GameObject> ParticleMaterialList;
    [SerializeField]
    private GameObject PrefFlyWeapon;
    [SerializeField]
    private GameObject PrefFlyText;
    [SerializeField]
    private Animator animator;

    private static List<List<int>> SpawnPerList; //出るかでないかのデータ
    /// <summary>
    /// For each of the six chest types this holds five weights for reward tiers 1 to 5. The lists
    /// are static, so they are built once and shared.
    /// </summary>
    private static List<List<int>> RewardList; //宝箱が何になるかのデータ
    /// <summary>
    /// Taps needed per tier: tier 1 needs 3 and tier 5 needs 7.
    /// </summary>
    private static List<int> RewardTapNum; //宝箱をたたいた回数

    /// <summary>
    /// Full-path hash of the spawn state, compared with the animator's current state to block taps
    /// during the spawn.
    /// </summary>
    private static int spawnHash;

    /// <summary>
    /// 今回ボスを倒して出てきた宝箱をたたいた回数
    /// </summary>
    private int TapNum;
    /// <summary>
    /// 宝箱が何かのデータ
    /// </summary>
    private int Reward;
    /// <summary>
    /// タップ中断してから残り何秒たつか
    /// </summary>
    private float Timeleft;

    public bool isPlaying
    {
        get;
        private set;
    }

    static BossDropController()
    {
        List<int> tapnum = new List<int>();
        tapnum.Add(3);
        tapnum.Add(4);
        tapnum.Add(5);
        tapnum.Add(6);
        tapnum.Add(7);
        RewardTapNum = tapnum;

        spawnHash = Animator.StringToHash("Base Layer.Spawn");
    }

    void Start()
    {
        if (this.rectTrans == null)
            this.rectTrans = this.GetComponent<RectTransform>();

        if (SpawnPerList == null)
        {
            SpawnPerList = new List<List<int>>();
            for (int i = 1; i <= 6; ++i)
            {
                var _nums = new List<int>();
                int per = (int)ConstData.getData("TB" + i);
                // The two weights add up to 100 in the data's fixed-point scale. For example, with
                // magnification 2, per and none total 10000.
                int none = (int)(100 * Mathf.Pow(10, ConstData.magnification) - per);
                _nums.Add(per);
                _nums.Add(none);
                SpawnPerList.Add(_nums);
            }
        }

        if (RewardList == null)
        {
            RewardList = new List<List<int>>();
            for (int i = 1; i <= 6; ++i)
            {
                var rates = new List<int>();
                for (int j = 1; j <= 5; ++j)
                {
                    // Keys join the type and tier, so type 2, tier 3 reads "TN23".
                    rates.Add((int)ConstData.getData("TN" + i + j));
                }
                RewardList.Add(rates);
            }
        }
    }

    public void Play()
    {
        this.isPlaying = true;

        // Both values being set means a chest was drawn earlier and not yet resolved, so it is
        // shown again rather than redrawn.
        if (GameManager._bossDropTreasure._boxType >= 0 && GameManager._bossDropTreasure._reword >= 0)
        {
            //ゲームトータルステータスに保存した宝箱のまま扱うか 例 0
            var id = GameManager._bossDropTreasure._boxType;
            this.image.sprite = this.TreasureSprites[id];
            this.image.enabled = true;
            this.button.interactable = true;
            this.Reward = GameManager._bossDropTreasure._reword;
        }
        else
        {
            //宝箱を抽選する
            int id = LotTreasureType();
            if (id < 0)
            {
                // No type was drawn, so no chest appears this time.
                this.isPlaying = false;
                return;
            }
            this.image.sprite = this.TreasureSprites[id];
            this.image.enabled = true;
            this.button.interactable = true;
            // The lottery index over five weights plus one gives a tier from 1 to 5, which
            // GetTapNum and TreasureEffect read.
            this.Reward = Lottery.Lot(RewardList[id]) + 1;
            // Saving the draw lets a later Play restore the same chest.
            GameManager._bossDropTreasure._boxType = id;
            GameManager._bossDropTreasure._reword = Reward;
        }

        this.TapNum = GetTapNum(this.Reward);
        // The timeout clock starts here. Taps do not reset it.
        this.Timeleft = 0.0f;
        this.animator.enabled = true;
        // Rebind resets the animator so Spawn plays from its start each time.
        this.animator.Rebind();
        this.animator.Play("Spawn");
    }

    // 宝箱が消えるまでのTAP回数
    int GetTapNum(int reward)
    {
        // 課金アイテムで設定
        if (SingletonMonoBehaviour<GameManager>.Instance.GetShopItemTypeValue(ShopItemData.ITEMTYPE.KOE) > 0)
        {
            // While the KOE shop item is active, a single tap opens any chest.
            return 1;
        }

        // The reward is 1-based. Values outside 1 to 5 would index past the list.
        return RewardTapNum[reward - 1];
    }

    private int LotTreasureType()
    {
        ConstGameData constdata = SingletonMonoBehaviour<ConstGameData>.getInstance();
        // Maps the stage to its place in a ten-stage cycle. Stage 23 gives 3, and stage 30 gives
        // 10, which reads S10.
        int stageCount = GameManager._enemyStatus._stageCount % 10;
        if (stageCount == 0)
        {
            stageCount = 10;
        }
        ConstGameData.CONSTDATA search = (ConstGameData.CONSTDATA)(BossTreasureReturnStartIndex + stageCount);
        // bossChain multiplies every type's base rate below.
        int bossChain = (int)constdata.GetValuePower(search);

        List<List<int>> _nums = new List<List<int>>();

        for (int i = 1; i <= 6; ++i)
        {
            var _rates = new List<int>();

            // The rate is the TB value times bossChain, clamped to 0 to 100. For example, 0.5
            // times 20 gives 10.
            int _rate = Mathf.Clamp((int)(constdata.GetValuePowerDouble((ConstGameData.CONSTDATA)(BossTreasureRateStartIndex - 1 + i)) * bossChain), 0, 100);
            // The KOB shop bonus is added only to the first chest type.
            if (i == 1)
            {
                int kobCorrect = SingletonMonoBehaviour<GameManager>.getInstance().GetShopItemTypeValue(ShopItemData.ITEMTYPE.KOB);
                _rate = Mathf.Clamp(_rate + kobCorrect, 0, 100);
            }
            int _lostRate = Mathf.Clamp(100 - _rate, 0, 100);

            _rates.Add(_rate);
            _rates.Add(_lostRate);
            _nums.Add(_rates);
        }

        // Each type is drawn on its own, in order, and the first hit wins, so earlier types take
        // precedence. Result 0 means the first weight, the appear rate, was chosen.
        for (int i = 0; i < _nums.Count; ++i)
        {
            int result = Lottery.Lot(_nums[i]);
            if (result == 0)
            {
                return i;
            }
        }

        return -1; //つまり何も起こらなかったということ
    }

    public void OnClick()
    {
        if (!this.isPlaying)
        {
            return;
        }

        // Taps during the spawn animation are ignored, so they don't count down TapNum.
        if(this.animator.GetCurrentAnimatorStateInfo(0).fullPathHash == spawnHash)
        {
            return;
        }
        this.TapNum--;
        this.animator.enabled = true;
        this.animator.Rebind();
        this.animator.Play("Bound");


        SingletonMonoBehaviour<AudioManager>.getInstance().PlayTapSE();
        if (TapNum <= 0)
        {
            this.isPlaying = false;
            this.TreasureEffect();
        }
    }
    
    void Update()
    {
        if(this.isPlaying)
        {
            // Once the spawn animation is over, the boss-defeat tutorial step is requested every
            // frame while the chest is active.
            if (this.animator.GetCurrentAnimatorStateInfo(0).fullPathHash != spawnHash)
            {
                Singleton<TutorialManager>.Instance.Execute(TutorialFlag.TUTORIAL_TYPE.DEFEAT_BOSS);
            }
        }
        // Opens the chest automatically once the time since Play reaches the limit, even if taps
        // remain.
        if (this.TapNum > 0 && this.isPlaying)
        {
            this.Timeleft += Time.deltaTime;
            if (this.Timeleft >= GetBreakTime())
            {
                this.isPlaying = false;
                this.TreasureEffect();
            }
        }
    }

    private float GetBreakTime()
    {
        // 課金アイテムで設定
        if (SingletonMonoBehaviour<GameManager>.Instance.GetShopItemTypeValue(ShopItemData.ITEMTYPE.KOE) > 0)
        {
            // With KOE active the limit is 1.5 seconds. Otherwise it is 10 seconds.
            return 1.5f;
        }

        return 10f;
    }

    private void TreasureEffect()
    {
        // Weapon ids are read before and after granting the reward, to detect whether it changed
        // the current weapon.
        int prevWeaponId = GameManager._weaponStatus._currentWeaponId;
        NumberValue power = SingletonMonoBehaviour<GameManager>.getInstance().GetBossTreasureBox(Reward, false);
        int currentWeaponId = GameManager._weaponStatus._currentWeaponId;

        int particleIndex = 0;
        // Tiers 1 and 2 use particle 0, tier 3 uses 1, and tiers 4 and 5 use 2.
        if (this.Reward >= 3)
        {
            particleIndex = 1;
        }
        if (this.Reward >= 4)
        {
            particleIndex = 2;
        }
        
        GameObject gobj = Instantiate(this.ParticleMaterialList[particleIndex]);
        var pos = this.image.rectTransform.position;
        // For ScreenToWorldPoint, z is the distance in front of the effect camera, so the particle
        // sits 10 units out.
        pos.z = 10f;
        pos = Singleton<CameraManager>.Instance.EffectCamera.ScreenToWorldPoint(pos);
        gobj.transform.position = pos;
        Destroy(gobj, 1f);

        this.image.enabled = false;
        this.button.interactable = false;

        SingletonMonoBehaviour<AudioManager>.getInstance().PlaySE(AudioManager.SEList.exp);

        InstantFlyText(power.GetValue());

        if (prevWeaponId != currentWeaponId)
        {
            InstantFlyWeapon();
        }
    }

    private void InstantFlyText(string value)
    {
        var obj = GameObject.Instantiate(this.PrefFlyText);
        var rectTrans = obj.GetComponent<RectTransform>();
        var startPos = gameObject.transform.localPosition;
        var endPos = new Vector3(startPos.x, startPos.y + 300, startPos.z);
        // Parenting to the chest's parent puts the start and end in the same local frame as the
        // chest's localPosition.
        obj.transform.SetParent(this.transform.parent);
        rectTrans.localScale = new Vector3(1f, 1f, 1f);
        var flyText = obj.GetComponent<FlyTextControl>();
        flyText.SetType(FlyTextControl.TextType.BL);
        flyText.Play(value, startPos, endPos, true);
        Destroy(obj, 1f);
    }

    private void InstantFlyWeapon()
    {
        FlyWeaponIcon.isAlive = true; // 現在飛んでいるアイコンは１つにする
        var obj = GameObject.Instantiate(this.PrefFlyWeapon);
        var rectTrans = obj.GetComponent<RectTransform>();
        var startPos = gameObject.transform.localPosition;
        var endPos = new Vector3(startPos.x, startPos.y + 300, startPos.z);
        obj.transform.SetParent(this.transform.parent);
        rectTrans.localScale = new Vector3(1f, 1f, 1f);
        var flyIcon = obj.GetComponent<FlyWeaponIcon>();
        flyIcon.Play(GameManager._weaponStatus._currentWeaponId, startPos, endPos);
        Destroy(obj, 3f);
    }

    void OnApplicationPause(bool pauseStatus)
    {
        
    }
}
