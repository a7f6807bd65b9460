/*
 * Keeps crop rectangles for hero images and returns the one for the currently selected screen. On
 * Awake, an instance copies its serialized data asset into a static field. After that, static
 * methods look up entries by key. SelectCategory changes a category string shared by every caller,
 * and Get reads it, so callers select a category first; otherwise "LevelUp" is used. The static
 * methods need some instance's Awake to have run first.
 */
using UnityEngine;

/// <summary>
/// HeroTrimmingDataに記されている画像のトリミング情報を元に
/// 画像のトリミング矩形を返します。
/// </summary>
public class HeroTrimming : MonoBehaviour
{

    //Trimming情報
    [SerializeField] private HeroTrimmingData data;
    static HeroTrimmingData staticData;

    //トリミングカテゴリ
    static string cat = "LevelUp";

    private void Awake() {
        // Only the first instance to wake supplies the data, and later instances never replace it.
        if (staticData == null) {
            staticData = data;
        }
    }

    /// <summary>
    /// keyに一致するHeroTrimDatumを返す
    /// </summary>
    public static HeroTrimmingDatum GetDatum(string key) {
        return staticData.Get(key);
    }

    /// <summary>
    /// 何に使うページのトリミングをするのか選択する
    /// </summary>
    public static bool SelectCategory(string category)
    {
        // The accepted names match the cases in HeroTrimmingDatum.RectFor. An unknown name returns
        // false and leaves the current category unchanged.
        switch (category)
        {
            case "LevelUp":
                cat = category;
                return true;
            case "HeroDetail":
                cat = category;
                return true;
            case "DeckHero":
                cat = category;
                return true;
            case "BeforeBattle":
                cat = category;
                return true;
            case "CutIn":
                cat = category;
                return true;
            default:
                return false;
        }
    }

    public static Rect Get(string key)
    {
        HeroTrimmingDatum datum = staticData.Get(key);
        // Unlike GetDatum, which passes null through, a missing key fails loudly here.
        if (datum == null) {
            throw new System.Collections.Generic.KeyNotFoundException(key);
        }
        return datum.RectFor(cat);
    }
}
