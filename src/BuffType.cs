/// <summary>
/// Explicit values start at 1, so default(BuffType) is 0, no named member.
/// </summary>
public enum BuffType
{
    HeadBigger = 1,//吞噬
    SpeedChange = 2,//速度改变
    Unbeatable = 3, //无敌
    Magnet = 4, //磁铁
    Boom = 5, //炸弹
    IceArea = 6,//冰冻区域
    Shield = 7, //护盾，与磁铁互斥
    Small = 8, //缩小
}
