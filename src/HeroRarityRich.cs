/*
 * Shows a rarity as a row of icons: the first rarity icons are turned on, the rest off, and the
 * grid lays them out again.
 */
using UnityEngine;

/// <summary>
/// 【SecretBox】ヒーローレアリティのアイコンで表示する
/// </summary>
public class HeroRarityRich : MonoBehaviour
{
    public void SetRarity(int rarity)
    {
        for (int i = 0; i < this.icons.Length; ++i)
        {
            // Rarity 3 with five icons shows icons 0 to 2; zero or less hides all of them.
            this.icons[i].SetActive(i < rarity);
        }
        this.grid.Reposition();
    }

    [SerializeField]
    private UIGrid grid;

    [SerializeField]
    private GameObject[] icons;
}
