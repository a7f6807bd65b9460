/*
 * After the base Awake, registers this node as the UI scene manager's root.
 */
using UnityEngine;
using Daughters;

public class TestBattleSettingSceneNode : UISceneNode
{
    protected override void Awake()
    {
        base.Awake();
        UISceneManager.Instance.Root = this;
    } // void Awake
} // class TestBattleSettingSceneNode
