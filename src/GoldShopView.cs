/*
 * Builds one GoldProductView tile per configured Google store product under ContentTrans at
 * startup, then stays hidden until a ShowGemShop event shows it; HideGemShop hides it.
 */
using UnityEngine;

public class GoldShopView : BaseUiView
{
    public Transform ContentTrans;

    private void Awake()
    {
        AppMgr.Instance.EventMgr.AddListener(EventEnums.ShowGemShop, ShowMenu);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.HideGemShop, OnHide);

        var count = GameConfig.GoogleStoreProducts.Count;
        var res = Resources.Load("GoldProduct");
        for (var i = 0; i < count; i++)
        {
            // The GoldProduct prefab must carry a GoldProductView; each tile gets its product data
            // only here, once.
            var obj = Instantiate(res, ContentTrans) as GameObject;
            var itemView = obj.GetComponent<GoldProductView>();
            var data = GameConfig.GoogleStoreProducts[i];
            itemView.UpdateDisplay(data);
        }

        Hide();
    }

    private void OnHide(IEventData obj)
    {
        Hide();
    }

    private void ShowMenu(IEventData obj)
    {
        Show();
    }
}
