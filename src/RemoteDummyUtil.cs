/*
 * Generates dummy test data: random OtherPerson records and hero sprite names. A shared
 * System.Random, created lazily on first use, backs every random draw. Auto-numbered persons take
 * ids counting up from 3000000.
 */
using UnityEngine;
using System;
using Sisters;
using DataModelRemote;

//テストデータ生成
public class RemoteDummyUtil {
    static int lastRandomPersonId = 3000000;

    static string[] heroSprites = new[] {
        "hero-0133-date-masamune",
        "hero-0113-tokugawa-ieyasu",
        "hero-0107-xuanzang",
        "hero-0103-lu-bu",
        "hero-0028-matilda-of-boulogne",
        "hero-0039-brian-boru",
        "hero-0044-christina",
        "hero-0096-sun-quan",
        "hero-0132-hojo-masako",
    };

    private static System.Random rndCache;
    private static System.Random rnd { get { return rndCache ?? (rndCache = new System.Random()); } }
    /// <summary>
    /// The upper bound is exclusive, as in System.Random.Next, so RndNext(1, 15) yields 1 through
    /// 14.
    /// </summary>
    public static int RndNext(int minValue, int maxValue) { return rnd.Next(minValue, maxValue); }
    public static string RandomHeroSprite() { return heroSprites[rnd.Next(0, heroSprites.Length)]; }

    /// <summary>
    /// Post-increment uses the current id and then advances it, so the first call makes id 3000000
    /// and the next makes 3000001.
    /// </summary>
    public static OtherPerson RandomPerson() { return RandomPerson(lastRandomPersonId++); }
    public static OtherPerson RandomPerson(int id) {
        // The name is "name" followed by the id, for example "name3000000"; the remaining
        // arguments are either random draws or fixed values.
        return new OtherPerson(id,
            "name" + id,
            RndNext(1, 15),
            RndNext(1, 7),
            RndNext(1, 9),
            RndNext(1, 5),
            RndNext(1, 1000),
            1L,
            SnsType.no_sns,
            3,
            0,
            1);

    }
}
