/*
 * Sells box upgrades (levels 1 to 9) and speed upgrades (levels 1 to 3) through
 * PrironorSDKController, and replays restored purchases into saved progress. Awake requests
 * product info and subscribes to the restore-ID event. The buy methods store an after-purchase
 * delegate and map a level to a product ID. When the SDK reports status 0,
 * OnPrironorPurchaseProductSuccess runs the delegate for that product family. A restore stores the
 * returned IDs and runs CheckProduct, which rewrites MinLevel, MaxLevel and SpawnTime in
 * PlayerPrefsManager and upgrades cats and boxes already in the scene.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PurchaserManager : MonoBehaviour
{
    /// <summary>
    /// These public static fields can be reassigned at runtime, and
    /// OnPrironorPurchaseProductSuccess compares purchased IDs against their current values.
    /// </summary>
    public static string kProductIDBox1 = "ccbox1";

    public static string kProductIDBox2 = "ccbox2";

    public static string kProductIDBox3 = "ccbox3";

    public static string kProductIDBox4 = "ccbox4";

    public static string kProductIDBox5 = "ccbox5";

    public static string kProductIDBox6 = "ccbox6";

    public static string kProductIDBox7 = "ccbox7";

    public static string kProductIDBox8 = "ccbox8";

    public static string kProductIDBox9 = "ccbox9";

    public static string kProductIDSpeed1 = "ccspeed1";

    public static string kProductIDSpeed2 = "ccspeed2";

    public static string kProductIDSpeed3 = "ccspeed3";

    /// <summary>
    /// Only the latest delegate is kept, so a second purchase started before the first one's
    /// callback replaces it.
    /// </summary>
    public BuyAfterDo BuyUpgradeBuildingAfterDo;

    public BuyAfterDo BuyReduceSpawnTimeAfterDo;
	
	/// <summary>
	/// Stays null until OnGetRestoreIdSuccess receives a non-empty array. ProductHasReceipt reads
	/// its Length, so it must not run before then.
	/// </summary>
	private string[] _restoreIds;

    private void Awake()
    {
        Prironor_GetProductInfo();
        PrironorSDKController.GetInstance().OnGetRestoreProductIdSuccess += OnGetRestoreIdSuccess;
    }

    void Start()
    {
    }

    private void CheckProduct()
    {
        bool haveBuyBox = false, haveBuySpeed = false;
        int stage = SceneManager.GetActiveScene().buildIndex;
        // Levels go up in order and each owned box sets MinLevel to level + 1, so the highest
        // owned box wins. For example, owning ccbox3 and ccbox7 leaves MinLevel at 8.
        for (int i = 1; i <= 9; i++)
            SetBuildingAndSpeed(stage, i, ref haveBuyBox, ref haveBuySpeed);
        // Without any box receipt MinLevel is reset to 1; without any speed receipt SpawnTime is
        // reset to 10.
        PlayerPrefsManager.MinLevel = (haveBuyBox) ? PlayerPrefsManager.MinLevel : 1;
        PlayerPrefsManager.SpawnTime = (haveBuySpeed) ? PlayerPrefsManager.SpawnTime : 10;
    }

    private void SetBuildingAndSpeed(int stage, int level,ref bool haveBuyBox, ref bool haveBuySpeed)
    {
        // Other stages look for IDs with a "b" suffix, so stage 2, level 3 checks "ccbox3b".
        string stageStr = (stage == 1) ? string.Empty : "b";
        if (ProductHasReceipt("ccbox" + level.ToString() + stageStr))
        {
            PlayerPrefsManager.MinLevel = level + 1;
            if (PlayerPrefsManager.MaxLevel < PlayerPrefsManager.MinLevel)
            {
                PlayerPrefsManager.MaxLevel = PlayerPrefsManager.MinLevel;
            }
            // Runs on every owned box, each time with the MinLevel reached so far.
            UpgradeBuildingInGame(stage);
            haveBuyBox = true;
        }
        // Only levels 1 to 3 have speed products, mapping to SpawnTime 5, 3 and 2. Because the
        // loop ascends, the highest owned level sets the final value.
        switch (level)
        {
            case 1:
                if (ProductHasReceipt("ccspeed" + level.ToString() + stageStr))
                {
                    PlayerPrefsManager.SpawnTime = 5;
                    haveBuySpeed = true;
                }
                break;
            case 2:
                if (ProductHasReceipt("ccspeed" + level.ToString() + stageStr))
                {
                    PlayerPrefsManager.SpawnTime = 3;
                    haveBuySpeed = true;
                }
                break;
            case 3:
                if (ProductHasReceipt("ccspeed" + level.ToString() + stageStr))
                {
                    PlayerPrefsManager.SpawnTime = 2;
                    haveBuySpeed = true;
                }
                break;
            default:
                break;
        }
    }

    private void UpgradeBuildingInGame(int stage)
    {
        if (SceneManager.GetActiveScene().buildIndex != stage) return;
        CatStand catStand = null;
        Cat cat = null;
        Box box = null;
        // Each stand is checked for a cat first and for a box only when no cat sits there. Only
        // the first child is examined, and anything below MinLevel is upgraded.
        for (int i = 0; i < SingletonMono<CatObjectGroup>.Instance.CatStandList.Count; i++)
        {
            catStand = SingletonMono<CatObjectGroup>.Instance.CatStandList[i];
            if (catStand.CatSit.childCount > 0)
            {
                cat = catStand.CatSit.GetChild(0).GetComponent<Cat>();
                if (cat != null)
                {
                    if (cat.Level < PlayerPrefsManager.MinLevel)
                    {
                        cat.IAPUpgradeCat();
                    }
                }
                cat = null;
            }
            else if (catStand.BoxSit.childCount > 0)
            {
                box = catStand.BoxSit.GetChild(0).GetComponent<Box>();
                if (box != null)
                {
                    if (box.SpawnLevel < PlayerPrefsManager.MinLevel)
                    {
                        box.IAPUpgradeLevel();
                    }
                }
                box = null;
            }
        }
    }

    public void InitializePurchasing()
    {
        if (IsInitialized()) return;
    }

    private bool IsInitialized()
    {
        return false;
    }

    public void BuyUpgradeBuilding(int level, BuyAfterDo buyAfterDo)
    {
        BuyUpgradeBuildingAfterDo = buyAfterDo;
        // Purchases are started only in build index 1; in other scenes the delegate is still
        // stored but nothing is bought.
        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            switch (level)
            {
                case 1:
                    Prironor_BuyProductID(kProductIDBox1);
                    break;
                case 2:
                    Prironor_BuyProductID(kProductIDBox2);
                    break;
                case 3:
                    Prironor_BuyProductID(kProductIDBox3);
                    break;
                case 4:
                    Prironor_BuyProductID(kProductIDBox4);
                    break;
                case 5:
                    Prironor_BuyProductID(kProductIDBox5);
                    break;
                case 6:
                    Prironor_BuyProductID(kProductIDBox6);
                    break;
                case 7:
                    Prironor_BuyProductID(kProductIDBox7);
                    break;
                case 8:
                    Prironor_BuyProductID(kProductIDBox8);
                    break;
                case 9:
                    Prironor_BuyProductID(kProductIDBox9);
                    break;
                default:
                    break;
            }
        }
    }

    public void BuySpawnTime(int level, BuyAfterDo buyAfterDo)
    {
        BuyReduceSpawnTimeAfterDo = buyAfterDo;
        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            switch (level)
            {
                case 1:
                    Prironor_BuyProductID(kProductIDSpeed1);
                    break;
                case 2:
                    Prironor_BuyProductID(kProductIDSpeed2);
                    break;
                case 3:
                    Prironor_BuyProductID(kProductIDSpeed3);
                    break;
                default:
                    break;
            }
        }
    }

    private void BuyProductID(string productId)
    {
    }
	private void Prironor_BuyProductID(string productId){
		// Status 0 means success; every other status is only logged.
		PrironorSDKController.GetInstance().PurchaseProduct(productId, (int status, string msg) => {
            if(status == 0){
			    this.OnPrironorPurchaseProductSuccess(productId);
                Debug.Log("Purchase:"+productId+"Success");
            }else{
                Debug.Log("Purchase:"+productId+"Fail");
            }
        });
	}

    private void OnPrironorPurchaseProductSuccess(string productId){
		// The product family is chosen by exact comparison with the static ID fields, so speed IDs
		// run the spawn-time delegate and box IDs run the building delegate.
		if (string.Equals(productId, kProductIDSpeed1) || string.Equals(productId, kProductIDSpeed2) || string.Equals(productId, kProductIDSpeed3))
		{
			if (BuyReduceSpawnTimeAfterDo != null) BuyReduceSpawnTimeAfterDo();
		}
		else if (string.Equals(productId, kProductIDBox1) || string.Equals(productId, kProductIDBox2) || string.Equals(productId, kProductIDBox3) ||
                    string.Equals(productId, kProductIDBox4) || string.Equals(productId, kProductIDBox5) || string.Equals(productId, kProductIDBox6) ||
                    string.Equals(productId, kProductIDBox7) || string.Equals(productId, kProductIDBox8) || string.Equals(productId, kProductIDBox9))
		{
			if (BuyUpgradeBuildingAfterDo != null) BuyUpgradeBuildingAfterDo();
		}
	}

    private void HandleRequestDelegate4(int status, string msg)
    {
    }

    private void HandleRequestDelegate3(int status, string msg)
    {
    }

    private void HandleRequestDelegate1(int status, string msg)
    {
    }

    private void HandleRequestDelegate2(int status, string msg)
    {
    }

    private void HandleRequestDelegate(int status, string msg)
    {
    }

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " +
                      Application.platform);
        }
    }
	public void Prironor_RestorePurchase(){
		PrironorSDKController.GetInstance().CheckRestore();
	}

    private void OnGetRestoreIdSuccess(string[] ids){
        // An empty array leaves any earlier _restoreIds in place and skips CheckProduct.
        if(ids.Length == 0){
            Debug.Log("None restore id");
            return;
        }
        this._restoreIds = ids;
        Debug.Log("RestoreIds:"+this._restoreIds);
        CheckProduct();
    }
    /// <summary>
    /// Linear scan for an exact, case-sensitive match.
    /// </summary>
    public bool ProductHasReceipt(string productID)
    {
        bool hasReceipt = false;
		
		if(_restoreIds.Length <= 0){
			Debug.Log("RestoreIds is 0");
			return hasReceipt;
		}
		
		for(int i=0; i< _restoreIds.Length;i++){
			if(_restoreIds[i] == productID){
				hasReceipt = true;
				break;
			}
		}
        return hasReceipt;
    }

    public string ProductPrice(string productID)
    {
        Debug.Log(productID);
        return string.Empty;
    }
	public string Prironor_ProductPrice(string productID){
		return PrironorSDKController.GetInstance().GetProductPrice(productID);
	}

    /// <summary>
    /// Builds "ccbox1;" through "ccbox9;" followed by "ccspeed1;" through "ccspeed3;", with a
    /// trailing semicolon and no "b"-suffixed IDs.
    /// </summary>
    public void Prironor_GetProductInfo(){
        string productIds = string.Empty;
        for(int i=1;i <=9;i++){
            productIds = productIds+"ccbox"+i+";";
        }
        for(int i=1;i <=3;i++){
            productIds = productIds+"ccspeed"+i+";";
        }
        Debug.Log("ids:"+productIds);
        PrironorSDKController.GetInstance().GetProductInfo(productIds);
    }
}
