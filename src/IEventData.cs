/// <summary>
/// IEventData - 消息传递使用的数据结构。
/// </summary>
public interface IEventData
{
    /// <summary>
    /// 拷贝自身。
    /// </summary>
    /// <returns>返回自身的拷贝。</returns>
    IEventData DeepCopy();

    /// <summary>
    /// 获取消息唯一类型编号。
    /// </summary>
    /// <returns>返回消息唯一类型编号。</returns>
    uint GetEventType();

    /// <summary>
    /// 获取时间戳。
    /// </summary>
    /// <returns>返回时间戳。</returns>
    double GetTimeStamp();

    /// <summary>
    /// 获取事件名称。
    /// </summary>
    /// <returns>返回事件名称。</returns>
    string GetEventName();
}
