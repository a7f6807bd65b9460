/*
 * Shows up to ten automatically unlocked technologies in a dialog as 88×88 reward thumbnails, five
 * per row, split between an upper grid and a lower grid. Show loads the dialog prefab and, once it
 * is created, passes the list and an OK callback to SetDialogData, which builds the thumbnails and
 * lays out the grids. OKButtonClick returns every thumbnail to the resource pool, closes the
 * dialog and then runs the callback once. The back key takes the same path.
 */
using DataModel;
using Sisters;
using System;
using System.Collections.Generic;
using UnityEngine;
using Daughters;

/// <summary>
/// 自動的に開示された複数の技術のサムネを表示するダイアログのコントローラ
/// </summary>
public class TechnologyAutoUnlockResultDialog : UISceneNode
{
    /// <summary>
    /// Row capacity. With 7 technologies, indices 0–4 go to the upper grid and 5–6 to the lower
    /// grid. Indices from 10 on get no thumbnail.
    /// </summary>
    private const int LineThumbnailCount = 5;   // 一列(行)に最大限表示できる技術数
    private static Vector2 ThumbnailSize = new Vector2(88, 88);

    [SerializeField]
    UISmartGrid thumbnailRoot;
    [SerializeField]
    UISmartGrid groupUp;
    [SerializeField]
    UISmartGrid groupDown;

    IList<ITechnology> techList = null;
    System.Action okButtonAction = null;

    /// <summary>
    /// Every thumbnail spawned by SetDialogData is kept here so OKButtonClick can unspawn it.
    /// </summary>
    List<GameObject> thumbnailList = new List<GameObject>();

    #region overrides

    public override UISceneAttributes Attributes
    {
        get { return UISceneAttributes.StrongDialog; }
    }

    #endregion

    #region publics

    /// <summary>
    /// このダイアログの表示に必要な情報をダイアログに与える
    /// </summary>
    public void SetDialogData(IList<ITechnology> techList, System.Action okButtonAction)
    {
        this.techList = techList;

        thumbnailList.Clear();

        // 最大10個の技術を表示する。
        // 5つを超えている場合は2列に分けて表示する

        // 一列目
        for (int i = 0; i < techList.Count && i < LineThumbnailCount; i++)
        {
            GameObject thumbnail = RewardThumbnailCtrl.
                CreateRewardThumbnail(techList[i], groupUp.transform, Category, ThumbnailSize, groupUp.depth + 1);
            // Prefixing the list index, such as "3_", puts the list position into the object name.
            thumbnail.name = string.Format("{0}_{1}", i, thumbnail.name);
            thumbnailList.Add(thumbnail);
        }

        // 二列目
        for (int i = LineThumbnailCount; i < techList.Count && i < (LineThumbnailCount * 2); i++)
        {
            GameObject thumbnail = RewardThumbnailCtrl.
                CreateRewardThumbnail(techList[i], groupDown.transform, Category, ThumbnailSize, groupDown.depth + 1);
            thumbnail.name = string.Format("{0}_{1}", i, thumbnail.name);
            thumbnailList.Add(thumbnail);
        }

        // Both rows are laid out first, then the root grid that holds them.
        groupUp.Reposition();
        groupDown.Reposition();
        thumbnailRoot.Reposition();

        this.okButtonAction = okButtonAction;
    }

    #endregion

    #region UnityMessages

    /// <summary>
    /// バックキーを押した時
    /// </summary>
    public override void OnBackKey()
    {
        OKButtonClick();
    }

    /// <summary>
    /// GameObjectが表示された時に呼ばれる
    /// </summary>
    public void OnEnable()
    {
        // Layout runs again on each enable, so the grids are positioned once the object is active.
        groupUp.Reposition();
        groupDown.Reposition();
        thumbnailRoot.Reposition();
    }

    #endregion

    /// <summary>
    /// OKボタンをクリック時の処理
    /// </summary>
    public void OKButtonClick()
    {
        // プールを空に戻す
        foreach (GameObject thumbnail in thumbnailList)
        {
            ResourceManager.Unspawn(thumbnail);
        }
        // ダイアログが抱えているサムネのリストを削除
        thumbnailList.Clear();
        // ダイアログが抱えているの技術リストを削除
        techList = null;

        // ダイアログを削除
        UISceneManager.Instance.RemoveScreen(false);

        // ユーザーが指定した処理を呼ぶ
        if (this.okButtonAction != null)
        {
            this.okButtonAction();
            // The callback is cleared after the call, so a second OK or back key cannot run it
            // again.
            this.okButtonAction = null;
        }
    }

    /// <summary>
    /// 技術解放結果表示ダイアログの表示
    /// </summary>
    public static void Show(IList<ITechnology> techList, System.Action okButtonAction)
    {
        UISceneManager.Instance.AddScreen(path: "Prefabs/Technology/TechnologyAutoUnlockResultDialog",
                              transition: new TransitionDialog(),
                              categoryEnum: Daughters.CategoryEnum.Civilization,
                              created: (obj) =>
                              {
                                  var go = obj.GetComponent<TechnologyAutoUnlockResultDialog>();
                                  go.SetDialogData(techList, okButtonAction);
                              });
    }
}
