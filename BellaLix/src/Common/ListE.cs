using System;
using System.Collections.Generic;

/// <summary>
/// List helpers.
/// </summary>
public static class ListE
{
    /// <summary>
    /// Hands each item to the action, then empties the list.
    /// </summary>
    public static void Clear<T>(this List<T> list, Action<T> action)
    {
        foreach (var item in list)
        {
            action(item);
        }
        list.Clear();
    }
}
