/*
 * Turns a held pointer into repeated events. On press it fires onShortPress and one onLongPress.
 * Update then fires onLongPress again after repeatDelay and every repeatInterval after that, until
 * the pointer is released.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 長押しボタン。押した時に onShortPress と onLongPress、押し続けると onLongPress を繰り返し、離した時に onPressUp
/// </summary>
public class UGuiLongPress : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	// 繰り返しが始まるまでの秒数
	public float repeatDelay = 0.5f;
	// 繰り返しの間隔（秒）
	public float repeatInterval = 0.1f;

	public UnityEvent onShortPress = new UnityEvent();
	public UnityEvent onLongPress = new UnityEvent();
	public UnityEvent onPressUp = new UnityEvent();

	private bool isPressed;
	private float pressTime;
	private float nextTime;

	public void OnPointerDown(PointerEventData eventData)
	{
		isPressed = true;
		pressTime = 0f;
		nextTime = repeatDelay;
		onShortPress.Invoke();
		LongPress();
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		isPressed = false;
		onPressUp.Invoke();
	}

	void Update()
	{
		if (!isPressed)
		{
			return;
		}
		pressTime += Time.deltaTime;
		// There is at most one repeat per frame: with 0.5 and 0.1 the repeats come at 0.5, 0.6 and
		// 0.7 s of holding, or later when frames are longer than the interval.
		if (pressTime >= nextTime)
		{
			nextTime += repeatInterval;
			LongPress();
		}
	}

	private void LongPress()
	{
		// A button that cannot be pressed takes no long press either.
		Button button = GetComponent<Button>();
		if (button == null || button.interactable)
		{
			onLongPress.Invoke();
		}
	}
}
