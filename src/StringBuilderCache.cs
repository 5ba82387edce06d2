using System.Text;

/// <summary>
/// Keeps one StringBuilder for reuse, so building short strings does not allocate a new builder
/// each time.
/// </summary>
public static class StringBuilderCache
{
    private const int MaxBuilderSize = 360;

    [System.ThreadStatic]
    private static StringBuilder _cached;

    public static StringBuilder Acquire(int capacity)
    {
        if (capacity <= MaxBuilderSize)
        {
            StringBuilder sb = _cached;
            if (sb != null && capacity <= sb.Capacity)
            {
                _cached = null;
                sb.Clear();
                return sb;
            }
        }
        return new StringBuilder(capacity);
    }

    public static string GetStringAndRelease(StringBuilder sb)
    {
        string result = sb.ToString();
        if (sb.Capacity <= MaxBuilderSize)
        {
            _cached = sb;
        }
        return result;
    }
}
