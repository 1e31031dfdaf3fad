/*
 * Weapon tab that, besides the inherited segment handling, shows the current weapon's icon, name,
 * level, damage and level-up cost, refreshed every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponTabManager : ChildTabManagerBase {

    [SerializeField] protected Image icon;
    [SerializeField] protected Text Name;
    [SerializeField] protected Text Level;
    [SerializeField] protected Text Damage;
    [SerializeField] protected Text Next;

	protected override void Start () {
		base.Start();
		// The base Start runs first, so the segments are built before the weapon view.
		CurrentWeaponViewUpdate();
	}

	protected override void Update () {

		base.Update();
		CurrentWeaponViewUpdate();
	}

	private void OnEnable(){
		// OnEnable can run before the weapon list is filled, so the view is skipped when the list
		// is empty.
		if (GameManager._weaponStatus._weaponList.Count<=0)
		{
			return;
		}
		CurrentWeaponViewUpdate();
	}

	private void CurrentWeaponViewUpdate(){
		int id = GameManager._weaponStatus._currentWeaponId;
		// The weapon id is 1-based in the weapon list, so id 3 reads _weaponList[2].
		var status = GameManager._weaponStatus._weaponList [ id - 1 ];

		// The icon list is indexed by the id itself, so id 3 reads WeaponIcon[3].
		icon.sprite = Singleton < ImageManager >.Instance.WeaponIcon [ id ];
		Name.text = status._name;
		// The level is padded to two digits, for example "Lv 05 / 30".
		Level.text =  "Lv "+ status._master._level.ToString ( "00" ) +" / 30";
		Damage.text =  Localization.Get ( "PlayerStatus-02" )+" "+ status._master._power.GetValue ();
		Next.text =  Localization.Get ( "PlayerStatus-05" )+" "+ status._master._levelUpCost.GetValue () +" "+ Localization.Get ( "Material_Text" );
	}
}
