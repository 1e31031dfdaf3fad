/*
 * Draws a three-character stage value and a three-digit cap as sprites, each looked up by
 * character in ImageManager's wText table.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class StageProgressController : MonoBehaviour
{
		[SerializeField]
		private List<Image>
	imageList;
		[SerializeField]
		private List<Image>
	bottomNumList;

		public void SetValue (string value)
		{
				// Lowercased to match the table keys. The value needs at least three characters,
				// and each must be a key.
				value = value.ToLower ();
				Dictionary<string, Sprite> mText = Singleton<ImageManager>.Instance.wText;
				for (int i = 0; i < 3; i++) {
						imageList [i].sprite = mText [value [i].ToString ()];
				}

				// Stage counts up to 300 show the cap "300" and later ones show "999"; e.g. stage
				// 301 shows "999".
				var bottomNum = GameManager._enemyStatus._stageCount < 301 ? "300" : "999";
				for (int i = 0; i < 3; i++) {
						bottomNumList [i].sprite = mText [bottomNum [i].ToString ()];
				}

		}
}
