/*
 * Caches sprite arrays by Resources path. The first call loads, later calls return the same array,
 * and Clear forces a reload.
 */
using UnityEngine;
using System.Collections.Generic;

public static class ScriptCashe
{
    static readonly Dictionary<string, Sprite[]> cache = new Dictionary<string, Sprite[]>();

    public static Sprite[] LoadSprites(string path)
    {
        if(!cache.ContainsKey(path))
        {
            cache[path] = Resources.LoadAll<Sprite>(path);
        }
        return cache[path];
    }

    public static void Clear()
    {
        cache.Clear();
    }
}
