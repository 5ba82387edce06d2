/// <summary>
/// A cell of the map grid. A mutable value type: copies are edited without touching the original.
/// </summary>
public struct Point
{
    public int X;
    public int Y;

    public Point(int x, int y)
    {
        X = x;
        Y = y;
    }
}
