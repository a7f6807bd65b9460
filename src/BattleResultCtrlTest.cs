/*
 * Waits frame by frame until BundleUrlManager has its file list. It then wakes the controller,
 * initialises Model and the localisation font, and installs the serialized scene root.
 */
using System.Collections;
using Sisters;
using UnityEngine;

public class BattleResultCtrlTest : BaseCtrl
{
    [SerializeField] private UISceneNode root;

    private IEnumerator Start()
    {
        var weof = new WaitForEndOfFrame();
        while (!BundleUrlManager.HasFileList)
        {
            yield return weof;
        }

        AwakeCtrl();

        Model.Instance.Init();
        Game.Instance.LocalizationFont.LoadFont();
        UISceneManager.Instance.Root = this.root;
    }
}
