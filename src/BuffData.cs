/// <summary>
/// Mutable holder pairing a BuffType with float LeftTime and Param values.
/// </summary>
public class BuffData
{
    public BuffData()
    {
    }

    public BuffType Type
    {
        get;
        set;
    }

    public float LeftTime
    {
        get;
        set;
    }

    public float Param
    {
        get;
        set;
    }
}
