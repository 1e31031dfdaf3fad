/*
 * Drives one in-app purchase row. Init maps a row number to a shop item ID, takes that item's
 * status and hooks the long-press to a purchase request. UpdateView refreshes the row every frame,
 * keeping the button disabled once the item is unlocked or while PaymentManager reports a purchase
 * in progress.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PaymentSegmentController : SegmentControllerBase {
		[SerializeField] private Button button;
		private ShopItemStatus itemStatus;

		public override void Init (int id)
		{
				
				// Only rows 1 to 14 are valid, and other ids throw KeyNotFoundException.
				var list = new Dictionary<int, ShopItemData.ITEMID> () {
						
						{ 1, ShopItemData.ITEMID.C01 },
						{ 2, ShopItemData.ITEMID.C02 },
						{ 3, ShopItemData.ITEMID.C03 },
						{ 4, ShopItemData.ITEMID.C04 },
						{ 5, ShopItemData.ITEMID.KOA01 },
						{ 6, ShopItemData.ITEMID.KOB01 },
						{ 7, ShopItemData.ITEMID.KOB02 },
						{ 8, ShopItemData.ITEMID.KOB03 },
						{ 9, ShopItemData.ITEMID.KOC01 },
						{ 10, ShopItemData.ITEMID.KOC02 },
						{ 11, ShopItemData.ITEMID.KOD01 },
						{ 12, ShopItemData.ITEMID.KOD02 },
						{ 13, ShopItemData.ITEMID.KOD03 },
						{ 14, ShopItemData.ITEMID.KOE01 },
				};
				Id = (int)list [id];

				icon.sprite = Singleton<ImageManager>.Instance.ShopIcon [Id];
				// The status list is indexed by the item ID's value minus one.
				itemStatus = GameManager._shopItemStatus.statusList [Id - 1];
				// This placeholder status gives the base class a non-null status with _isActive
				// set; it carries no purchase state.
				status = new StatusBase ();	//null以外で何かいる
				status._isActive = true;

				LongPress.onLongPress.AddListener (OnClick);	// ボタン押しっぱなしなら

				UpdateView ();
		}
	

		/// <summary>
		/// With this empty override the base OnEnable, which re-enables scrolling and refreshes the
		/// button, does not run for this row.
		/// </summary>
		protected override void OnEnable ()
		{
		}

		/// <summary>
		/// The base Update is not called, so the base button refresh is skipped here and UpdateView
		/// sets the purchase button instead.
		/// </summary>
		protected override void Update ()
		{
				UpdateView ();
		}

		public void UpdateView ()
		{
				button.interactable = !itemStatus._isUnlock && !SingletonMonoBehaviour<PaymentManager>.Instance.isPurchaseing;
				buttonText.text = !itemStatus._isUnlock ? Localization.Get ("OrbStore-1") : Localization.Get ("OrbStore-2");
				Name.text = itemStatus._name;
				Damage.text = itemStatus._info;
		}

		public void OnClick ()
		{	
				// An unlocked item is never purchased again.
				if (itemStatus._isUnlock)
						return;
				SingletonMonoBehaviour<PaymentManager>.Instance.purchase (Id);
		}

		//Resetボタンを押した時呼ばれます
		public void DebugResetFlags ()
		{
				// Every purchased item is consumed only on Android.
				if (Application.platform == RuntimePlatform.Android) {
						SingletonMonoBehaviour<PaymentManager>.Instance.ConsumeAllItems ();
				}
		}

}
