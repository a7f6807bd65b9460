/*
 * Polls at each end of frame until the bundle file list exists, then sets up the controller, loads
 * the localization font and activates the UI root.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneSimpleCtrl : BaseCtrl
{
    [SerializeField]
    private UIRoot root;

    public IEnumerator Start ()
    {
        var weof = new WaitForEndOfFrame();
        while (!BundleUrlManager.HasFileList)
        {
            yield return weof;
        }

        AwakeCtrl();
        Game.Instance.LocalizationFont.LoadFont(null);
        root.gameObject.SetActive(true);
    } // IEnumerator Start
} // class SceneSimpleCtrl
