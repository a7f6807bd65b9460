// Stand-in for the UI toolkit: helpers over game objects: children, activity, depths, cameras.
using UnityEngine;

public static class NGUITools
{
    /// <summary>A new empty child of parent, on parent's layer.</summary>
    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject();
        Attach(parent, go);
        return go;
    }

    /// <summary>A copy of prefab made a child of parent, on parent's layer, placed at the parent's origin.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        if (go != null)
        {
            go.name = prefab.name;
            Attach(parent, go);
        }
        return go;
    }

    static void Attach(GameObject parent, GameObject go)
    {
        if (parent == null) return;
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
    }

    /// <summary>One more than the highest depth of the widgets on and under go.</summary>
    public static int CalculateNextDepth(GameObject go)
    {
        int depth = -1;
        foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>())
        {
            depth = Mathf.Max(depth, w.depth);
        }
        return depth + 1;
    }

    /// <summary>The camera that draws the layer, or null.</summary>
    public static Camera FindCameraForLayer(int layer)
    {
        int layerMask = 1 << layer;
        foreach (Camera cam in Object.FindObjectsOfType<Camera>())
        {
            if (GetActive(cam) && (cam.cullingMask & layerMask) != 0) return cam;
        }
        return null;
    }

    public static bool GetActive(Behaviour mb)
    {
        return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
    }

    public static bool GetActive(GameObject go)
    {
        return go != null && go.activeInHierarchy;
    }

    public static void SetActive(GameObject go, bool state)
    {
        if (go != null) go.SetActive(state);
    }

    /// <summary>The component on go or on the nearest object above it that has one.</summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T comp = Own<T>(t.gameObject);
            if (comp != null) return comp;
        }
        return null;
    }

    /// <summary>The component that go has, looked up without the engine adding one that is missing.</summary>
    internal static T Own<T>(GameObject go) where T : class
    {
        T[] all = go.GetComponents<T>();
        return all.Length > 0 ? all[0] : null;
    }

    public static T FindInParents<T>(Transform trans) where T : Component
    {
        return trans != null ? FindInParents<T>(trans.gameObject) : null;
    }

    /// <summary>The top object of go's hierarchy.</summary>
    public static GameObject GetRoot(GameObject go)
    {
        return go != null ? go.transform.root.gameObject : null;
    }
}
