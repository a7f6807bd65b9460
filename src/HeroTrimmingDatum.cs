/*
 * Holds one hero's key plus five crop rectangles, one per screen. RectFor maps a purpose name to
 * its field.
 */
using UnityEngine;
using System;

/// <summary>
/// トリミング矩形情報
/// </summary>
[Serializable]
public class HeroTrimmingDatum
{
    //ID
    public string Key;

    //レベルアップページのトリミング矩形
    public Rect LevelUp;

    //英雄詳細のトリミング矩形
    public Rect HeroDetail;

    //デッキ編成でのトリミング矩形
    public Rect DeckHero;

    //出撃時のトリミング矩形
    public Rect BeforeBattle;

    //カットイン
    public Rect CutIn;

    //与えられた目的に応じた矩形を返す
    public Rect RectFor(string purpose)
    {
        switch (purpose)
        {
            case "LevelUp":
                return LevelUp;
            case "HeroDetail":
                return HeroDetail;
            case "DeckHero":
                return DeckHero;
            case "BeforeBattle":
                return BeforeBattle;
            case "CutIn":
                return CutIn;
            // Any other purpose, for example "Shop", falls back to the HeroDetail rectangle rather
            // than failing.
            default:
                return HeroDetail;
        }
    }
}
