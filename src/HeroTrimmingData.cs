/*
 * Holds an array of trimming entries and answers key lookups through a dictionary. The dictionary
 * is built lazily on the first Get.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeroTrimmingData : ScriptableObject
{
    //トリミング情報
    public HeroTrimmingDatum[] Data;

    //参照用ディクショナリ
    private Dictionary<string, HeroTrimmingDatum> dic;

    /// <summary>
    /// keyに一致するHeroTrimDatumを返す
    /// </summary>
    public HeroTrimmingDatum Get(string key)
    {
        // The dictionary is built only once, so later changes to Data are not seen.
        if (dic == null) {
            ConstructDic();
        }

        // A missing key gives null instead of an exception.
        if (dic.ContainsKey(key))
        {
            return dic[key];
        }
        else {
            return null;
        }
    }

    //ディクショナリ構築
    private void ConstructDic() {
        dic = new Dictionary<string, HeroTrimmingDatum>(Data.Length);
        for (int i = 0, len = Data.Length; i < len; i++) {
            if (Data[i] == null)
            {
                continue;
            }
            // With a duplicate key, the later array entry overwrites the earlier one.
            dic[Data[i].Key] = Data[i];
        }
    }
}
