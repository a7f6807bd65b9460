/*
 * Shows a rival opponent pin on the world map. Setup fills a hero thumbnail, a tier tag sized to
 * its contents, and a description tag from the IWorldMapRival data, and starts with the fight and
 * description tags hidden. Tapping the pin closes the list, either selects the pin or makes it
 * current, and moves the map to the pin's coordinates. The battle callback opens battle
 * preparation for this opponent. Becoming current pops both tags up, and ResetState closes them at
 * once. The pop tweens are kept in currentAnim so each change finishes and destroys the previous
 * ones before starting new ones.
 */
using System.Collections.Generic;
using DataModel;
using UnityEngine;

public class WorldMapOpponentCtrl : WorldMapOverlayPartBaseCtrl
{
    // DIRECT REF CAMPAIGN JUMP
    [SerializeField] private UIDoubleSprite heroThumb;
    // TAG
    [SerializeField] private UIButtonAOE pinButton;
    [SerializeField] private UILabel tierLabel;
    [SerializeField] private UISprite tierSprite;
    [SerializeField] private UISprite tierIconSprite;
    [SerializeField] private UIWidget tierWidget;
    [SerializeField] private UISmartGrid tierGrid;
    [SerializeField] private UIWidget FightTagWidget;
    [SerializeField] private GameObject FightTag;
    // DESCRIPTION TAG
    [SerializeField] private UILabel playerName;
    [SerializeField] private UISprite civIcon;
    [SerializeField] private UILabel civName;    
    [SerializeField] private UILabel age;

    [SerializeField] private UIWidget descriptionWidget;
    [SerializeField] private GameObject descriptionTag;

    /// <summary>
    /// Holds the tag pop tweens from the latest state change until ResetAnimation completes and
    /// clears them.
    /// </summary>
    private IList<GoTween> currentAnim = new List<GoTween>();

    private float popUpPosition = 16f;

    private IWorldMapRival opponentData
    {
        get
        {
            return Data as IWorldMapRival;
        }
    }

    public override void Setup(IWorldMapPin info, WorldMapPinCtrl pinCtrl, WorldMapCtrl mapCtrl, WorldMapListCtrl listCtrl
        , bool isFirstAnim = true)
    {
        base.Setup(info, pinCtrl, mapCtrl, listCtrl, isFirstAnim);
        // HERO
        heroThumb.material = Instantiate(heroThumb.material) as Material;
        heroThumb.atlasB = LoadThumbnailHelper.Get(opponentData.IconGraphic, Daughters.CategoryEnum.PreBattle);
        heroThumb.spriteNameB = opponentData.IconGraphic;

        // TAG
        tierLabel.text = opponentData.TierClassNumber;

        tierSprite.spriteName = opponentData.TierSpriteName;
        tierIconSprite.spriteName = opponentData.TierIconSpriteName;

        // マップアイコンと等級文字の幅=ウィジェットサイズ
        int totalWidth = tierIconSprite.width + tierLabel.width;
        tierWidget.SetDimensions(totalWidth, tierSprite.height);
        tierGrid.Reposition();

        // Both tags stay hidden until SetCurrentState shows them.
        FightTag.SetActive(false);
        descriptionTag.SetActive(false);

        // ディスクリプション
        playerName.text = opponentData.Name;
        civIcon.spriteName = DMUtility.CivilizationToIconName(opponentData.CivilizationId);
        civName.text = opponentData.CivilizationName;
        age.text = DMUtility.AgeToRomanNum(opponentData.Age);
    }

    public void OnTap(bool isPress)
    {
        if (!isPress)
        {
            return;
        }
        OnPress();
        // SE
        SoundManager.Instance.PlaySE("Play_UI_DECIDE");
        listCtrl.Close();
        // A tap on the pin that is already current goes to SelectPin; in any other state the pin
        // controller is asked to make it current.
        if (state == State.Current)
        {
            pinCtrl.SelectPin(opponentData);
        }
        else
        {
            pinCtrl.SetCurrentPin(opponentData);
        }
        mapCtrl.Move(opponentData.PinX, opponentData.PinY, false, false, false);
    }

    public void OnTapBattle()
    {
        BattlePreparationScreen.Show(opponentData.PersonId, opponentData.IsNPC);
    }

    public override void SetCurrentState()
    {
        // This early return also stops the pop tweens from restarting on repeated calls, because
        // otherwise the code after the base call would still run.
        if (state == State.Current)
        {
            return;
        }
        // 親クラスの前
        base.SetCurrentState();
        // ポップアップ浮く
        ResetAnimation();
        currentAnim.Add(UIAnimationUtil.OpenPop(FightTagWidget, popUpPosition, AnimDuration));
        currentAnim.Add(UIAnimationUtil.OpenPop(descriptionWidget, popUpPosition, AnimDuration, false));
        FightTag.SetActive(true);
        descriptionTag.SetActive(true);
    }

    public override void ResetState()
    {
        // 親クラスの前
        base.ResetState();
        ResetAnimation();
        // A zero duration closes the tags immediately; the tweens are still tracked so the next
        // ResetAnimation finishes them.
        currentAnim.Add(UIAnimationUtil.ClosePop(FightTagWidget, 0f));
        currentAnim.Add(UIAnimationUtil.ClosePop(descriptionWidget, 0f));
        FightTag.SetActive(false);
        descriptionTag.SetActive(false);
    }

    private void ResetAnimation()
    {
        if (currentAnim == null || currentAnim.Count == 0)
        {
            return;
        }
        foreach (var anim in currentAnim)
        {
            // complete runs before destroy so each tween lands on its end value instead of
            // stopping midway.
            anim.complete();
            anim.destroy();
        }
        currentAnim.Clear();
    }
}
