// Stand-in for the store plugin (GleyEasyIAP's IAPManager and StoreProduct): the products are known
// with their values and price strings, nothing is owned, and nothing is bought unless a test's own
// call sets testPurchasesSucceed.
using System.Collections.Generic;
using GleyEasyIAP;
using UnityEngine;
using UnityEngine.Events;

namespace GleyEasyIAP
{
    public class StoreProduct
    {
        public string productName;
        public ProductType productType;
        public bool active;
        public int value;
        public string localizedPriceString;

        public StoreProduct(ShopProductNames name, ProductType type, int value, string price)
        {
            productName = name.ToString();
            productType = type;
            this.value = value;
            localizedPriceString = price;
        }
    }
}

public class IAPManager
{
    private static IAPManager instance;
    public static IAPManager Instance { get { return instance ?? (instance = new IAPManager()); } }

    // Test hook: only a test sets this; the game and the host never do.
    public bool testPurchasesSucceed;

    // Coin packs (soft currency), credit packs (the Hard ones), the free video rewards, the two
    // mixed packs (their contents come from GameStatusTracker) and the non-consumables.
    private readonly List<StoreProduct> products = new List<StoreProduct>
    {
        new StoreProduct(ShopProductNames.TraineePack, ProductType.Consumable, 1000000, "$0.99"),
        new StoreProduct(ShopProductNames.JuniorPack, ProductType.Consumable, 3000000, "$2.99"),
        new StoreProduct(ShopProductNames.SecondOfficerPack, ProductType.Consumable, 5000000, "$4.99"),
        new StoreProduct(ShopProductNames.FirstOfficerPack, ProductType.Consumable, 15000000, "$9.99"),
        new StoreProduct(ShopProductNames.Captain, ProductType.Consumable, 60000000, "$19.99"),
        new StoreProduct(ShopProductNames.TraineePackHard, ProductType.Consumable, 50, "$0.99"),
        new StoreProduct(ShopProductNames.JuniorPackHard, ProductType.Consumable, 150, "$2.99"),
        new StoreProduct(ShopProductNames.SecondOfficerPackHard, ProductType.Consumable, 250, "$4.99"),
        new StoreProduct(ShopProductNames.FirstOfficerPackHard, ProductType.Consumable, 750, "$9.99"),
        new StoreProduct(ShopProductNames.CaptainHard, ProductType.Consumable, 3000, "$19.99"),
        new StoreProduct(ShopProductNames.AdsFree, ProductType.NonConsumable, 0, "$2.99"),
        new StoreProduct(ShopProductNames.Subscription, ProductType.Subscription, 0, "$4.99"),
        new StoreProduct(ShopProductNames.FreeCoins, ProductType.Consumable, 30000, "Free"),
        new StoreProduct(ShopProductNames.FreeCredits, ProductType.Consumable, 5, "Free"),
        new StoreProduct(ShopProductNames.BuyAllBoats, ProductType.NonConsumable, 0, "$19.99"),
        new StoreProduct(ShopProductNames.NavigatorPack, ProductType.Consumable, 0, "$9.99"),
        new StoreProduct(ShopProductNames.ExplorerPack, ProductType.Consumable, 0, "$14.99"),
    };

    private StoreProduct Find(ShopProductNames name)
    {
        return products.Find(p => p.productName == name.ToString());
    }

    public void InitializeIAPManager(UnityAction<Status, string, List<StoreProduct>> InitializeResult)
    {
        Debug.Log("IAPManager: store initialized with " + products.Count + " products");
        InitializeResult?.Invoke(Status.Success, string.Empty, new List<StoreProduct>(products));
    }

    public void BuyProduct(ShopProductNames productName, UnityAction<Status, string, StoreProduct> BuyComplete)
    {
        StoreProduct product = Find(productName);
        if (testPurchasesSucceed)
        {
            Debug.Log("IAPManager: test purchase of " + productName);
            BuyComplete?.Invoke(Status.Success, string.Empty, product);
        }
        else
        {
            Debug.Log("IAPManager: purchase of " + productName + " not available");
            BuyComplete?.Invoke(Status.Fail, "Purchases are not available", product);
        }
    }

    public void RestorePurchases(UnityAction<Status, string, StoreProduct> ProductRestored)
    {
        Debug.Log("IAPManager: nothing to restore");
    }

    public int GetValue(ShopProductNames product) { return Find(product).value; }

    public string GetLocalizedPriceString(ShopProductNames product) { return Find(product).localizedPriceString; }
}

// RefuelPopup and RepairPopup import Unity IAP's namespace without using any of its types.
namespace UnityEngine.Purchasing
{
    internal static class UnityPurchasingPlaceholder { }
}
