using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's helpers over the UI toolkit: the UI root, widget and panel depths, anchors and atlas UVs.
/// </summary>
public static class NGUIToolsAOE
{
    public enum AnchorSlot
    {
        Left,
        Right,
        Bottom,
        Top,
    }

    /// <summary>A point along a side of the anchor's target: the left or bottom, the centre, the right or top.</summary>
    public enum AnchorValue
    {
        Left,
        Bottom,
        Center,
        Right,
        Top,
    }

    /// <summary>Where the point lies along the side: 0 at the left or bottom, 1 at the right or top.</summary>
    private static float Relative(AnchorValue value)
    {
        switch (value)
        {
            case AnchorValue.Center:
                return 0.5f;
            case AnchorValue.Right:
            case AnchorValue.Top:
                return 1f;
            default:
                return 0f;
        }
    }

    /// <summary>One side of a rectangle anchored to a point of a target, plus a number of pixels.</summary>
    public class AnchorSetting
    {
        public AnchorSetting(Transform target, AnchorSlot slot, AnchorValue value, int absolute = 0)
        {
            Target = target;
            Slot = slot;
            Value = value;
            Absolute = absolute;
        }

        public Transform Target { get; private set; }
        public AnchorSlot Slot { get; private set; }
        public AnchorValue Value { get; private set; }
        public int Absolute { get; private set; }
    }

    /// <summary>The root object of the UI; made, as the scenes have it, when there is none.</summary>
    public static GameObject GetUIRoot()
    {
        return GetUIRootComponent().gameObject;
    }

    public static UIRoot GetUIRootComponent()
    {
        UIRoot.list.RemoveAll(r => r == null);
        if (UIRoot.list.Count == 0)
        {
            var go = new GameObject("UI Root");
            UIRoot root = go.AddComponent<UIRoot>();
            if (!UIRoot.list.Contains(root))
            {
                UIRoot.list.Add(root);
            }
            go.AddComponent<UIPanel>();
        }
        return UIRoot.list[0];
    }

    /// <summary>The lowest depth of the widgets and panels of the object and its children.</summary>
    public static int GetDepth(this GameObject go)
    {
        bool found = false;
        int depth = 0;
        foreach (UIWidget widget in go.GetComponentsInChildren<UIWidget>(true))
        {
            depth = found ? Mathf.Min(depth, widget.depth) : widget.depth;
            found = true;
        }
        foreach (UIPanel panel in go.GetComponentsInChildren<UIPanel>(true))
        {
            depth = found ? Mathf.Min(depth, panel.depth) : panel.depth;
            found = true;
        }
        return depth;
    }

    /// <summary>Moves the depth of every widget and panel of the object and its children by the amount.</summary>
    public static int AdjustDepth(this GameObject go, int adjustment)
    {
        if (go == null)
        {
            return 0;
        }
        foreach (UIPanel panel in go.GetComponentsInChildren<UIPanel>(true))
        {
            panel.depth += adjustment;
        }
        foreach (UIWidget widget in go.GetComponentsInChildren<UIWidget>(true))
        {
            widget.depth += adjustment;
        }
        return adjustment;
    }

    /// <summary>Moves the depth of every widget under the transform by the amount.</summary>
    public static void IncrWidgetDepthsBy(Transform trans, int amount)
    {
        foreach (UIWidget widget in trans.GetComponentsInChildren<UIWidget>(true))
        {
            widget.depth += amount;
        }
    }

    /// <summary>Moves the widgets under the transform so that the lowest is at the depth given.</summary>
    public static void SetWidgetDepthsTo(this Transform trans, int depth)
    {
        UIWidget[] widgets = trans.GetComponentsInChildren<UIWidget>(true);
        if (widgets.Length == 0)
        {
            return;
        }
        int lowest = widgets[0].depth;
        foreach (UIWidget widget in widgets)
        {
            lowest = Mathf.Min(lowest, widget.depth);
        }
        IncrWidgetDepthsBy(trans, depth - lowest);
    }

