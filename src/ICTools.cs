/*
 * Static helpers. One instantiates a prefab under a parent, resetting its local transform and
 * copying the parent's layer. The other builds a fill rect from a fraction.
 */
using UnityEngine;
public class ICTools : MonoBehaviour
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Instantiate(prefab);
        // With a null parent, the new object is still returned, but it is left unparented and its
        // transform is untouched.
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    /// <summary>
    /// Width is value clamped to 0..1, so 1.4 gives width 1 and -0.2 gives 0.
    /// </summary>
    public static Rect Mau(float value)
    {
        return new Rect(0, 0, Mathf.Clamp01(value), 1);
    }
}
