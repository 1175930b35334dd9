/*
 * Sells wrench packs through the store's billing. Init asks the store for its products, and the
 * answer keeps only SKUs found in the wrench table and passes them to a buy panel that is open but
 * not yet filled. Buy starts a purchase, and a paid answer adds that SKU's wrenches to the saved
 * total. SKUs missing from the table are never listed, bought or credited.
 */
using System.Collections.Generic;

public class IAPManager
{
    // The store's wrench products, once the store has listed them.
    public static List<BillingProduct> skusList = new List<BillingProduct>();

    /// <summary>
    /// Wrenches credited per SKU, for example 150 for "wrench003".
    /// </summary>
    private static Dictionary<string, int> wrenchesForSku = new Dictionary<string, int>
    {
        { "wrench001", 20 },
        { "wrench002", 50 },
        { "wrench003", 150 },
        { "wrench004", 500 }
    };

    public static void Init()
    {
        Billing.QueryProducts(OnProductsReceived);
    }

    private static void OnProductsReceived(List<BillingProduct> products)
    {
        // A null answer keeps the list from the previous answer. Clearing before refilling means a
        // repeated answer replaces the entries instead of doubling them.
        if (products == null)
            return;

        skusList.Clear();

        foreach (BillingProduct product in products)
        {
            if (wrenchesForSku.ContainsKey(product.sku))
                skusList.Add(product);
        }

        // A buy panel that is already up gets its prices now.
        if (GUIIAP.instance != null && !GUIIAP.instance.isGuiSet)
            GUIIAP.instance.SetGuiIAP(skusList);
    }

    public static void Buy(string sku)
    {
        if (wrenchesForSku.ContainsKey(sku))
            Billing.Purchase(sku, OnPurchaseAnswered);
    }

    private static void OnPurchaseAnswered(string sku, bool isPaid)
    {
        if (!isPaid || !wrenchesForSku.ContainsKey(sku))
            return;

        MultiPlayerCharacter.WrenchAmount = MultiPlayerCharacter.WrenchAmount + wrenchesForSku[sku];
        MultiPlayerCharacter.Save();

        if (GUIGame.instance != null)
            GUIGame.instance.SetWrenchAmoutLabel();
    }

    // Wrenches in a product (the buy button's name).
    public static int GetWrenchAmount(string sku)
    {
        int wrenches;
        // For an unknown SKU, TryGetValue leaves wrenches at 0, so callers get 0 instead of an
        // exception.
        wrenchesForSku.TryGetValue(sku, out wrenches);
        return wrenches;
    }
}
