/*
 * Drives PurchaseManager through OnPurchaseClicked and checks which product id, if any, reaches
 * the callback and which errors are reported. A fresh store is made per test, and Dispose turns
 * PaysPurchases back off so each test starts with purchases declined. Calling Frame before buying
 * is what separates an initialised store from one that reports an initialisation failure.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests : Scene, IDisposable
{
    private readonly PurchaseManager store;
    private string bought;

    public StoreTests() => store = Make<PurchaseManager>("store");

    public void Dispose() => UnityPurchasing.PaysPurchases = false;

    [Fact]
    public void APaidPurchaseHandsTheProductIdToTheCallback()
    {
        Frame();
        UnityPurchasing.PaysPurchases = true;
        store.OnPurchaseClicked("gold_300", id => bought = id);
        Assert.Equal("gold_300", bought);
    }

    [Fact]
    public void TheStoreDeclinesByDefaultAndEmptyIdsDoNothing()
    {
        Frame();
        Assert.Empty(Errors(() => store.OnPurchaseClicked("gold_60", id => bought = id)));
        Assert.Null(bought);

        store.OnPurchaseClicked("", id => bought = id);
        Assert.Null(bought);
    }

    [Fact]
    public void UnknownIdsAndAStoreNotInitialisedReportErrors()
    {
        UnityPurchasing.PaysPurchases = true;
        // No Frame has run yet, so the store is expected to report that it failed to initialise.
        Assert.Contains("PurchaseManager初始化失败", Errors(() => store.OnPurchaseClicked("gold_60", id => bought = id)));

        Frame();
        Assert.Contains("购买失败", Errors(() => store.OnPurchaseClicked("gold_1", id => bought = id)));
        Assert.Null(bought);
    }
}
