using System;
using DataModel;
using UnityEngine;

/// <summary>
/// A cell of the hero cover flow: the hero's thumbnail, level and new mark, the sell mark when chosen for sale,
/// and greyed when the list cannot take the hero. A click tells the list the cell's index.
/// </summary>
public class HeroListCell : MonoBehaviour
{
    [SerializeField] private UISprite thumbnail;
    [SerializeField] private UILabel levelLabel;
    [SerializeField] private GameObject newIcon;
    [SerializeField] private GameObject sellIcon;

    /// <summary>Played when the centred cell is clicked, if set.</summary>
    public Action effectStart;

    private Action<int> onClick;

    public int Index { get; set; }

    public IHero Hero { get; private set; }

    public void Setup(IHero hero, HeroListCtrlBase ctl, Action<int> onClick)
    {
        this.onClick = onClick;
        UpdateHeroData(hero);
        HeroSelectCtrl.HeroData data = ctl.SelectInfo == null ? null : ctl.SelectInfo.GetHeroData(Index);
        SellIconActive(data != null && data.IsSelectedHero);
        ThumbnailGrayOut(ctl);
    }

    public void UpdateHeroData(IHero hero)
    {
        Hero = hero;
        thumbnail.atlas = LoadThumbnailHelper.Get(hero.SpriteName, Daughters.CategoryEnum.Deck);
        thumbnail.spriteName = hero.SpriteName;
        levelLabel.text = hero.Level.ToString();
        if (newIcon != null)
        {
            newIcon.SetActive(hero.IsNew);
        }
    }

    public void SellIconActive(bool active)
    {
        if (sellIcon != null)
        {
            sellIcon.SetActive(active);
        }
    }

    /// <summary>Greys the thumbnail of a hero in a deck while the list sells.</summary>
    public void ThumbnailGrayOut(HeroListCtrlBase ctl)
    {
        HeroSelectCtrl.HeroData data = ctl.SelectInfo == null ? null : ctl.SelectInfo.GetHeroData(Index);
        bool gray = ctl.IsSellSPShow && data != null && data.IsInDeck;
        thumbnail.color = gray ? Color.gray : Color.white;
    }

    private void OnClick()
    {
        if (onClick != null)
        {
            onClick(Index);
        }
    }
}
