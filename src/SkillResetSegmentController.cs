/*
 * Shows a fixed skill-cooldown-reset entry whose texts and enabled button are rewritten on Start
 * and every frame.
 */
using UnityEngine;
using UnityEngine.UI;


public class SkillResetSegmentController : MonoBehaviour {
		public Text Name;
		public Text Explanation;
		public Button button;


		private void Start ()
		{
				UpdateView ();
		}
		private void Update ()
		{
				UpdateView ();
		}

		private void UpdateView ()
		{
				// Reapplied every frame, so outside changes to the button or texts do not persist.
				button.interactable = true;
				Name.text = "スキル待ち時間リセット";
				Explanation.text = "すべてのスキル待ち時間をゼロにします。\n(効果は一回だけです)";
		}

		public void OnClick ()
		{
		}
}
