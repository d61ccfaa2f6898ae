// Part of the NGUI replacement (stubs/NGUI): helpers to add children, destroy objects and find a component up the hierarchy.
using UnityEngine;

public static class NGUITools
{
    // An empty child object at the parent's origin.
    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject();
        Place(go, parent);
        return go;
    }

    // A copy of the prefab under the parent, at its origin with unit scale.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = parent != null ? Object.Instantiate(prefab, parent.transform) : Object.Instantiate(prefab);
        Place(go, parent);
        return go;
    }

    private static void Place(GameObject go, GameObject parent)
    {
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localScale = new Vector3(1f, 1f, 1f);
        }
    }

    // Takes an object out of its parent at once, so the parent no longer lists it, then destroys it.
    public static void Destroy(Object obj)
    {
        if (obj == null)
        {
            return;
        }
        GameObject go = obj as GameObject;
        if (go != null)
        {
            go.transform.parent = null;
        }
        Object.Destroy(obj);
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null)
            {
                return comp;
            }
        }
        return null;
    }
}
