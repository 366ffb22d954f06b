/*
 * Keeps the store's product list and looks products up by id. Start fills the list through
 * LoadProductList and then calls SetProduct. LoadProductList calls LoadGoldDiamondConfigData only
 * while the list is empty. A lookup by id gives the first match, or null when none matches. A
 * successful transaction hands its product id to purchaseAction if one is set, and an error is
 * only logged with an [IAP] prefix. FormattedPrice groups thousands with commas, so 12000 becomes
 * "12,000".
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public partial class PurchaseManager
{
    public class ProductInfo
    {
        public string Id;
        public int Price;
        public int GoldNum;
        public string Name;
        // 0: NonConsumable, 1: Consumable, else Subscription; gold and diamond packs are consumed.
        public int STATUS = 1;

        public string FormattedPrice => Price.ToString("N0", CultureInfo.InvariantCulture);
    }

    private readonly List<ProductInfo> productInfoData = new List<ProductInfo>();

    void Start()
    {
        LoadProductList();
        SetProduct();
    }

    /// <summary>
    /// The product list, read from Product.json once
    /// </summary>
    private List<ProductInfo> LoadProductList()
    {
        if (productInfoData.Count == 0)
            LoadGoldDiamondConfigData();
        return productInfoData;
    }

    private ProductInfo GetProductInfo(string productId) => productInfoData.FirstOrDefault(p => p.Id == productId);

    private static string ProductInfoMap(ProductInfo info) =>
        $"\nId：{info.Id}\nName：{info.Name}\nPrice：{info.Price}\nGoldNum：{info.GoldNum}";

    private void OnTransactionSucceed(string productId) => purchaseAction?.Invoke(productId);

    private void OnTransactionError(string message) => Debug.LogError("[IAP]" + message);
}
