/*
 * Shop window whose tabs open or close separate skin and gem pages by queuing events rather than
 * calling them. Opening selects the skin tab and requests the skin page. Hiding asks for both
 * pages to be hidden, and closing also returns to the main menu.
 */
using UnityEngine;

public class ShopView : BaseUiView
{
    public GameObject CloseBtn;
    public TagMenu ChooseTag;
    private void Awake()
    {
        UGUIEventListener.Get(CloseBtn).onClick += OnClose;
        AppMgr.Instance.EventMgr.AddListener(EventEnums.ShowShopMenu, OnShowShop);
        ChooseTag.Init(OnChooseTag, null);
        Hide();
    }

    /// <summary>
    /// Maps the tab index to a page; an index that matches none of the Commons shop constants does
    /// nothing.
    /// </summary>
    private void OnChooseTag(int index, TagMenuItem tagObj)
    {
        switch (index)
        {
            case Commons.ShopTagSkin:
                OnShowSkin();
                break;
            case Commons.ShopTagGem:
                OnShowGem();
                break;
            case Commons.ShopTagItem:
                OnShowItem();
                break;
        }
    }

    void OnShowShop(IEventData obj)
    {
        ChooseTag.ChooseTag(Commons.ShopTagSkin);
        Show();
    }

    void OnShowGem()
    {
        AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.HideSkinMenu);
        AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.ShowGemShop);
    }

    void OnShowItem()
    {
    }

    void OnShowSkin()
    {
        AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.ShowSkinMenu);
        AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.HideGemShop);
    }

    /// <summary>
    /// Requests the skin page on every open before showing itself.
    /// </summary>
    protected override void Show()
    {
        OnShowSkin();
        base.Show();
    }

    /// <summary>
    /// Queues both page hides first, so the pages close together with the shop, including on the
    /// Hide call in Awake.
    /// </summary>
    protected override void Hide()
    {
        AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.HideSkinMenu);
        AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.HideGemShop);
        base.Hide();
    }

    private void OnClose(GameObject go)
    {
        Hide();
        AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.ShowMainMenu);
    }
}
