using UnityEngine;

/// <summary>
/// LIFO store of Points. Clear only resets the count and keeps the array and its capacity.
/// </summary>
public class FastStack
{
    Point[] stack;
    int i;
    int n = 16384;
    public FastStack()
    {
        stack = new Point[n];
        i = 0;
    }

    public void Clear()
    {
        i = 0;
    }

    public Point Pop()
    {
        if (i <= 0)
            throw new System.InvalidOperationException();
        return stack[--i];
    }

    public void Push(Point item)
    {
        // When full, capacity doubles (16384 → 32768) and existing items are copied across. It
        // never shrinks.
        if (i == n)
        {
            int nLength = n * 2;
            Point[] array = new Point[nLength];
            for (int j = 0; j < n; j++)
            {
                array[j] = stack[j];
            }
            n = nLength;
            stack = array;
            Debug.Log("stack resized to " + n);
        }
        stack[i++] = item;
    }

    public int Size()
    {
        return i;
    }
}
