/// <summary>
/// Implicit values from 0: Infinite is 0, LimitTime 1, Item 2.
/// </summary>
public enum GameType
{
	Infinite, // 无限模式
	LimitTime, // 时间模式
	Item, // 道具模式
}
