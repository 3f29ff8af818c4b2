using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>What the scenes and the prefabs are built of.</summary>
public static class Parts
{
    /// <summary>The prefab of that kind, built on the first call.</summary>
    public static GameObject Once(Dictionary<string, GameObject> made, string kind, Func<string, GameObject> build)
    {
        if (!made.TryGetValue(kind, out GameObject prefab))
        {
            made[kind] = prefab = build(kind);
        }
        return prefab;
    }

    public static GameObject Child(string name, Transform parent, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    public static void Sprite(GameObject go, string sprite, float width, float height)
    {
        go.AddComponent<SpriteRenderer>().sprite = new Sprite(sprite, width, height);
    }

    public static BoxCollider2D Box(GameObject go, float width, float height, bool trigger)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>A UI animator: on unscaled time, as the panels play while time is frozen; its clip, if any, sends the method at its end.</summary>
    public static void Animator(GameObject go, string clip = null, float length = 0, string method = null)
    {
        Animator animator = go.AddComponent<Animator>();
        animator.updateMode = AnimatorUpdateMode.UnscaledTime;
        if (clip != null)
        {
            animator.clips[clip] = new AnimationClip(length, false, (length, method));
        }
    }
}
