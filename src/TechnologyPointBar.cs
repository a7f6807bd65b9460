/*
 * Fills a header bar with the player's civilization name and age, the current technology point
 * total, and a localized title for the selected tree category. Show fills and shows the point part
 * only when the city already has technology tree data. ChangeCategory can also be called on its
 * own to swap just the title.
 */
using DataModel;
using Sisters;
using UnityEngine;

/// <summary>
/// 文明年代と技術Pを表示するバーのコントローラー
/// </summary>
public class TechnologyPointBar : MonoBehaviour
{
    [SerializeField]
    UILabel civilizationAgeLabel;
    [SerializeField]
    UILabel titleLabel;
    [SerializeField]
    GameObject technologyPoint;
    [SerializeField]
    UILabel technologyPointLabel;

    /// <summary>
    /// 表示
    /// </summary>
    public void Show(TechnologyTileMeshCategory category)
    {
        // 技術をまだ見た事がないと技術ツリーのデータを持っていない
        if (Model.Instance.D.City.TechnologyTree != null)
        {
            Setup(category);
            this.technologyPoint.SetActive(true);
        }
        else
        {
            // Without tree data Setup is skipped, so the age and title labels keep whatever text
            // they already held.
            this.technologyPoint.SetActive(false);
        }
    }

    /// <summary>
    /// カテゴリを変更
    /// </summary>
    public void ChangeCategory(Sisters.TechnologyTileMeshCategory category)
    {
        string mappingKey;
        // Each tile category maps to one dictionary key. Any other category produces an empty key.
        switch (category)
        {
            case Sisters.TechnologyTileMeshCategory.Units:
                mappingKey = "TECHNOLOGY_TREE_CATEGORY_SOLDIER_UNLOCK";
                break;
            case Sisters.TechnologyTileMeshCategory.Blacksmith:
                mappingKey = "TECHNOLOGY_TREE_CATEGORY_UNIPUE_SOLDIER_UNLOCK";
                break;
            case Sisters.TechnologyTileMeshCategory.Fortification:
                mappingKey = "TECHNOLOGY_TREE_CATEGORY_MILITARY_ESTABLISHMENTS";
                break;
            case Sisters.TechnologyTileMeshCategory.Siege:
                mappingKey = "TECHNOLOGY_TREE_CATEGORY_WEAPON";
                break;
            case Sisters.TechnologyTileMeshCategory.Research:
                mappingKey = "TECHNOLOGY_TREE_CATEGORY_CITY";
                break;
            default:
                mappingKey = string.Empty;
                break;
        }

        titleLabel.text = DMUtility.GetDicMappedString(mappingKey);
    }

    void Setup(TechnologyTileMeshCategory category)
    {
        var civ = Model.Instance.D.City.PlayerCivilization.CurrentCivilization;
        
        // The format takes the civilization name as its first argument and the age as a Roman
        // numeral as its second.
        this.civilizationAgeLabel.text = string.Format(DMUtility.GetDicMappedString("TECHNOLOGY_TREE_HEADER_CIV_AGE"),
            civ.Name,
            DMUtility.AgeToRomanNum(civ.Age));
        
        this.technologyPointLabel.text = Model.Instance.D.City.TechnologyTree.CivilizationPoint.ToString();

        ChangeCategory(category);
    }
}
