/// <summary>
/// Item ids: ItemConfig.Id and the keys of the saved upgrade levels.
/// </summary>
public enum SpecialItemType
{
    Head = 1, //变大
    Speed = 2, //加速
    Ice = 3, //冰冻
    Sheild = 4, //护盾
    Magnet = 5, //磁铁
    Bomb = 6, //炸弹
}
