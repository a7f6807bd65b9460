/*
 * Minimal scene node that makes itself the UI scene manager's root on Awake and reports
 * ResourcesUI attributes; assigning Attributes throws.
 */
using Daughters;
using System;
using UnityEngine;

public class SceneSimple : UISceneNode
{
    public override UISceneAttributes Attributes
    {
        get { return UISceneAttributes.ResourcesUI; }
        set { throw new InvalidOperationException(); }
    }

    private void Awake ()
    {
        UISceneManager.Instance.Root = this;
    } // void Awake
} // class SceneSimple
