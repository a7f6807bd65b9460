/*
 * Drives a test scene for the sort dialog. Start waits until the bundle file list is available,
 * sets up the controller and the font, and then shows the root UI. Three button handlers open the
 * dialog with one, two or three preset columns, and each passes its own callback. Each callback
 * fills its own row of icon sprites from the first icon of each result column, then builds a text
 * of the selected indexes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static SortDialog;

public class SceneSortDialogTestCtrl : BaseCtrl {
    [SerializeField]
    private UIRoot root;

    [SerializeField]
    private UISprite[] selected1Icon;

    [SerializeField]
    private UISprite[] selected2Icon;

    [SerializeField]
    private UISprite[] selected3Icon;

    /// <summary>
    /// Preset column for the one-column dialog; this same instance is passed on every click of the
    /// first button, as each column field below is for its own button.
    /// </summary>
    private SortColumn c1c1 = new SortColumn("COMMON_DIALOG_COMPLETE_LIGHT_BUY_GEM_DES",
                                             new List <SortCellParam>() {
        new SortCellParam("hoge", IconType.On),
        new SortCellParam("fuge", IconType.Off),
        new SortCellParam("hoge", IconType.On),
        new SortCellParam("hoge", IconType.On),
        new SortCellParam("hoge", IconType.On),
        new SortCellParam("fuge", IconType.Off),
        new SortCellParam("hoge", IconType.On),
        new SortCellParam("hoge", IconType.On),
        new SortCellParam("fuge", IconType.Off),
        new SortCellParam("hoge", IconType.On),
        new SortCellParam("hoge", IconType.On),
        new SortCellParam("fuge", IconType.Off),
        new SortCellParam("hoge", IconType.On),
    });

    private SortColumn c2c1 = new SortColumn("COMMON_DIALOG_COMPLETE_LIGHT_BUY_GEM_DES",
                                             new List <SortCellParam>() {
        new SortCellParam("hoge", IconType.On),
        new SortCellParam("fuge", IconType.Off),
        new SortCellParam("hoge", IconType.On),
        new SortCellParam("hoge", IconType.On),
        new SortCellParam("hoge", IconType.On),
        new SortCellParam("hoge", IconType.On),
        new SortCellParam("hoge", IconType.On),
        new SortCellParam("hoge", IconType.On),
        new SortCellParam("hoge", IconType.On),
        new SortCellParam("hoge", IconType.On)});

    private MultipleSelectedColumn c2c2 = new MultipleSelectedColumn("COMMON_DIALOG_COMPLETE_LIGHT_BUY_GEM_DES",
                                                                     new List <SortCellParam>() {
        new SortCellParam("hoge", IconType.On),
        new SortCellParam("fuge", IconType.Off),
        new SortCellParam("hoge", IconType.On),
        new SortCellParam("hoge", IconType.On),
        new SortCellParam("hoge", IconType.On),
        new SortCellParam("hoge", IconType.On),
        new SortCellParam("hoge", IconType.On)},
                                                                     false, 2);

    /// <summary>
    /// Its first cell, labelled All, is the only cell in these presets built with an extra true
    /// argument.
    /// </summary>
    private MultipleSelectedColumn c3c1 = new MultipleSelectedColumn("COMMON_DIALOG_COMPLETE_LIGHT_BUY_GEM_DES",
                                                                     new List <SortCellParam>() {
        new SortCellParam("All", IconType.On, true),
        new SortCellParam("fuge", IconType.Off),
        new SortCellParam("hoge", IconType.On),
        new SortCellParam("hoge", IconType.On)});

    private SingleSelectedColumn c3c2 = new SingleSelectedColumn("COMMON_DIALOG_COMPLETE_LIGHT_BUY_GEM_DES",
                                                                 new List <SortCellParam>() {
        new SortCellParam("hoge", IconType.On),
        new SortCellParam("fuge", IconType.Off),
        new SortCellParam("hoge", IconType.On)},
                                                                 false, 2);

    /// <summary>
    /// Its first cell is the only one given an explicit SortOrder.Asc.
    /// </summary>
    private SortColumn c3c3 = new SortColumn("COMMON_DIALOG_COMPLETE_LIGHT_BUY_GEM_DES", new List <SortCellParam>() {
        new SortCellParam("hoge", IconType.On, SortOrder.Asc),
        new SortCellParam("hoge", IconType.On),
        new SortCellParam("fuge", IconType.Off)});

    // Use this for initialization
    public IEnumerator Start()
    {
        // One instance is created and then yielded on every frame, so the wait loop does not
        // allocate on each iteration.
        WaitForEndOfFrame weof = new WaitForEndOfFrame();

        // Polls once per frame, and everything below runs only after the bundle file list is
        // known; if it never becomes available, the coroutine never finishes.
        while (!BundleUrlManager.HasFileList)
        {
            yield return weof;
        }

        AwakeCtrl();

        Game.Instance.LocalizationFont.LoadFont(null);

        // Activated last, so the root UI appears only after the setup calls above have run.
        root.gameObject.SetActive(true);
    }

    public void OnColumn1Click()
    {
        SortDialog.Show1Column(OnSelected1, c1c1);
    }

    public void OnColumn2Click()
    {
        SortDialog.Show2Column(OnSelected2, c2c1, c2c2);
    }

    public void OnColumn3Click()
    {
        SortDialog.Show3Column(OnSelected3, c3c1, c3c2, c3c3);
    }

    private void OnSelected1(SortDialog.SelectedResult result)
    {
        UpdateIcon(selected1Icon, result);
        OnSelectedCallback(result);
    }

    private void OnSelected2(SortDialog.SelectedResult result)
    {
        UpdateIcon(selected2Icon, result);
        OnSelectedCallback(result);
    }

    private void OnSelected3(SortDialog.SelectedResult result)
    {
        UpdateIcon(selected3Icon, result);
        OnSelectedCallback(result);
    }

    /// <summary>
    /// Builds a space-separated text of the selected indexes, so indexes 0 and 2 give " 0 2"; a
    /// non-null column 2 or column 3 list clears and replaces the earlier text, so the last
    /// non-null column wins.
    /// </summary>
    private void OnSelectedCallback(SortDialog.SelectedResult result)
    {
        string logStr = string.Empty;

        // Column1Indexes is read without a null check, unlike columns 2 and 3, so every result
        // must carry it.
        foreach (var idx in result.Column1Indexes)
        {
            logStr += " " + idx;
        }

        if (result.Column2Indexes != null)
        {
            logStr = string.Empty;

            foreach (var idx in result.Column2Indexes)
            {
                logStr += " " + idx;
            }
        }

        if (result.Column3Indexes != null)
        {
            logStr = string.Empty;

            foreach (var idx in result.Column3Indexes)
            {
                logStr += " " + idx;
            }
        }
    }

    private void UpdateIcon(UISprite[] sprites, SortDialog.SelectedResult result)
    {
        // Takes the first icon name of each column, or an empty string when that column's list is
        // null or empty, which always gives exactly three names.
        var spriteNames = new string[] { result.Column1Icon != null && result.Column1Icon.Count > 0 ? result.Column1Icon[0] : string.Empty,
                                         result.Column2Icon != null && result.Column2Icon.Count > 0 ? result.Column2Icon[0] : string.Empty,
                                         result.Column3Icon != null && result.Column3Icon.Count > 0 ? result.Column3Icon[0] : string.Empty};

        // Sprite i shows name i when that name is non-empty and is hidden otherwise. For example,
        // Column1Icon ["a"] with null columns 2 and 3 shows sprite 0 as "a" and hides sprites 1
        // and 2.
        for (int i = 0; i < sprites.Length; ++i)
        {
            if (spriteNames.Length > i && !string.IsNullOrEmpty(spriteNames[i]))
            {
                sprites[i].gameObject.SetActive(true);
                sprites[i].spriteName = spriteNames[i];
            }
            else
            {
                sprites[i].gameObject.SetActive(false);
            }
        }
    }
}
