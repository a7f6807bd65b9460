/*
 * Shows a title's name, small grade icon, background and font color. A null title falls back to
 * grd001 visuals with "-" as the name.
 */
using DataModel;
using Sisters;
using UnityEngine;

/// <summary>
/// プロフィール称号リボンビュー.
/// </summary>
public class TitleRibbon : MonoBehaviour
{
    [SerializeField]
    private UISprite iconSprite;
    
    [SerializeField]
    private UISprite bgSprite;

    [SerializeField]
    private UILabelAOE nameLabel;
    
    /// <summary>
    /// セットアップ.
    /// </summary>
    /// <param name="title">称号情報</param>
    /// <param name="visibleIcon">アイコン表示有無</param>
    public void Setup(PersonTitleMaster title, bool visibleIcon = true)
    {
        // Visibility is applied before the null check, so the flag also holds for the fallback
        // display.
        this.iconSprite.enabled = visibleIcon;

        // A null title returns here, after the fallback grade visuals and placeholder name are
        // applied.
        if (title == null)
        {
            this.iconSprite.spriteName = DMUtility.TitleGradeToSmallIconSpriteName(PersonTitleGrade.grd001);
            this.bgSprite.spriteName = DMUtility.TitleGradeToBgSpriteName(PersonTitleGrade.grd001);
            this.nameLabel.Label.text = "-";
            this.nameLabel.FontColor = DMUtility.TitleGradeToFontColor(PersonTitleGrade.grd001);
            return;
        }

        this.iconSprite.spriteName = DMUtility.TitleGradeToSmallIconSpriteName(title.grade);
        this.bgSprite.spriteName = DMUtility.TitleGradeToBgSpriteName(title.grade);
        this.nameLabel.Label.text = title.Name;
        this.nameLabel.FontColor = DMUtility.TitleGradeToFontColor(title.grade);
    }
}
