/// <summary>
/// The box of world positions the avatar crossed in one tail cell, (x1, y1) to (x2, y2), and its
/// centre (xc, yc). Hits on a tail are tested against these three points.
/// </summary>
public struct TailEdge
{
    public float x1;
    public float y1;
    public float x2;
    public float y2;
    public float xc;
    public float yc;
}
