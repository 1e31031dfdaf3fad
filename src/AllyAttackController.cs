/*
 * Flies an ally's attack object along an arc from an offset start point to a random point inside
 * the current monster's target box, spinning and shrinking as it goes. Start sizes the box from
 * the monster's id and scale, may draw it as a half-transparent red area, picks the target point
 * and works out the travel and arc speeds. Update then moves, rotates and scales the object each
 * frame. When the distance travelled reaches the total, it spawns the hit effect chosen by AllyId,
 * unless the enemy died during the flight, and destroys itself and any drawn area.
 */
using System.Collections.Generic;
using UnityEngine;

public class AllyAttackController : MonoBehaviour
{
	// ターゲットエリア設定
	static readonly Dictionary<int, Vector3> TargetSizeList = new Dictionary<int, Vector3> ()
	{ 
		{ 0, new Vector3(100, 100, 0) },
		{ 1, new Vector3(100, 160, 0) },
		{ 2, new Vector3(140, 130, 0) },
		{ 3, new Vector3(100, 250, 0) },
		{ 4, new Vector3(120, 200, 0) },
		{ 5, new Vector3(80, 140, 0) },
		{ 6, new Vector3(130, 135, 0) },
		{ 7, new Vector3(100, 230, 0) },
		{ 8, new Vector3(150, 230, 0) },
		{ 9, new Vector3(100, 300, 0) },
		{ 10, new Vector3(150, 230, 0) },
		{ 11, new Vector3(190, 270, 0) },
		{ 12, new Vector3(120, 205, 0) },
		{ 13, new Vector3(200, 240, 0) },
		{ 14, new Vector3(200, 370, 0) },
		{ 15, new Vector3(180, 215, 0) },
		{ 16, new Vector3(80, 290, 0) },
		{ 17, new Vector3(270, 270, 0) },
		{ 18, new Vector3(90, 260, 0) },
		{ 19, new Vector3(100, 400, 0) },
		{ 20, new Vector3(130, 260, 0) },
		{ 21, new Vector3(290, 270, 0) },
		{ 22, new Vector3(290, 215, 0) },
		{ 23, new Vector3(215, 340, 0) },
		{ 24, new Vector3(100, 440, 0) },
		{ 25, new Vector3(200, 400, 0) },
		{ 26, new Vector3(210, 350, 0) },
		{ 27, new Vector3(190, 250, 0) },
		{ 28, new Vector3(250, 340, 0) },
		{ 29, new Vector3(300, 250, 0) },
		{ 30, new Vector3(200, 400, 0) },
		{ 31, new Vector3(400, 300, 0) },
		{ 32, new Vector3(370, 310, 0) },
		{ 33, new Vector3(160, 280, 0) },
		{ 34, new Vector3(500, 390, 0) },
		{ 35, new Vector3(350, 340, 0) },
		{ 36, new Vector3(200, 400, 0) },
		{ 37, new Vector3(200, 330, 0) },
		{ 38, new Vector3(440, 400, 0) },
		{ 39, new Vector3(170, 270, 0) },
		{ 40, new Vector3(290, 400, 0) },
		{ 41, new Vector3(180, 345, 0) },
		{ 42, new Vector3(415, 360, 0) },
		{ 43, new Vector3(270, 350, 0) },
		{ 44, new Vector3(300, 350, 0) },
	};

	/// <summary>
	/// Both the drawn box and the random target y start from this offset, so target points fall
	/// inside the drawn area.
	/// </summary>
	static readonly float TARGET_Y_OFFSET = -30;

	// 攻撃オブジェクトの移動速度 (Time指定の場合は0)
	[SerializeField]
	private float Speed;
	// 攻撃オブジェクトの移動時間
	[SerializeField]
	private float Time = 2.0f;
	// 攻撃オブジェクトの高さ
	[SerializeField]
	private float Height = 300;
	// 重力スピードの加速度
	[SerializeField]
	private float GravityAccel = 1;
	// 回転スピード
	[SerializeField]
	private Vector3 RotateSpeed = new Vector3(0, 0, -15);
	// 開始位置オフセット
	[SerializeField]
	private Vector3 StartOffset = new Vector3(0, 300, 0);

    // 参照座標
	private Vector3 TargetPos;
	/// <summary>
	/// Dist is the straight-line distance in x and y only. DistP is how far the object has
	/// travelled, and it drives both the position and the shrinking.
	/// </summary>
	private Vector3 StartPos;
    private float Dist;
    private float DistP;

	/// <summary>
	/// ZSpeed, ZAccel and ZOffset make a vertical arc that is added to y, not to the z axis.
	/// </summary>
	private float ZSpeed;
	private float ZAccel;
	private float ZOffset;

	/// <summary>
	/// Stays true once the enemy is seen dead, so a later revived state still skips the hit effect.
	/// </summary>
	private bool TargetDead;

	private int AllyId;

	private GameObject TargetArea;

