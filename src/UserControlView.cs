/*
 * In-game item button, visible from StartGame until GameOver or a forced exit from a time-limited
 * game. It shows the local player's item icon on PlayerGetItem and clears it on PlayerLoseItem. A
 * click queues UserClickUseItem for whichever listener handles using the item.
 */
using UnityEngine.UI;
using UnityEngine;

public class UserControlView : BaseUiView
{
    public Image ItemImage;
    public GameObject ItemUseBtn;

    void Awake()
    {
        AppMgr.Instance.EventMgr.AddListener(EventEnums.StartGame, OnGameStart);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.GameOver, OnGameOver);
	    AppMgr.Instance.EventMgr.AddListener(EventEnums.PlayerForceExitLimitTimeGame, OnGameOver);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.PlayerGetItem, OnPlayerGetItem);
	    AppMgr.Instance.EventMgr.AddListener(EventEnums.PlayerLoseItem, OnPlayerLoseItem);
	    // Assigned with = rather than +=, so this replaces any handler already set on the button.
	    UGUIEventListener.Get(ItemUseBtn).onClick = OnClick;
        ItemImage.enabled = false;
        Hide();
    }

    void OnPlayerLoseItem(IEventData obj)
    {
        var paramListEvent = obj as ParamListEvent;
	    // Events that are not a ParamListEvent are ignored, and events for other players leave the
	    // icon alone.
	    if(paramListEvent == null)
	    {
		    return;
	    }
	    var player = paramListEvent.GetParam<Player>(Commons.PARAM_PLAYER_INDEX);
	    if (player.IsLocal)
        {
            ItemImage.enabled = false;
        }
    }
	
	void OnClick(GameObject go)
	{
	    AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.UserClickUseItem);
	}

    void OnPlayerGetItem(IEventData obj)
    {
        var paramListEvent = obj as ParamListEvent;
	    if(paramListEvent == null)
	    {
		    return;
	    }
	    var player = paramListEvent.GetParam<Player>(Commons.PARAM_PLAYER_INDEX);
        if(!player.IsLocal)
        {
            return;
        }

        var cfg = paramListEvent.GetParam<ItemConfig>(Commons.PARAM_ITEMID_INDEX);
        ItemImage.sprite = Resources.Load<Sprite>(cfg.ResourceName);
        ItemImage.enabled = true;
    }

    void OnGameOver(IEventData obj)
    {
        Hide();
    }

    void OnGameStart(IEventData obj)
    {
        // Clears the icon after showing, so an item from the previous game does not carry over.
        Show();
	    ItemImage.enabled = false;
    }
}
