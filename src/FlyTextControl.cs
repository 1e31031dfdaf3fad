/*
 * Shows a string as a row of sprite images, one child object per character, and then slides the
 * whole object from a start position to an end position. SetType chooses which of ImageManager's
 * four sprite sets is used. It must be called before Play, because Play reads it while it builds
 * the children.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 数字を一文字ずつ画像で並べ、開始位置から終了位置まで飛ばす
/// </summary>
public class FlyTextControl : MonoBehaviour
{
	public enum TextType
	{
		W,
		R,
		Y,
		BL,
	}

	// 一文字の幅
	[SerializeField]
	private float charWidth = 40f;

	private TextType type = TextType.W;
	private Vector3 startPos;
	private Vector3 endPos;
	private float playTime;
	private float elapsed;
	private bool isPlaying;

	public void SetType(TextType type)
	{
		this.type = type;
	}

	/// <param name="isSlow">true なら1秒、false なら0.5秒かけて飛ぶ</param>
	public void Play(string value, Vector3 start, Vector3 end, bool isSlow)
	{
		Dictionary<string, Sprite> sprites = GetSprites();
		for (int i = 0; i < value.Length; i++)
		{
			string moji = value[i].ToString();
			GameObject obj = new GameObject(moji);
			obj.AddComponent<RectTransform>();
			obj.transform.SetParent(transform, false);
			// Characters are centred on the object: three characters at width 40 get x positions
			// of -40, 0 and 40.
			obj.transform.localPosition = new Vector3((i - (value.Length - 1) / 2f) * charWidth, 0f, 0f);
			Sprite sprite;
			// A character with no entry in the set still gets an Image, with no sprite.
			sprites.TryGetValue(moji, out sprite);
			obj.AddComponent<Image>().sprite = sprite;
		}
		startPos = start;
		endPos = end;
		playTime = isSlow ? 1.0f : 0.5f;
		elapsed = 0f;
		isPlaying = true;
		transform.localPosition = start;
	}

	void Update()
	{
		if (isPlaying)
		{
			elapsed += Time.deltaTime;
			// Lerp clamps its fraction at 1, so once elapsed passes playTime the object stays at
			// the end position.
			transform.localPosition = Vector3.Lerp(startPos, endPos, elapsed / playTime);
		}
	}

	private Dictionary<string, Sprite> GetSprites()
	{
		ImageManager images = Singleton<ImageManager>.Instance;
		switch (type)
		{
		case TextType.R:
			return images.rText;
		case TextType.Y:
			return images.yText;
		case TextType.BL:
			return images.blText;
		default:
			return images.wText;
		}
	}
}
