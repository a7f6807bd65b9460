/*
 * Sizes a background texture to cover its root widget: OnStart takes the root (the parent by
 * default), reads its size and subscribes to its changes, and Compute compares the root's aspect
 * ratio with the texture's to choose which edges to anchor and which dimension drives the size.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("NGUI/AOE/UI/UITextureBackground")]
public class UITextureBackground : UITexture
{
    [SerializeField]
    private Transform root;
    private float width = 0f;
    private float height = 0f;

    [SerializeField]
    private int texWidth = 1024;
    [SerializeField]
    private int texHeight = 680;

    public void Compute()
    {
        if (root == null)
        {
            return;
        }
        // With the default 1024 by 680 the texture ratio is about 1.506.
        aspectRatio = (float)texWidth / (float)texHeight;
        // Width and height are read from the root widget in OnStart and refreshed whenever the
        // root's onChange fires.
        float aspectRatioBox = width / height; ;
        // A root as narrow or narrower, e.g. 960 by 640 (1.5), pins top and bottom and lets width
        // follow, so the sides spill past the root; a wider one such as 1136 by 640 (1.775) pins
        // left, right and top, so extra height hangs below. A zero height gives infinity or NaN,
        // both of which take the width branch.
        if (aspectRatioBox <= aspectRatio)
        {
            keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
            List<NGUIToolsAOE.AnchorSetting> settings = new List<NGUIToolsAOE.AnchorSetting>(){
                     new NGUIToolsAOE.AnchorSetting(root, NGUIToolsAOE.AnchorSlot.Top, NGUIToolsAOE.AnchorValue.Top),
                     new NGUIToolsAOE.AnchorSetting(root, NGUIToolsAOE.AnchorSlot.Bottom, NGUIToolsAOE.AnchorValue.Bottom),
                     new NGUIToolsAOE.AnchorSetting(null, NGUIToolsAOE.AnchorSlot.Left, NGUIToolsAOE.AnchorValue.Left),
                     new NGUIToolsAOE.AnchorSetting(null, NGUIToolsAOE.AnchorSlot.Right, NGUIToolsAOE.AnchorValue.Right)};
            NGUIToolsAOE.SetAnchors(this, settings);
        }
        else
        {
            keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
            List<NGUIToolsAOE.AnchorSetting> settings = new List<NGUIToolsAOE.AnchorSetting>(){
                    new NGUIToolsAOE.AnchorSetting(root, NGUIToolsAOE.AnchorSlot.Left, NGUIToolsAOE.AnchorValue.Left),
                    new NGUIToolsAOE.AnchorSetting(root, NGUIToolsAOE.AnchorSlot.Right, NGUIToolsAOE.AnchorValue.Right),
                    new NGUIToolsAOE.AnchorSetting(root, NGUIToolsAOE.AnchorSlot.Top, NGUIToolsAOE.AnchorValue.Top),
                    new NGUIToolsAOE.AnchorSetting(null, NGUIToolsAOE.AnchorSlot.Bottom, NGUIToolsAOE.AnchorValue.Bottom)};
            NGUIToolsAOE.SetAnchors(this, settings);
        }
        MarkAsChanged();
    }

    protected override void OnStart()
    {
        base.OnStart();
        if (root == null)
        {
            root = transform.parent.transform;
        }
        UIRect uiRect = root.GetComponent<UIRect>();
        if (uiRect is UIWidget)
        {
            UIWidget widget = uiRect as UIWidget;
            // Assigning onChange replaces any handler already set on the root widget.
            widget.onChange = delegate
            {
                width = widget.width;
                height = widget.height;
                Compute();
            };
            width = widget.width;
            height = widget.height;
            Compute();
        }
        else
        {
            // Roots whose UIRect is not a UIWidget, or that have no UIRect, stop start-up with an
            // exception.
            throw new UnityException("UITextureBackground's Root should only be UIWidget, UIPanel and others are not supported");
        }
    }
}
