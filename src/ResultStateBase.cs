using System.Collections;
using UnityEngine;

/// <summary>
/// 町の結果画面の一項目。有効になると OnEnter、OnStay を順に行い、終わったら次の項目へ渡す
/// </summary>
public abstract class ResultStateBase : MonoBehaviour
{
	public int Id;
	public ResultStateManager manager;
	public ResultStateBase prevState;
	public ResultStateBase nextState;

	private bool isTap;

	public void SetActiveState(bool isActive)
	{
		StopAllCoroutines();
		if (isActive)
		{
			StartCoroutine(Run());
		}
	}

	public void SetTap()
	{
		isTap = true;
	}

	protected virtual void OnEnter()
	{
	}

	protected abstract IEnumerator OnStay();

	private IEnumerator Run()
	{
		OnEnter();
		yield return StartCoroutine(OnStay());
		// The last state hands the end over to the manager.
		if (nextState != null)
		{
			nextState.SetActiveState(true);
		}
		else
		{
			manager.OnAllStateEndCallBack();
		}
	}

	/// <summary>
	/// seconds 秒とタップの早い方まで待つ。0 ならタップまで。manager.isSkip なら待たない
	/// </summary>
	protected IEnumerator WaitTap(float seconds)
	{
		// A tap from before this wait does not count.
		isTap = false;
		float time = 0f;
		while (!isTap && !manager.isSkip && (seconds <= 0f || time < seconds))
		{
			yield return null;
			time += Time.deltaTime;
		}
		isTap = false;
	}
}
