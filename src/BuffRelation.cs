/// <summary>
/// None is 0, so default(BuffRelation) means the two buffs are unrelated.
/// </summary>
public enum BuffRelation
{
    None, //两者无关
    Replace, //两者互斥，new buff 替代 old buff
    Exclusive, //两者互斥，new buff不能添加到效果链上
}
