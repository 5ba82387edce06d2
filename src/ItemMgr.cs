/*
 * Runs spawning for the item mode. On ItemGameStart it starts a coroutine on AppMgr that spawns a
 * wave every ItemRefreshInterval seconds: ItemRefreshCnt pooled items at each of the first
 * ItemSpawnPointNum grid points. On ItemGameStop, or per item on DestroyItem, it hands actors back
 * to ItemPool. _items tracks every live actor so that a stop can return them all. Init must run
 * before either event fires, because it creates the pool, the list and the spawn grid.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public static class ItemMgr {
    static ItemPool _itemPool;
    static Coroutine _refreshCoroutine;
    static WaitForSeconds _refreshWait;
    static WaitForSeconds _waitOneSec;

    static Vector3[] itemSpawnPoints;
    /// <summary>
    /// The spawn points form a 3 by 3 grid, hence nine.
    /// </summary>
    const int SpawnPointCnt = 9;

    static List<ItemActor> _items;

    public static void Init()
    {
        _itemPool = new ItemPool();
        _items = new List<ItemActor>();

        AppMgr.Instance.EventMgr.AddListener(EventEnums.ItemGameStart, OnItemGameStart);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.ItemGameStop, OnItemGameStop);
        AppMgr.Instance.EventMgr.AddListener(EventEnums.DestroyItem, OnItemDestroy);


        // The offsets are not symmetric around the centre: with WorldSize 60 the columns fall at
        // -10, 0 and 20.
        float[] xOffsets = new float[3] { -Settings.WorldSize / 6, 0, Settings.WorldSize / 3 };
        float[] yOffsets = new float[3] { -Settings.WorldSize / 6, 0, Settings.WorldSize / 3 };

        itemSpawnPoints = new Vector3[SpawnPointCnt];
        int curIndex = 0;
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                // The grid is filled column by column: indices 0 to 2 share xOffsets[0], so the
                // first three points form the left column.
                itemSpawnPoints[curIndex] = new Vector3(xOffsets[i], yOffsets[j]);
                curIndex++;
            }
        }
        _waitOneSec = new WaitForSeconds(1);
        _refreshWait = new WaitForSeconds(GameConfig.ItemRefreshInterval);
    }

    static void OnItemDestroy(IEventData obj)
    {
        ParamEvent<ItemActor> pEvent = obj as ParamEvent<ItemActor>;
        ItemActor item = pEvent.GetParam();
        _itemPool.ReturnItem(item);
        _items.Remove(item);
    }

    /// <summary>
    /// A second start while running stops the old coroutine and returns all live items first, so
    /// only one spawner runs at a time.
    /// </summary>
    static void OnItemGameStart(IEventData obj)
    {
        if (_refreshCoroutine != null)
            OnItemGameStop(null);
        _refreshCoroutine = AppMgr.Instance.StartCoroutine(RefreshItemProcess());
    }

    static void OnItemGameStop(IEventData obj)
    {
        if (_refreshCoroutine != null)
        {
            AppMgr.Instance.StopCoroutine(_refreshCoroutine);
            _refreshCoroutine = null;
        }

        // Items removed earlier through DestroyItem are no longer in the list, so this loop does
        // not pool them a second time.
        for (int i = 0, len = _items.Count; i < len; i++)
        {
            _itemPool.ReturnItem(_items[i]);
        }
        _items.Clear();
    }


    static IEnumerator RefreshItemProcess()
    {
        while (true)
        {
            int configCnt = ItemConfig.AllConfigs.Count;
            int dirCnt = ItemConfig.DirArray.Length;
            int dirIndex = 0;
            // Caps the configured count at the nine grid points so the index stays inside
            // itemSpawnPoints.
            int spawnPointNum = Mathf.Min(SpawnPointCnt, GameConfig.ItemSpawnPointNum);
            for (int i = 0; i < spawnPointNum; i++)
            {
                Vector3 spawnPoint = itemSpawnPoints[i];
                for (int j = 0; j < GameConfig.ItemRefreshCnt; j++)
                {
                    ItemConfig config = ItemConfig.AllConfigs[Random.Range(0, configCnt)];
                    // Directions cycle through DirArray across the whole wave and wrap to 0: with
                    // 4 directions and 6 items, the indices run 0,1,2,3,0,1.
                    if (dirIndex >= dirCnt)
                    {
                        dirIndex = 0;
                    }
                    Vector2 tmpDirection = ItemConfig.DirArray[dirIndex];
                    ///增加方向随机值
                    float offsetVar = 0.3f;
                    // Each component gets up to 0.3 of random jitter either way, and normalizing
                    // restores unit length.
                    tmpDirection = new Vector2(tmpDirection.x + Random.Range(-offsetVar, offsetVar),
                        tmpDirection.y + Random.Range(-offsetVar, offsetVar)).normalized;
                    dirIndex++;
                    ItemActor item = _itemPool.GetItem();
                    item.Init(config, spawnPoint, tmpDirection);
                    _items.Add(item);
                }
            }
            //刷新完随机特质
            AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.ItemOccured);

            // Counts down in one-second waits. ItemOccurTimeLeft fires only at 5, 4, 3, 2 and 1
            // seconds left, never at 0, after which the outer loop spawns the next wave at once.
            int leftTime = GameConfig.ItemRefreshInterval;
            while (leftTime > 0)
            {
                yield return _waitOneSec;
                leftTime--;
                if (0 < leftTime && leftTime <= 5)
                {
                    AppMgr.Instance.EventMgr.QueueEvent(new ParamEvent<int>(EventEnums.ItemOccurTimeLeft, leftTime));
                }
            }
        }

    }
}