    /// <summary>The index of the active child of the content that stands nearest the middle of the scroll view.</summary>
    public static int CalculateScrollViewCurrentIndex(UIScrollView scrollView, Transform content)
    {
        Vector3[] corners = scrollView.panel.worldCorners;
        Vector3 middle = (corners[0] + corners[2]) * 0.5f;
        int index = 0;
        float nearest = float.MaxValue;
        for (int i = 0; i < content.childCount; i++)
        {
            Transform child = content.GetChild(i);
            float distance = (child.position - middle).sqrMagnitude;
            if (child.gameObject.activeSelf && distance < nearest)
            {
                nearest = distance;
                index = i;
            }
        }
        return index;
    }

    /// <summary>The height of the rectangle; 0 for an object that has none.</summary>
    public static int GetHeight(UIRect rect)
    {
        if (rect == null)
        {
            return 0;
        }
        Vector3[] corners = rect.localCorners;
        return Mathf.RoundToInt(corners[1].y - corners[0].y);
    }

    /// <summary>Anchors the sides of the rectangle as the settings say; an object without one has nothing to anchor.</summary>
    public static void SetAnchors(UIRect rect, List<AnchorSetting> settings)
    {
        if (rect == null)
        {
            return;
        }
        foreach (AnchorSetting setting in settings)
        {
            UIRect.AnchorPoint point = AnchorOf(rect, setting.Slot);
            point.Set(setting.Target, Relative(setting.Value), setting.Absolute);
        }
        rect.ResetAnchors();
        rect.UpdateAnchors();
    }

    public static void RemoveAnchor(UIRect rect)
    {
        if (rect == null)
        {
            return;
        }
        rect.leftAnchor.target = null;
        rect.rightAnchor.target = null;
        rect.bottomAnchor.target = null;
        rect.topAnchor.target = null;
        rect.ResetAnchors();
    }

    /// <summary>Anchors every side of the rectangle to the same side of the target.</summary>
    public static void SetUnifiedAnchorsToZero(UIRect rect, Transform target)
    {
        if (rect != null)
        {
            rect.SetUnifiedAnchorsToZero(target);
        }
    }

    /// <summary>Keeps the widget on the object, the offset in pixels above it.</summary>
    public static void SetWidgetAnchorsToGameObject(UIWidget widget, GameObject target, int offset = 0)
    {
        SetWidgetAnchorsToGameObjectNotRenderer(widget, target, offset);
    }

    public static void SetWidgetAnchorsToGameObjectNotRenderer(UIWidget widget, GameObject target, int offset = 0)
    {
        widget.leftAnchor.Set(target.transform, 0.5f, -widget.width / 2f);
        widget.rightAnchor.Set(target.transform, 0.5f, widget.width / 2f);
        widget.bottomAnchor.Set(target.transform, 0.5f, offset);
        widget.topAnchor.Set(target.transform, 0.5f, offset + widget.height);
        widget.ResetAnchors();
        widget.UpdateAnchors();
    }

    /// <summary>
    /// The UVs of a quad mesh (corners in the order of the engine's quad: bottom left, top right, bottom right,
    /// top left) that show the sprite of the atlas.
    /// </summary>
    public static Vector2[] GetTextureUVFromAtlas(UIAtlas atlas, string spriteName)
    {
        UISpriteData sprite = atlas.GetSprite(spriteName);
        Texture texture = atlas.texture;
        Rect r = new Rect(0f, 0f, 1f, 1f);
        if (sprite != null && texture != null && texture.width != 0 && texture.height != 0)
        {
            float width = texture.width;
            float height = texture.height;
            r = new Rect(sprite.x / width, 1f - (sprite.y + sprite.height) / height, sprite.width / width, sprite.height / height);
        }
        return new[] { new Vector2(r.xMin, r.yMin), new Vector2(r.xMax, r.yMax), new Vector2(r.xMax, r.yMin), new Vector2(r.xMin, r.yMax) };
    }

    private static UIRect.AnchorPoint AnchorOf(UIRect rect, AnchorSlot slot)
    {
        switch (slot)
        {
            case AnchorSlot.Left:
                return rect.leftAnchor;
            case AnchorSlot.Right:
                return rect.rightAnchor;
            case AnchorSlot.Bottom:
                return rect.bottomAnchor;
            default:
                return rect.topAnchor;
        }
    }
}
