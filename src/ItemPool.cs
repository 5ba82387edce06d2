/*
 * Recycles ItemActor instances through a FIFO queue. GetItem reuses a queued actor or constructs a
 * new one and enables it either way. ReturnItem disables an actor and queues it, so the pool never
 * shrinks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemPool {
    Queue<ItemActor> _itemQueue;
    public ItemPool()
    {
        _itemQueue = new Queue<ItemActor>();
    }

    public ItemActor GetItem()
    {
        if(_itemQueue.Count > 0)
        {
            ItemActor anItem = _itemQueue.Dequeue();
            anItem.OnEnable();
            return anItem;
        }
        // no enough item instance
        ItemActor newItem = new ItemActor();
        newItem.OnEnable();
        return newItem;
    }

    public void ReturnItem(ItemActor item)
    {
        if (item == null)
            return;
        item.OnDisable();
        _itemQueue.Enqueue(item);
    }


}