	private void Start ()
	{
		// ターゲットエリアピクセルサイズ
		int monID = Singleton<BattleManager>.Instance.GetCurrentMonsterId();
		// Ids outside 1 to 44 fall back to key 0, so the dictionary lookup below can't miss.
		if (monID < 1 || monID > 44) monID = 0;
		float scale = Singleton<BattleManager>.Instance.GetCurrentMonsterScale();
		Vector3 tsize = TargetSizeList[monID] * scale;

		// ターゲットエリア作成
		if (Singleton<CommonViewManager>.Instance.IsDispAllyAttackArea())
		{
			TargetArea = new GameObject("Area");
			RectTransform rect = TargetArea.AddComponent<RectTransform> ();
			// Scales the box with screen height against a 1920 reference. For example, a 1080-high
			// screen gives 0.5625.
			float scr = (float)Screen.height / 1920;
			rect.localScale = Vector3.one * scr;
			// The centre is raised half the box height plus the offset, so the box's bottom edge
			// sits at the offset above screen middle.
			rect.position = new Vector3 (Screen.width / 2f, Screen.height / 2f + (tsize.y / 2 + TARGET_Y_OFFSET) * scr, 0);
			rect.sizeDelta = tsize;
			UnityEngine.UI.Image img = TargetArea.AddComponent<UnityEngine.UI.Image> ();
			img.color = new Color (1, 0, 0, 0.5f);
			TargetArea.transform.SetParent (Singleton<CommonViewManager>.Instance.GetAllyEffectDisp().transform);
		}
		else
		{
			TargetArea = null;
		}

		// 攻撃オブジェクトの開始位置、終了位置
		TargetPos = new Vector3 (0, 0, 0);
		// Gives x evenly spread across the box width. A width of 100 gives -50 to 50.
		TargetPos.x = -tsize.x / 2 + UnityEngine.Random.Range (0.0f, tsize.x);
		TargetPos.y = TARGET_Y_OFFSET + UnityEngine.Random.Range (0.0f, tsize.y);
		StartPos = this.transform.localPosition + StartOffset;

		// 始点終点の距離計算
		Vector3 pos = TargetPos - StartPos;
		this.Dist = Mathf.Sqrt (pos.x * pos.x + pos.y * pos.y);
		this.DistP = 0;

		// スピード計算
		if (this.Speed == 0)
		{
			// Speed / Time指定がない場合はTimeで
			this.Speed = Dist / (Time * 30);
			// With no Speed set, travel takes Time*30 frame units, and the vertical speed runs
			// from +GravityAccel*N/2 down to its negative, so the arc is back near zero on
			// arrival. For example, Time 2 gives N = 60 and ZSpeed 30 for GravityAccel 1. Height
			// is not used on this path.
			ZSpeed = GravityAccel * (Time * 30) / 2;
			ZAccel = -GravityAccel;
		}
		else
		{
			// t is half the travel in frame units, and a is chosen so the arc peaks at Height
			// after t frames. For example, Dist 600 and Speed 10 give t = 30, a ≈ 0.667 and ZSpeed
			// 20, and the peak is 20*30/2 = 300.
			float t = Dist / Speed / 2;
			float a = Height * 2 / (t * t);
			this.ZSpeed = a * t;
			this.ZAccel = -a;
		}

		// 始点が終点の左なら回転スピードを逆にする
		if (StartPos.x < TargetPos.x)
		{
			// Mirrors the spin so the object turns toward its direction of travel.
			RotateSpeed.z = -RotateSpeed.z;
		}

		// Places and sizes the object once before the first Update.
		this.Move ();
		this.Scale();
		this.TargetDead = false;
	}

	public void SetAllyId(int id)
	{
		AllyId = id;
	}

	private void Update ()
	{
		// 移動
		Move ();
		// 回転
		Rotate ();
		// 大きさ更新
		Scale();

		// 目標が倒されたら
		if (!this.TargetDead && GameManager._enemyStatus._status._isDead)
		{
			this.TargetDead = true;
		}

		// 移動終了
		if (this.DistP >= this.Dist)
		{
			// エフェクト作成
			if (!this.TargetDead)
			{
				CreateEffect ();
			}
			// オブジェクト削除
			GameObject.Destroy (this.gameObject);
			if (TargetArea != null)
			{
				GameObject.Destroy(TargetArea);
			}
		}
	}

	/// <summary>
	/// エフェクト作成
	/// </summary>
	private void CreateEffect ()
	{
		// For example, AllyId 3 loads "Prefabs/AllyEff/AllyEff_03".
		GameObject prefab = (GameObject)UnityEngine.Resources.Load ("Prefabs/AllyEff/AllyEff" + string.Format("_{0:00}", AllyId));
		var effGameObject = GameObject.Instantiate (prefab);
		effGameObject.transform.SetParent (Singleton<CommonViewManager>.Instance.GetAllyEffectDisp().transform);
		// The effect is parented first, so TargetPos is read in the effect display's local frame.
		effGameObject.transform.localPosition = this.TargetPos;
	}

	/// <summary>
	/// 移動
	/// </summary>
	private void Move ()
	{
		// Turns elapsed time into 30-per-second frame units. At 60 fps each step is 0.5.
		float frame = 30.0f * UnityEngine.Time.deltaTime;
		// Speed is updated before the offset, so the offset uses the new vertical speed.
		this.ZSpeed += this.ZAccel * frame;
		this.ZOffset += this.ZSpeed * frame;
		DistP += Speed * frame;
		// Interpolates linearly between start and target by the share of distance travelled, then
		// adds the arc height.
		this.transform.localPosition = StartPos + (TargetPos - StartPos) * (DistP / Dist) + new Vector3(0, ZOffset, 0);
	}

	/// <summary>
	/// 回転
	/// </summary>
	private void Rotate ()
	{
		float frame = 30.0f * UnityEngine.Time.deltaTime;
		this.transform.Rotate (RotateSpeed * frame);
	}

	private void Scale()
	{
		// Shrinks from 1 at the start to 0.5 on arrival, since (2D - D)/(2D) = 0.5. The screen
		// scale then divides the result.
		float scale = ((Dist * 2) - DistP) / (Dist * 2);
		scale /= Singleton<CommonViewManager>.Instance.GetScreenScale();
		this.transform.localScale = new Vector3(scale, scale, scale);
	}
}
