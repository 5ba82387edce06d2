using System;

/// <summary>
/// IEventMgr - 消息管理器接口。
/// </summary>
public interface IEventMgr
{
    /// <summary>
    /// 为消息类型添加监听。
    /// </summary>
    /// <param name="eventType">消息类型。</param>
    /// <param name="eventHandler">处理监听器的代理对象。</param>
    /// <returns>如果添加成功则返回true，否则返回false。</returns>
    bool AddListener(uint eventType, Action<IEventData> eventHandler);

    /// <summary>
    /// 从消息类型中移除监听。
    /// </summary>
    /// <param name="eventType">消息类型</param>
    /// <param name="eventHandler">要移除的监听处理器代理。</param>
    /// <returns>如果移除成功则返回true，否则返回false。</returns>
    bool RemoveListener(uint eventType, Action<IEventData> eventHandler);

    /// <summary>
    /// 触发消息。
    /// </summary>
    /// <param name="eventData">消息数据。</param>
    /// <returns>如果触发成功则返回true，否则返回false。</returns>
    bool TriggerEvent(IEventData eventData);

    /// <summary>
    /// 队列化消息。
    /// </summary>
    /// <param name="eventData">消息数据。</param>
    /// <returns>如果队列化成功则返回true，否则返回false。</returns>
    bool QueueEvent(IEventData eventData);

    /// <summary>
    /// Queues an event that carries only its type id, for listeners that need no payload; use
    /// QueueEvent otherwise. Like QueueEvent, it enqueues rather than firing at once as
    /// TriggerEvent does; the queue is worked through by Update within maxMillis.
    /// </summary>
    bool QueueSimpleEvent(uint eventType);

    /// <summary>
    /// 停止消息传播。
    /// </summary>
    /// <param name="eventType">消息类型。</param>
    /// <param name="allOfType">是否所有此类型。</param>
    /// <returns>如果停止消息传播成功则返回true，否则返回false。</returns>
    bool AbortEvent(uint eventType, bool allOfType);

    /// <summary>
    /// 更新消息队列。
    /// </summary>
    /// <param name="maxMillis">限制消息的处理时间。</param>
    /// <returns>如果更新消息队列成功则返回true，否则返回false。</returns>
    bool Update(long maxMillis);
}
