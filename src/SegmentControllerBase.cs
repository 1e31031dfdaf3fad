/*
 * Shared base for scrollable upgrade rows. Subclasses map an id to a status in Init. The base
 * finds the enclosing ScrollRect, subscribes to the long-press component and, on enable and every
 * frame, sets the level-up button's interactable flag from status._isStrength.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class SegmentControllerBase : MonoBehaviour {
		[SerializeField]
		protected int Id;
		[SerializeField]
		protected Image icon;
		[SerializeField]
		protected Text Name;
		[SerializeField]
		protected Text Level;
		[SerializeField]
		protected Text Damage;
		[SerializeField]
		protected Text buttonText;
		[SerializeField]
		protected Button LevelUPButton;
		[SerializeField]
		protected UGuiLongPress LongPress;
		[SerializeField]
		protected ChildTabManagerBase manager;
		[SerializeField]
		protected ScrollRect scroll;

		/// <summary>
		/// Stays null until a subclass's Init assigns it, and the button refresh is skipped while
		/// it is null.
		/// </summary>
		public StatusBase status { get; protected set; }

		protected virtual void Start ()
		{
				// Replaces any serialized value with the nearest ScrollRect up the hierarchy.
				scroll = GetComponentInParent<ScrollRect> ();
				if (LongPress != null) {
						LongPress.onShortPress.AddListener (ScrollOFF);	// ボタン短く押したら
						LongPress.onPressUp.AddListener (ScrollON);	// ボタン押して離したとき
				}
				UpdateButtonView ();
		}

		protected virtual void OnEnable ()
		{
				// Unity calls the first OnEnable before Start, so scroll may still hold its
				// serialized value here.
				if (scroll != null)
						scroll.enabled = true;
				UpdateButtonView ();
		}

		protected virtual void Update ()
		{
				UpdateButtonView ();
		}

		protected virtual void UpdateButtonView ()
		{
				if (status != null && LevelUPButton != null)
						LevelUPButton.interactable = status._isStrength;
		}

		public void SetManager (ChildTabManagerBase manager)
		{
				this.manager = manager;
		}

		private void ScrollOFF ()
		{
		}

		private void ScrollON ()
		{
		}

		public abstract void Init (int id);
}
