/*
 * Array-backed LIFO stack of Point values that starts with 16384 slots and doubles when full.
 * Clear only resets the count, and Pop on an empty stack throws InvalidOperationException.
 */
using UnityEngine;

public class FastStack
{
    Point[] stack;
    int count;
    int capacity = 16384;
    public FastStack()
    {
        stack = new Point[capacity];
        count = 0;
    }

    public void Clear()
    {
        count = 0;
    }

    public Point Pop()
    {
        if (count <= 0)
            throw new System.InvalidOperationException();
        return stack[--count];
    }

    public void Push(Point item)
    {
        // Grows before writing by copying all existing entries, so the 16385th push moves the
        // stack to 32768 slots.
        if (count == capacity)
        {
            int newCapacity = capacity * 2;
            Point[] array = new Point[newCapacity];
            for (int j = 0; j < capacity; j++)
            {
                array[j] = stack[j];
            }
            capacity = newCapacity;
            stack = array;
            Debug.Log("stack resized to " + capacity);
        }
        stack[count++] = item;
    }

    public int Size()
    {
        return count;
    }
}
