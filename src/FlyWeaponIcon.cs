/*
 * Slides a weapon icon from start to end over playTime seconds. It keeps the static isAlive flag
 * set meanwhile, and any code can read that flag.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 手に入れた武器のアイコンを浮かび上がらせる。飛んでいる間は isAlive
/// </summary>
public class FlyWeaponIcon : MonoBehaviour
{
	public static bool isAlive;

	[SerializeField]
	private float playTime = 2.0f;

	private Vector3 startPos;
	private Vector3 endPos;
	private float elapsed;
	private bool isPlaying;

	public void Play(int weaponId, Vector3 start, Vector3 end)
	{
		isAlive = true;
		GetComponent<Image>().sprite = Singleton<ImageManager>.Instance.WeaponIcon[weaponId];
		startPos = start;
		endPos = end;
		elapsed = 0f;
		isPlaying = true;
		transform.localPosition = start;
	}

	void Update()
	{
		if (!isPlaying)
		{
			return;
		}
		elapsed += Time.deltaTime;
		transform.localPosition = Vector3.Lerp(startPos, endPos, elapsed / playTime);
		// isAlive is shared by all icons, so the first icon to finish or be destroyed clears it
		// even while another is still flying.
		if (elapsed >= playTime)
		{
			isPlaying = false;
			isAlive = false;
		}
	}

	void OnDestroy()
	{
		isAlive = false;
	}
}
