/*
 * Android store billing through AndroidInAppPurchaseManager. Each sellable item links a store
 * product id to a numeric item id; Awake registers every product and hooks the purchase and
 * consume events. Requests go out through Connect, Restore, Purchase and Consume, and their
 * results come back through static event handlers, which forward outcomes to PaymentManager. After
 * a successful purchase or restore, the store inventory is copied into the shop unlock flags.
 * ConsumeAllItems walks every item, consuming whatever is owned, and then refreshes the inventory,
 * using static flags as wait signals between requests and callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PaymentControlForAndroid : PaymentControlBase
{

    /// <summary>
    /// The second argument is the item id; UpdateStoreData uses id - 1 as the shop status index, so
    /// id 1 maps to statusList[0].
    /// </summary>
    public static ItemData ITEM_001 = new ItemData(SKU_ITEM_001, 1, 3);
    public static ItemData ITEM_002 = new ItemData(SKU_ITEM_002, 2, 7);
    public static ItemData ITEM_003 = new ItemData(SKU_ITEM_003, 3, 15);
    public static ItemData ITEM_004 = new ItemData(SKU_ITEM_004, 4, 25);

    public static ItemData ITEM_KOA01 = new ItemData(SKU_ITEM_KOA01, 5, 5);
    public static ItemData ITEM_KOB01 = new ItemData(SKU_ITEM_KOB01, 6, 5);
    public static ItemData ITEM_KOB02 = new ItemData(SKU_ITEM_KOB02, 7, 10);
    public static ItemData ITEM_KOB03 = new ItemData(SKU_ITEM_KOB03, 8, 15);
    public static ItemData ITEM_KOC01 = new ItemData(SKU_ITEM_KOC01, 9, 1);
    public static ItemData ITEM_KOC02 = new ItemData(SKU_ITEM_KOC02, 10, 2);
    public static ItemData ITEM_KOD01 = new ItemData(SKU_ITEM_KOD01, 11, 30);
    public static ItemData ITEM_KOD02 = new ItemData(SKU_ITEM_KOD02, 12, 70);
    public static ItemData ITEM_KOD03 = new ItemData(SKU_ITEM_KOD03, 13, 150);
    public static ItemData ITEM_KOE01 = new ItemData(SKU_ITEM_KOE01, 14, 1);

    /// <summary>
    /// Static initializers run in text order, so this dictionary must stay below the ITEM fields or
    /// it would be filled with nulls. Its keys match each item's id, and Purchase throws
    /// KeyNotFoundException for any other key.
    /// </summary>
    private static Dictionary<int, ItemData> DIC_ITEMS = new Dictionary<int, ItemData>
	{
		{1, ITEM_001},
		{2, ITEM_002},
		{3, ITEM_003},
		{4, ITEM_004},

		{5, ITEM_KOA01},
		{6, ITEM_KOB01},
		{7, ITEM_KOB02},
		{8, ITEM_KOB03},
		{9, ITEM_KOC01},
		{10, ITEM_KOC02},
		{11, ITEM_KOD01},
		{12, ITEM_KOD02},
		{13, ITEM_KOD03},
		{14, ITEM_KOE01},
	};



    //課金パック
    const string SKU_ITEM_001 = "junction.taptap.item_gem001";//ジェム
    /// <summary>
    /// Store product ids; each one is registered in Awake and looked up in the store inventory.
    /// </summary>
    const string SKU_ITEM_002 = "junction.taptap.item_gem002";
    const string SKU_ITEM_003 = "junction.taptap.item_gem003";
    const string SKU_ITEM_004 = "junction.taptap.item_gem004";

    const string SKU_ITEM_KOA01 = "junction.taptap.item_koa01";
    const string SKU_ITEM_KOB01 = "junction.taptap.item_kob01";
    const string SKU_ITEM_KOB02 = "junction.taptap.item_kob02";
    const string SKU_ITEM_KOB03 = "junction.taptap.item_kob03";
    const string SKU_ITEM_KOC01 = "junction.taptap.item_koc01";
    const string SKU_ITEM_KOC02 = "junction.taptap.item_koc02";
    const string SKU_ITEM_KOD01 = "junction.taptap.item_kod01";
    const string SKU_ITEM_KOD02 = "junction.taptap.item_kod02";
    const string SKU_ITEM_KOD03 = "junction.taptap.item_kod03";
    const string SKU_ITEM_KOE01 = "junction.taptap.item_koe01";

    /// <summary>
    /// Set by Purchase and cleared by the first purchase callback, so PaymentManager.OnPurchased is
    /// called only for purchases started through Purchase.
    /// </summary>
    static bool _purchaseing = false;
    /// <summary>
    /// True only after the last product-detail fetch succeeded; Restore clears it until the result
    /// comes back.
    /// </summary>
    static bool _isRestored = false;

    protected override void Awake()
    {
        _purchaseing = false;
        foreach (var item in DIC_ITEMS.Values)
        {
            // Every product must be registered before the store is loaded, or it cannot be bought
            // or found in the inventory.
            SA_Singleton<AndroidInAppPurchaseManager>.Instance.AddProduct(item.SKU);
        }

        AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
        AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;
    }

    public override void Connect()
    {
        // When already connected, nothing is requested and PaymentManager.OnConnected is not
        // called.
        if (!SA_Singleton<AndroidInAppPurchaseManager>.Instance.IsConnected)
        {
            // One-shot subscription: OnBillingConnected removes itself when the setup result
            // arrives.
            AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
            SA_Singleton<AndroidInAppPurchaseManager>.Instance.LoadStore();
        }
    }

    public override void Restore()
    {
        _isRestored = false;
        // The handler removes itself once called, so each Restore sees exactly one result.
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;
        SA_Singleton<AndroidInAppPurchaseManager>.Instance.RetrieveProducDetails();
    }

    public override void Purchase(int itemID)
    {
        _purchaseing = true;
        // The outcome arrives later in OnProductPurchased.
        SA_Singleton<AndroidInAppPurchaseManager>.Instance.Purchase(DIC_ITEMS[itemID].SKU);
    }

    /// <summary>
    /// 他の決済と統一性を持たせるダミーメソッド
    /// </summary>
    /// <param name="itemID">消費する商品のID</param>
    public void Consume(int itemID)
    {
    }

    public void Consume(string SKU)
    {
        // The outcome arrives in OnProductConsumed.
        SA_Singleton<AndroidInAppPurchaseManager>.Instance.Consume(SKU);
    }

    public override bool isConnected
    {
        get
        {
            return SA_Singleton<AndroidInAppPurchaseManager>.Instance.IsConnected;
        }
    }

    public override bool isRestored
    {
        get
        {
            return _isRestored;
        }
    }


    #region 内部処理

    /// <summary>
    /// 商品購入後処理(自動消費で呼ばれる)
    /// </summary>
    /// <param name="purchase">A purchase object.</param>
    static void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase)
    {
        // Fetching product details again makes OnRetrieveProductsFinised rebuild the unlock flags
        // and report through PaymentManager.OnRestored.
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;
        SA_Singleton<AndroidInAppPurchaseManager>.Instance.RetrieveProducDetails();
    }

    /// <summary>
    /// Keeps a second ConsumeAllItems run from starting while one is in progress.
    /// </summary>
    static bool requestingConsume = false;
    /// <summary>
    /// Wait signal for ConsumeAllItems: set when a consume request goes out, cleared when a
    /// successful consume comes back.
    /// </summary>
    static bool sendingConsume = false;

    /// <summary>
    /// 商品消費後処理
    /// </summary>
    /// <param name="purchase">A purchase object.</param>
    static void OnProcessingConsumeProduct(GooglePurchaseTemplate purchase)
    {
        sendingConsume = false;
    }

    #region event

    /// <summary>
    /// 購入処理の返信
    /// </summary>
    /// <param name="result">Result.</param>
    static void OnProductPurchased(BillingResult result)
    {
        // A successful purchase refreshes the inventory even if it was not started by Purchase.
        if (result.isSuccess)
        {
            OnProcessingPurchasedProduct(result.purchase);
        }

        if (_purchaseing)
        {
            _purchaseing = false;
            // Reports both success and failure, but only for a purchase this class started.
            SingletonMonoBehaviour<PaymentManager>.Instance.OnPurchased(result.isSuccess);
        }
    }

    /// <summary>
    /// 消費処理の返信
    /// </summary>
    /// <param name="result">Result.</param>
    static void OnProductConsumed(BillingResult result)
    {
        // A failed consume leaves sendingConsume set, so ConsumeAllItems waits out its 5 second
        // timeout for that item.
        if (result.isSuccess)
        {
            OnProcessingConsumeProduct(result.purchase);
        }
    }

    /// <summary>
    /// GoogleStoreとの接続処理結果
    /// </summary>
    /// <param name="result">Result.</param>
    private static void OnBillingConnected(BillingResult result)
    {
        // Unsubscribes before anything else so a later setup result cannot reach this handler
        // again.
        AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
        // A failed connection is not reported to PaymentManager.
        if (result.isSuccess)
        {
            SingletonMonoBehaviour<PaymentManager>.Instance.OnConnected(result.isSuccess);
        }
    }

    /// <summary>
    /// 購入商品一覧の取得結果
    /// </summary>
    /// <param name="result">Result.</param>
    static void OnRetrieveProductsFinised(BillingResult result)
    {
        // Removing the handler first keeps repeated Restore calls from stacking subscriptions.
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;
        if (result.isSuccess)
        {
            UpdateStoreData();
            _isRestored = true;
        }
        else
        {
            _isRestored = false;
        }

        // Called on both success and failure, after _isRestored has been updated.
        SingletonMonoBehaviour<PaymentManager>.Instance.OnRestored(result.isSuccess);
    }
    #endregion

    /// <summary>
    /// もらった購入一覧の情報を元に手持ちのアイテム状態を同期します
    /// </summary>
    static void UpdateStoreData()
    {
        //全て初期化
        foreach (var item in DIC_ITEMS.Values)
        {
            // Every item's flag is overwritten from the inventory, so items not owned become
            // locked again.
            GameManager._shopItemStatus.statusList[item.ID - 1]._isUnlock = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased(item.SKU);
        }
        // Redraws every payment segment from the new flags.
        Singleton<PaymentSegmentManager>.Instance.UpdateFlags();
    }

    /// <summary>
    /// Must run as a coroutine, since it yields one frame at a time while waiting. Each wait lasts
    /// up to 5 seconds counted with Time.deltaTime; while Time.timeScale is 0, the timer does not
    /// advance.
    /// </summary>
    public IEnumerator ConsumeAllItems()
    {
        if (!requestingConsume)
        {
            float timeout = 0f;
            requestingConsume = true;
            foreach (var data in DIC_ITEMS.Values)
            {
                timeout = 0f;
                sendingConsume = false;
                // ConsumeItem sets sendingConsume only for owned items, so an item that is not
                // owned skips the wait without giving up a frame.
                ConsumeItem(data.SKU);
                while (sendingConsume && timeout < 5f)
                {
                    timeout += Time.deltaTime;
                    yield return null;
                }
            }

            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;
            SA_Singleton<AndroidInAppPurchaseManager>.Instance.RetrieveProducDetails();
            timeout = 0f;
            // Only OnProcessingConsumeProduct clears this flag, so the wait after the detail fetch
            // ends on a consume callback or after 5 seconds.
            sendingConsume = true;
            while (sendingConsume && timeout < 5f)
            {
                timeout += Time.deltaTime;
                yield return null;
            }

            requestingConsume = false;
        }
    }
    #endregion 内部処理

    public void ConsumeItem(string SKU)
    {
        // Only owned products are sent to the store to be consumed.
        if (SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased(SKU))
        {
            sendingConsume = true;
            Consume(SKU);
        }
    }
}
