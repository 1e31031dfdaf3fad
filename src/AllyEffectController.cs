/*
 * Plays a hit effect on a UI Image. It grows from StartScale to EndScale over about Time seconds.
 * Once the scale passes FadeStartScale, it fades from the image's own alpha down to zero, and it
 * destroys itself when EndScale is reached.
 */
using UnityEngine;

public class AllyEffectController : MonoBehaviour
{
	// 開始サイズ
	[SerializeField]
	private float StartScale = 0.95f;
	 // 消え始め
	[SerializeField]
	private float FadeStartScale = 1.0f;
	// 終了サイズ
	[SerializeField]
	private float EndScale = 1.25f;
	// 時間(秒)
	[SerializeField]
	private float Time = 0.25f;

    private float Scale;
	private float ScaleAdd;
	private float Alpha;
	private float AlphaAdd;

	private float SrcAlpha;

	private void Start ()
	{
		Scale = StartScale;
		// This is the growth per 30-per-second frame. The defaults give 0.3/7.5 = 0.04.
		ScaleAdd = (EndScale - StartScale) / (Time * 30);
		SetScale(Scale);

		SrcAlpha = this.transform.GetComponent<UnityEngine.UI.Image>().color.a;
		Alpha = 1.0f;
		// Counts the frames between fade start and end, so alpha reaches zero just as the scale
		// ends. The defaults give 0.25/0.04 = 6.25 frames and AlphaAdd = 0.16.
		float fadeTime = (EndScale - FadeStartScale) / ScaleAdd;
		AlphaAdd = 1.0f / fadeTime;
		SetAlpha(Alpha);
	}

	private void Update ()
	{
		float frame = 30.0f * UnityEngine.Time.deltaTime;
		Scale += ScaleAdd * frame;
		SetScale(Scale);

		// 薄くしていく
		if ((ScaleAdd > 0 && Scale >= FadeStartScale) || (ScaleAdd < 0 && Scale <= FadeStartScale))
		{
			Alpha -= AlphaAdd * frame;
			if (Alpha < 0)
			{
				Alpha = 0;
			}
			SetAlpha(Alpha);
		}

		// 終了サイズに到達したら消す
		if ((ScaleAdd > 0 && Scale >= EndScale) || (ScaleAdd < 0 && Scale <= EndScale))
		{
			GameObject.Destroy(this.gameObject);
		}
	}

	private void SetScale(float scale)
	{
		scale /= Singleton<CommonViewManager>.Instance.GetScreenScale();
		this.transform.localScale = new Vector3(scale, scale, scale);
	}

	private void SetAlpha(float alpha)
	{
		Color c = this.GetComponent<UnityEngine.UI.Image>().color;
		// Alpha is applied as a fraction of the image's starting alpha, not as an absolute value.
		c.a = SrcAlpha * alpha;
		this.GetComponent<UnityEngine.UI.Image>().color = c;
	}
}
