/*
 * Story panel that shows the lyric for the current stage, along with tap damage, ally damage,
 * gold, material and medal counts. Start caches the three currency values from GameManager, then
 * every frame UpdateView rewrites every label. Headings come from localization, except the gold
 * heading, which is fixed. OnClick plays a sound and slides the panel in or out with a position
 * tween.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoryManager : MonoBehaviour {

	[SerializeField] Text TextArea;
	[SerializeField] Text Attack;
	[SerializeField] Text TapDamage;
	[SerializeField] Text AllyDamage;
	[SerializeField] Text TapDamageHead;
	[SerializeField] Text AllyDamageHead;
	[SerializeField] Text Gold;
	[SerializeField] Text Mat;
	[SerializeField] Text Orb;
	[SerializeField] Text GoldHead;
	[SerializeField] Text MatHead;
	[SerializeField] Text OrbHead;
	[SerializeField] uTools.uTweenPosition tweenPos;

	NumberValue gold;
	NumberValue mat;
	NumberValue orb;
	// Use this for initialization
	void Start () {
		// These are read once here; UpdateView reads them each frame.
		gold = GameManager._systemStatus._gold;
		mat = GameManager._systemStatus._material;
		orb = GameManager._systemStatus._orb;
		UpdateView();
	}
	
	// Update is called once per frame
	void Update () {

		UpdateView();
	}

	void UpdateView()
	{
		
		int storyNum = GameManager._enemyStatus._stageCount;

		// The stage count is added without padding, so stage 3 reads the key "Lyric-3".
		TextArea.text = Localization.Get ( "Lyric-" + storyNum );
		TapDamageHead.text = Localization.Get ( "PlayerStatus-06" );
		AllyDamageHead.text =  Localization.Get ( "PlayerStatus-07" );
		TapDamage.text = GameManager._playerStatus._allTapDamage.GetValue ();
		AllyDamage.text = GameManager._allyStatus._DPS.GetValue ();
		Gold.text = gold.GetValue();
		Mat.text = mat.GetValue ();
		Orb.text = orb.GetValue ();
		Attack.text = Localization.Get ( "Attack_Text" );
		// The gold heading is a fixed string, not localized.
		GoldHead.text = "GP";
		MatHead.text = Localization.Get ( "Material_Text" );
		OrbHead.text = Localization.Get ( "Medal" );
	}

	public void OnClick(){
		SingletonMonoBehaviour<AudioManager>.getInstance().PlaySE(AudioManager.SEList.tabSl);
		ToggleStorySlider();
	}


	public void ToggleStorySlider(){
		// Each call reverses the tween, so repeated clicks slide the panel in and out.
		tweenPos.Toggle();
	}
}
