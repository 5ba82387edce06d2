/*
 * Removes, in place, the first element that matches a predicate. Returns false for a null list, a
 * null predicate, an empty list or no match.
 */
using System;
using System.Collections.Generic;
public static class ListUtils
{
    public static bool RemoveFirstMatch<T>(List<T> targetList, Predicate<T> match)
    {
        if (targetList == null || match == null || targetList.Count <= 0) return false;
        int target = targetList.FindIndex(match);
        if (target != -1)
        {
            targetList.RemoveAt(target);
            return true;
        }
        return false;
    }
}
