/*
 * Pause-while-open window that lists play records. Opening freezes time and the game timer,
 * refreshes the consecutive-play-day count from GameManager and then draws SegmentNum rows.
 * Closing resumes both.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecordViewController : BaseViewController
{
		[SerializeField]
		private int SegmentNum;
		// Segmentを持つ親
		[SerializeField]
		private GameObject Parent;
		// Segment
		[SerializeField]
		private GameObject PrefSegment;

		[SerializeField]
		private Button _closeButton;

		public RecordViewController () : base ()
		{
		}

		private void Awake ()
		{
				_closeButton.onClick.AddListener (CloseWindow);
		}

		//ウインドウ展開時の挙動
		protected override void OnOpenWindow ()
		{
				Time.timeScale = 0f;
				GameManager.StopTimer ();
				// とりあえず連続プレイ日数だけ
				GameManager._playRecord.ContPlayDay = SingletonMonoBehaviour<GameManager>.getInstance ().GetContPlayDay ();
				// Draw runs after the consecutive-play-day count is refreshed, so that row shows
				// the current value.
				Draw ();
		}

		//ウインドウの挙動終了時の挙動
		protected override void OnCloseWindow ()
		{
				Time.timeScale = 1f;
				GameManager.StartTimer ();
		}

		private void Draw ()
		{
				// Row ids start at 1 to match the record localization keys and icon indices.
				int i = 1;
				// Existing children are reused in order, so reopening does not duplicate rows.
				// E.g. with 3 children and SegmentNum 5, ids 1 to 3 go to the children and two new
				// rows are created for ids 4 and 5.
				foreach (Transform child in Parent.transform) {
						child.GetComponent<RecordSegmentController> ().Draw (i);
						i++;
				}
				// 足りなかったら追加
				while (i <= SegmentNum) {
						var obj = Instantiate (PrefSegment);
						obj.transform.SetParent (Parent.transform);
						// SetParent keeps the world scale by default, so the scale is reset to fit
						// the parent layout.
						obj.transform.localScale = Vector3.one;
						obj.GetComponent<RecordSegmentController> ().Draw (i);
						i++;
				}

		}
}
