/*
 * Animates the shown enemy by moving or tilting the model under _modelRoot from coroutines. Move
 * and Wait each stop every coroutine on this component before starting their own, so one motion
 * runs at a time. A Damage started on this component is stopped by them too.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// 表示中の敵キャラクター。_modelRoot の子にモデルを持ち、登場・待機・被ダメージの動きをする
/// </summary>
public class CharacterTmp : MonoBehaviour
{
	public enum TouchArea
	{
		Left,
		Center,
		Right,
	}

	public GameObject _modelRoot;
	public int _monsterId;

	private Transform Model
	{
		// The first child is the model that CharacterManager parents under the root; with no child
		// the root itself is moved.
		get { return _modelRoot.transform.childCount > 0 ? _modelRoot.transform.GetChild(0) : _modelRoot.transform; }
	}

	/// <summary>
	/// 登場モーション。MonsterMaster._adventId 1 は上から、2 は横から、それ以外は奥から 0.5 秒で来る
	/// </summary>
	public void Move()
	{
		int adventId = ConstGameData.getInstance().constdata.monsterMasterList.First(c => c._id == _monsterId)._adventId;
		// Offsets are local to the root, so the model slides from there to the root's origin.
		Vector3 from = adventId == 1 ? new Vector3(0f, 5f, 0f) : adventId == 2 ? new Vector3(-5f, 0f, 0f) : new Vector3(0f, 0f, 10f);
		RemoveITween();
		StartCoroutine(MoveTo(from, Vector3.zero, 0.5f));
	}

	/// <summary>
	/// 待機モーション（上下にゆれる）
	/// </summary>
	public void Wait()
	{
		RemoveITween();
		StartCoroutine(Idle());
	}

	/// <summary>
	/// 被ダメージ。タッチした側と反対に傾いて戻る
	/// </summary>
	public IEnumerator Damage(TouchArea touchArea)
	{
		Vector3 tilt = touchArea == TouchArea.Left ? new Vector3(0f, 0f, -10f)
			: touchArea == TouchArea.Right ? new Vector3(0f, 0f, 10f) : new Vector3(-10f, 0f, 0f);
		Model.localRotation = Quaternion.Euler(tilt);
		yield return new WaitForSeconds(0.1f);
		// If the coroutine is stopped during the 0.1-second wait, the tilt stays in place.
		Model.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// 動いているモーションを止める
	/// </summary>
	public void RemoveITween()
	{
		StopAllCoroutines();
	}

	private IEnumerator MoveTo(Vector3 from, Vector3 to, float time)
	{
		// Example: with time 0.5, the model is about two thirds of the way after 0.33 s. The line
		// after the loop snaps it to the end, because the last frame usually stops short of it.
		for (float t = 0f; t < time; t += Time.deltaTime)
		{
			Model.localPosition = Vector3.Lerp(from, to, t / time);
			yield return null;
		}
		Model.localPosition = to;
	}

	private IEnumerator Idle()
	{
		// The loop has no end and runs until RemoveITween, Move or Wait stops it; the model bobs
		// 0.05 up and down with a period of 2π/3, about 2.1 seconds.
		for (float t = 0f; ; t += Time.deltaTime)
		{
			Model.localPosition = new Vector3(0f, Mathf.Sin(t * 3f) * 0.05f, 0f);
			yield return null;
		}
	}
}
