/*
 * Scene singleton that plays skills and sets the skill effect sprite, both chosen by 1-based id.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SkillManager : Singleton<SkillManager> {

	[SerializeField] List<SkillController> SkillList;

	public CanvasGroup Effecter;
	[SerializeField] Image SkillEffect;
	[SerializeField] List<Sprite> SkillEffectSprites;

	public bool PlaySkill( int Id, bool isTreasure = false ){
		// Id 1 plays SkillList[0]; the result is whatever that skill's Play returns.
		return SkillList [ Id - 1 ].Play ( isTreasure );
	}

	public void SetSkillEffect( int id ){
		// Id 1 selects the first sprite; 0 or an id past the list end throws.
		SkillEffect.sprite = SkillEffectSprites [ id - 1 ];
	}
}
