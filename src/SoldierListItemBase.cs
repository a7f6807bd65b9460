/*
 * Base for a recycled soldier list cell. PrepUpperHalf looks up the soldier by classId and fills
 * in the name, glow, type icon, level icons and civilization icon, and it stores the thumbnail
 * name. SetAtlas later applies that name to the thumbnail sprite, and UpdateNum refreshes the
 * count from the city. classId has to be set before PrepUpperHalf runs, because every lookup uses
 * it.
 */
using UnityEngine;
using DataModel;
using Sisters;

public class SoldierListItemBase : JITContentCell {
    
    //daughterのinstantiate時に代入する親
    protected GameObject parent;
    public UILabel num;  //兵士数
    public UILabel nameLabel;  //兵士名

    public UISprite thumbnailSprite;	// テクスチャを置き換える Sprite

    public UISprite backlightSprite;    //光るやつ

    public UISprite soldierTypeSprite;  //兵士種類アイコン

    public UISprite civiSprite;  //文明アイコン

    public GameObject[] goLevelIcons;  //レベル表示

    /// <summary>
    /// Written by PrepUpperHalf and read by SetAtlas, so PrepUpperHalf has to run first for the
    /// thumbnail to match the current soldier.
    /// </summary>
    public string thumbnailName { get; set; }

    //ソルジャーID
    protected int classId;
    #region JITContentCell inherited members
    public override int Index { get; set; }
    #endregion

    public SoldierListItemBase() {
    }

    /// <summary>
    /// ここで共通の上半分を表示する。基本的にbackColor、浮いてるフレーム、テクスチャ
    /// </summary>
    protected void PrepUpperHalf() {

        DataModelComposition D = Model.Instance.D;
        ISoldier          soldier = D.DeckService.GetSoldier( classId );
        ITechnology   tech = soldier.RequiredTechnology;

        //共通の上部パーツのデータ仕込み. 交互にリサイクルするので、まず共通の上部を仕込む
        thumbnailName = soldier.Graphic2d;   // ユニットによって異なる画像名

        if ( null != nameLabel ) {
            nameLabel.text   = soldier.Name;
        }

        if ( null != backlightSprite ) {

            // A missing required technology counts as level 1. For example, a level 3 technology
            // gives a name ending in lv3, and no technology gives lv1.
            backlightSprite.spriteName = string.Format( "bg-tech-thumb-light-lv{0}"
                                                       , (tech == null ) ? 1 : tech.Level
                                                      );
        }

        if ( null != soldierTypeSprite ) {
            soldierTypeSprite.spriteName = soldier.SoldierType.ToSpriteIconName( true );
        }

        // レベル表示
        if ( goLevelIcons != null ) {
            int level = ( tech == null ? 1 : tech.Level );
            for ( int i = 0; i < goLevelIcons.Length; ++i ) {
                // The first level icons are shown and the rest hidden. With three icons and level
                // 2, icons 0 and 1 show and icon 2 hides.
                goLevelIcons[i].SetActive( i < level );
            }
        }

        if ( null != civiSprite ) {
            // アイコン=>非表示
            civiSprite.gameObject.SetActive( false );
            if ( tech != null ) {
                // 兵士解放技術の属する文明IDsを取得する
                System.Collections.Generic.List<int> idList = new System.Collections.Generic.List<int>();
                idList.AddRange( tech.BelongsToCivilizations );
                // 兵士解放技術は、最も基本文明のものを選択しています。
                // 兵科分類アイコンはこの兵科分類で判定しているので、
                // 見かけ上の兵科分類は、ここで入れ替えています。
                var originalSoldierType = DataModelImplements.DeckService.BattleSoldierCategory[soldier.SoldierType];
                bool hasDifferentSoldierType = ((int)originalSoldierType != (int)soldier.SoldierType);
                // 現状、文明は、
                // 同じ文明だったら、複数選択可だが、
                // 異なる文明だったら、複数選択不可にしている、
                // として、文明アイコンを表示している。
                if (idList.Count == 1 && hasDifferentSoldierType ) {
                    civiSprite.gameObject.SetActive (true);
                    // 文明用の小エンブレムスプライトの名前
                    civiSprite.spriteName = DMUtility.CivilizationToIconName (idList [0], 0);
                }
            }
        }

        //兵士数表示
        UpdateNum();
    }

    public void UpdateNum() {
        if (null != num) {
            num.text = Model.Instance.D.City.GetSoldierCount( classId ).ToString();
        }
    }

    //マテリアルを置換する
    public void SetAtlas(UIAtlas atlas) {
        
        thumbnailSprite.atlas = atlas;
        thumbnailSprite.spriteName = thumbnailName;
        thumbnailSprite.enabled = true;
    }

    /// <summary>
    /// unspawn時
    /// </summary>
    public virtual void OnUnspawn() {
        // Clearing parent on unspawn keeps a recycled cell from holding on to its previous parent.
        parent = null;     
    }
        
    protected virtual void OnDisable() {
    }
}
