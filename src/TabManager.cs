/*
 * Switches between five tab panels, slides the tab area in and out, and shows a new-content icon
 * when GameManager raises a signal. Start builds the panel list in a fixed order, and
 * OnTapTabButton uses that order for its indices. The icon's first appearance also triggers the
 * ally tutorial.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TabManager : SingletonMonoBehaviour<TabManager> {

	public GameObject TabWeapon;
	public GameObject TabAlly;
	public GameObject TabSkill;
	public GameObject TabOrb;
	public GameObject TabShop;

	[SerializeField] uTools.uTweenPosition tweenPos;

	[SerializeField] Image NewIcon;

	private List<GameObject> tabList;
	/// <summary>
	/// -1 means no tab has been selected yet.
	/// </summary>
	[SerializeField]private int activeTabIndex = -1;

	// Use this for initialization
	void Start () {
		// The order sets the button indices: 0 weapon, 1 ally, 2 skill, 3 orb, 4 shop.
		tabList = new List<GameObject> ();
		tabList.Add (TabWeapon);
		tabList.Add (TabAlly);
		tabList.Add (TabSkill);
		tabList.Add (TabOrb);
		tabList.Add (TabShop);
	}

	void Update(){
		if ( GameManager._isActiveSignal )
		{
			NewIcon.enabled = true;
			// The signal is cleared once read, so the icon and tutorial fire once for each signal.
			GameManager._isActiveSignal = false;
			Singleton<TutorialManager>.Instance.Execute (TutorialFlag.TUTORIAL_TYPE.ALLY_ACTIVE);
		}
	}

	public void OnTapTabButton(int index){
		// Tapping the ally tab hides the new icon when isToggle is false, or when isToggle is true
		// and another tab was active.
		if (index == 1 && !tweenPos.isToggle)
		{
			NewIcon.enabled = false;
		} else if (index == 1 && activeTabIndex != 1 && tweenPos.isToggle)
		{
			NewIcon.enabled = false;
		}
		for(int i=0; i<tabList.Count; i++)
			tabList[i].SetActive(index == i);
		SingletonMonoBehaviour<AudioManager>.getInstance().PlaySE(AudioManager.SEList.tabSl);
		// Tapping the active tab again, or any tab while isToggle is false, toggles the slider;
		// tapping another tab while isToggle is true just switches panels.
		if (activeTabIndex == index || !tweenPos.isToggle)
			ToggleTabSlideer ();
		activeTabIndex = index;
	}

	public void ToggleTabSlideer(){
		tweenPos.Toggle ();
	}
}
