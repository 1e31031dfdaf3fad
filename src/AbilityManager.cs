/*
 * Shows a popup with an ally's description and icon and passes the selected ally id on to every
 * child segment.
 */
using UnityEngine;
using UnityEngine.UI;

public class AbilityManager : ChildTabManagerBase {

	public static AbilityManager instance;

	[SerializeField]GameObject Popup;
	[SerializeField]Image AllyIcon;
	[SerializeField]Text Description;
	// Use this for initialization
	void Awake () {
		// The static instance is the last AbilityManager to run Awake.
		instance = this;
	}

	public void View (int id) {
		
		foreach (var child in Children) {
			var c = child as AbilitySegmentController;
			c.View ( id );
		}
		// The id is padded to two digits, so id 7 reads the key "AllyInfo-07" and loads the sprite
		// "icon_Ally_07".
		Description.text = Localization.Get ( "AllyInfo-"+id.ToString ( "00" ) );
		AllyIcon.sprite = Resources.Load<Sprite> ( "TAP_UI/icon_Ally/icon_Ally_"+id.ToString ( "00" ) );
		Popup.SetActive ( true );
	}

	/// <summary>
	/// Left empty so the base per-frame toggling of child segments does not run.
	/// </summary>
	protected override void Update () {
	}
}
