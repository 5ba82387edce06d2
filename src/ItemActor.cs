/*
 * Pairs a pooled item's logic with its scene object. The constructor instantiates ItemPrefab,
 * links its ItemView back to this actor and listens for player hits, then leaves the object
 * inactive until ItemPool calls OnEnable. A hit queues a DestroyItem event, which ItemMgr handles
 * by returning the item to the pool.
 */
using UnityEngine;

public class GetItemEvent { }
public class ItemActor {
    protected GameObject _colliderObj;
    protected Transform _colliderTrans;
    protected BoxCollider _collider;
    ItemView _view;
    public ItemActor()
    {
        GameObject prefab = Resources.Load<GameObject>("ItemPrefab");
        _colliderObj = GameObject.Instantiate(prefab);
        _colliderTrans = _colliderObj.transform;
        _collider = _colliderObj.GetComponent<BoxCollider>();
        _view = _colliderObj.GetComponent<ItemView>();
        _view.Attach(this);
        // The view reports a player touch, and the actor queues DestroyItem instead of disabling
        // itself, so removal happens in ItemMgr's handler.
        _view.OnHitPlayer += OnOnHitPlayer;
        _colliderObj.SetActive(false);
    }

    public ItemConfig Config { get; protected set; }

    void OnOnHitPlayer(Player player)
    {
        AppMgr.Instance.EventMgr.QueueEvent(new ParamEvent<ItemActor>(EventEnums.DestroyItem, this));
    }

    public void Init(ItemConfig config,Vector3 position, Vector3 diretion) {

        Config = config;
        _view.UpdateDisplay(config, position, diretion);
    }

    public void OnEnable()
    {
        _view.enabled = true;
        _colliderObj.SetActive(true);
    }

    public void OnDisable()
    {
        _view.ClearFollowTarget();
        _view.enabled = false;
        _colliderObj.SetActive(false);
    }

    /// <summary>
    /// 特质使用后的移动逻辑
    /// </summary>
    public void Move()
    {
    }
}
