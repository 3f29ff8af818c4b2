using System.Collections.Generic;
using UnityEngine;

/// <summary>Prefabs, built once in code with blank sprites and kept out of the scenes.</summary>
public static class EnemyPrefabs
{
    static readonly Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();

    public static GameObject Make(string kind)
    {
        if (!made.TryGetValue(kind, out GameObject prefab))
        {
            made[kind] = prefab = Build(kind);
        }
        return prefab;
    }

    static GameObject Build(string kind)
    {
        GameObject prefab = Host.Prefab(kind);
        return prefab;
    }
}
