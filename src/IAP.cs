using UnityEngine;

/// <summary>
/// Purchases of the older title screen. They go through the same store as the shop (SdkLogic and
/// GoogleSdk, by the BuyProduct event); a paid product is reported back to Game.
/// </summary>
public class IAP
{
    private static IAP _instance;

    public static IAP Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new IAP();
            }
            return _instance;
        }
    }

    private ProductData _pending;

    private IAP()
    {
        AppMgr.Instance.EventMgr.AddListener(EventEnums.PayRemoveAdsSuccess, OnRemoveAdsPaid);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.PaySuccess, OnProductPaid);
    }

    public void BuyRemoveAds()
    {
        Buy(GameConfig.NoAdProductData);
    }

    /// <summary>
    /// The store sells no double-coins product.
    /// </summary>
    public void BuyDoubleCoins()
    {
        Debug.LogWarning("double coins is not sold in the store");
    }

    public void BuyConsumable(int index)
    {
        if (index < 0 || index >= GameConfig.GoogleStoreProducts.Count)
        {
            Debug.LogWarning("no product at " + index);
            return;
        }
        Buy(GameConfig.GoogleStoreProducts[index]);
    }

    /// <summary>
    /// Coin packs are consumed; only the removal of ads, kept by GameData, is restored.
    /// </summary>
    public void RestorePurchases()
    {
        if (GameData.NoAds)
        {
            Game.Instance.OnAdsRemoved();
        }
    }

    private void Buy(ProductData product)
    {
        _pending = product;
        AppMgr.Instance.EventMgr.QueueEvent(new ParamEvent<ProductData>(EventEnums.BuyProduct, product));
    }

    private void OnRemoveAdsPaid(IEventData obj)
    {
        if (_pending == GameConfig.NoAdProductData)
        {
            _pending = null;
            Game.Instance.OnAdsRemoved();
        }
    }

    private void OnProductPaid(IEventData obj)
    {
        ProductData product = (obj as ParamEvent<ProductData>).GetParam();
        if (_pending == product)
        {
            _pending = null;
            Game.Instance.OnCoinsPurchased(product.GoldNum);
        }
    }
}
