/*
 * Returns a non-negative int built from the first four bytes of a new GUID, redrawing until its
 * signed value differs from the previous call's.
 */
using System;

public static class IdUtils
{
    private static string _LastId = string.Empty;
    public static int GetNewId32()
    {
        string newId = _LastId;
        // The body always runs at least once because newId starts equal to _LastId.
        while (newId == _LastId)
        {
            byte[] bytes = Guid.NewGuid().ToByteArray();
            newId = BitConverter.ToInt32(bytes, 0).ToString();
        }
        _LastId = newId;

        int result = int.Parse(_LastId);

        if (result < 0)
        {
            // int.MinValue has no positive counterpart (Math.Abs would throw), so it becomes
            // int.MaxValue.
            result = result == int.MinValue ? int.MaxValue : Math.Abs(result);
        }
        return result;
    }
}
