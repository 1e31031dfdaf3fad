/*
 * Holds the anchor for enemy models: DisplayEnemy parents a model under it at zero local position
 * and unit scale.
 */
using UnityEngine;


public class BattleViewManager : SingletonMonoBehaviour<BattleViewManager>
{
	Vector3 ENEMY_POSITION 	= Vector3.zero;
	Vector3 ENEMY_SCALE 	= Vector3.one;
	
	[SerializeField]
	private GameObject modelDeployGameObject;

	public void DisplayEnemy( GameObject model )
	{
		model.transform.parent = modelDeployGameObject.transform;
		model.transform.localPosition = ENEMY_POSITION;
		model.transform.localScale = ENEMY_SCALE;
	}
}
