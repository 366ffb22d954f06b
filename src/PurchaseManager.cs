/*
 * Drives in-app purchases through Unity IAP as the store listener. Product definitions loaded from
 * Product.json into productInfoData are registered with a ConfigurationBuilder in
 * InitializePurchasing, and UnityPurchasing.Initialize later calls OnInitialized, which keeps the
 * store controller and extension provider. OnPurchaseClicked stores a callback and starts a
 * purchase; the store answers through ProcessPurchase or OnPurchaseFailed. Failures that happen
 * before the store is reached go to OnTransactionError.
 */
using System;
using System.IO;
using LitJson;
using SuperPush.Require;
using UnityEngine;
using UnityEngine.Purchasing;

public partial class PurchaseManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Replaced on every OnPurchaseClicked call that has a non-empty id; also exposed to Lua.
    /// </summary>
    public Action<string> purchaseAction;

    // Unity IAP objects 
    private IStoreController m_StoreController;
    /// <summary>
    /// Both this and m_StoreController must be set for IsInitialized to report true.
    /// </summary>
    private IExtensionProvider m_StoreExtensionProvider;

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Unity IAPの管理オブジェクト初期化完了
        Log.E("[IAP]OnInitialized: PASS");

        // IAP管理オブジェクトを保存
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
        // A store product is logged only when GetProductInfo knows its id; the others are skipped.
        var productList = LoadProductList();
        var allProducts = m_StoreController.products.all;
        Log.E("购买准备就绪：" + allProducts.Length);
        foreach (var product in allProducts)
        {
            var productInfo = GetProductInfo(product.definition.id);
            if (null == productInfo)
            {
                continue;
            }
            Log.E($"购买准备就绪：{product.definition.id}" +
                      $"\n可购买：{product.availableToPurchase}" +
                      $"\n价格Raw：{product.metadata.localizedPriceString}" +
                      $"\n价格：{string.Join(",", product.metadata.localizedPriceString)}" +
                      $"\n格式化价格：{productInfo.FormattedPrice}" +
                      $"{ProductInfoMap(productInfo)}");

            // 購入済みは残っているか
            if (product.hasReceipt)
            {
                Log.E($"{product.definition.id}により購入済み商品が存在します");
            }
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Unity IAPの管理オブジェクト初期化失敗
        Log.E($"[IAP]OnInitializeFailed -> 初期化失敗の原因 : {error}");
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        try
        {
            Log.E("购买成功：" + args.purchasedProduct.definition.id);
            OnTransactionSucceed(args.purchasedProduct.definition.id);
            // Pending leaves the transaction unconfirmed with the store until
            // ConfirmPendingPurchase is called for it; both the success path and the exception
            // path return it.
            return PurchaseProcessingResult.Pending;
        }
        catch (Exception e)
        {
            Log.E("购买成功：但是抛出错误" + e.Message);

            return PurchaseProcessingResult.Pending;
        }
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // 購入失敗, 失敗の原因を読み取ることができます
        Log.E($"[IAP] OnPurchaseFailed -> PurchaseFailureReason 失敗の原因 : {failureReason}");
    }

    public void OnPurchaseClicked(string productId, Action<string> action)
    {
        // A null or empty id returns without touching purchaseAction.
        if (string.IsNullOrEmpty(productId))
            return;
        purchaseAction = action;
        BuyProductID(productId);
    }

    #region [内购支付过程]

    /// <summary>
    /// 初始化支付系统
    /// </summary>
    private void InitPurchaser()
    {
        // Starts initialization only while no controller has been received.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    /// <summary>
    /// 设置测试用的商品ID
    /// </summary>
    private void SetProduct()
    {
        // サーバからのデータが反映されたのでInit
        InitPurchaser();
    }

    /// <summary>
    /// Holds the builder from the last InitializePurchasing call.
    /// </summary>
    private ConfigurationBuilder builder;

    /// <summary>
    /// 加载商品目录数据，初始化商品信息，调用生成IAP商品目录方法
    /// </summary>
    private void LoadGoldDiamondConfigData()
    {
        // File.ReadAllText throws if the file cannot be read, and Int32.Parse throws on a
        // non-integer price or count; either stops the load part way, with earlier entries already
        // added.
        string text = File.ReadAllText(Application.streamingAssetsPath + "/config/Product.json");
       
        if (!string.IsNullOrEmpty(text))
        {
            var cashInfos = JsonMapper.ToObject(text);
            // Expects a JSON array; each element becomes one ProductInfo appended to
            // productInfoData.
            for (int i = 0; i < cashInfos.Count; i++)
            {
                var info = cashInfos[i];
                productInfoData.Add(new ProductInfo
                {
                    Id = info["product_id"].ToString(),
                    Price = Int32.Parse(info["product_price"].ToString()),
                    GoldNum = Int32.Parse(info["product_num"].ToString()),
                    Name = info["product_name"].ToString()
                });
            }
        }
    }

    /// <summary>
    /// 生成IAP商品目录
    /// </summary>
    void InitializePurchasing()
    {
        // Calls made after a successful initialization do nothing.
        if (IsInitialized())
        {
            return;
        }

        Debug.Log("初始化支付系统");

        builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Every ProductInfo is registered under its Id, with the product type mapped from STATUS.
        foreach (var info in productInfoData)
        {
            var productType = GetProductType(info.STATUS);
            builder.AddProduct(info.Id, productType);
            Log.E($"购买初始化：{info.Id}[{info.Name}]");
        }

        UnityPurchasing.Initialize(this, builder);
    }

    private ProductType GetProductType(int status)
    {
        // 0 maps to NonConsumable, 1 to Consumable, and any other value to Subscription.
        return 0 == status
            ? ProductType.NonConsumable
            : (1 == status ? ProductType.Consumable : ProductType.Subscription);
    }

    //是否已初始化成功
    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    // 钻石支付流程
    // 使用渠道ID购买
    private void BuyProductID(string productId)
    {
        if (!IsInitialized())
        {
            Log.E("俩个控制器未能成功初始化,没有调用购买");
            OnTransactionError("PurchaseManager初始化失败");
            return;
        }

        Log.E("准备购买：" + productId);
        if (!string.IsNullOrEmpty(productId))
        {
            // WithID returns null for an id that is not in the configuration, which takes the
            // failure branch.
            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                Log.E(string.Format("发送购买请求,商品id={0}", product.definition.id));

                // Purchase
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Log.E("购买失败,1:商品为空,2:商品不能上架");
                OnTransactionError("购买失败,1:商品为空,2:商品不能上架");
            }
        }
        else
        {
            Log.E("商品id不存在");
            OnTransactionError("商品id不存在");
        }
    }

    #endregion
}
