/*
 * Turns game data such as building classes, civilizations, heroes, map numbers, enum values and
 * raw stats into asset bundle names, "bundle|object" paths, sprite and sound names, and display
 * strings. Many helpers read shared global state through DataModelImplements.G (master
 * repositories, the city, the player's civilization), so those data must be loaded before the
 * helpers are called. The building helpers pick a civilization first: the player's current one for
 * main buildings, the building's own one for civilization-specific graphics, and "common"
 * otherwise. AssetBundlePathOf joins a bundle and an object name with '|', and
 * BundleNameFromBundlePath and ObjectNameFromBundlePath split such a path apart again. The rest
 * are epsilon-aware number formatting and table lookups that map stats to SSS–F ranks.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using Sisters;

using EffectType = BattleEffectManager.ThrowEffectType;

/// <summary>
/// ユーティリティやヘルパー関数が入る箇所
/// </summary>
public static class DMUtility
{
    /// <summary>
    /// Controls how UINumberFormatter handles the sign of its rounded value. Negative numbers still
    /// get their '-' from the numeric format unless absolute is chosen.
    /// </summary>
    public enum UINFSignPlusMinus
    {
        normal = 0,   //+-表示なし
        plusMinus,    //+-表示あり
        absolute,     //absoluteした後値（=0表示は+文字なし）
    }

    /// <summary>
    /// Groups the civilizations into three one-letter names. CHINESE and JAPANESE give "a", HUNS
    /// and SARACENS give "c", and the four European civilizations give "b".
    /// </summary>
    private static string GetUnderlayCivilizationName(Sisters.CivilizationType civType)
    {
        // Any civilization value not listed in the switch leaves this empty string as the result.
        string name = string.Empty;
        switch (civType)
        {
            case Sisters.CivilizationType.CHINESE:  // 唐
            case Sisters.CivilizationType.JAPANESE:  // 平安京
                name = "a";
                break;
            case Sisters.CivilizationType.HUNS:  // 匈奴帝国
            case Sisters.CivilizationType.SARACENS:  // サラセン帝国
                name = "c";
                break;
            case Sisters.CivilizationType.BRITONS:  // ブリトン
            case Sisters.CivilizationType.CELTS:  // ケルト
            case Sisters.CivilizationType.FRANKS:  // フランク
            case Sisters.CivilizationType.VIKINGS:  // ヴァイキング
                name = "b";
                break;
        }
        return name;
    }



    //---アセットバンドル関連-->
    #region アセットバンドル相関
    /// <summary>
    /// building graphic から asset bundle のアトラス名とオブジェクト名を含む文字列を得る。
    /// </summary>
    /// <param name="buildingClassId"></param>
    /// <param name="buildingCivilizationAge"></param>
    /// <param name="buildingCivilizationId"></param>
    /// <returns></returns>
    public static string GetBuildingGraphic(int buildingClassId, int buildingCivilizationAge, int buildingCivilizationId)
    {
        // Supplies the player's current civilization and age, so that main buildings take on the
        // player's look when the five-argument overload is called.
        var currentCivilizationId = DataModelImplements.G.city.CurrentCivilizationId;
        var currentCivilizationAge = DataModelImplements.G.playerCivilization.CurrentCivilization.Age;

        return GetBuildingGraphic(buildingClassId, buildingCivilizationAge, buildingCivilizationId, currentCivilizationId, currentCivilizationAge);
    }

    /// <summary>
    /// Shared suffix that GetAssetBundlePath appends. The other name builders write ".unity3d"
    /// inline instead.
    /// </summary>
    const string AssetBundleNameSuffix = ".unity3d";
    /// <summary>
    /// Null or empty names are returned unchanged. Any name that already contains the suffix
    /// anywhere is also left alone, so "building-x" becomes "building-x.unity3d" while
    /// "building-x.unity3d" stays as it is.
    /// </summary>
    public static string GetAssetBundlePath(string bundleName)
    {
        if (!string.IsNullOrEmpty(bundleName))
        {
            if (!bundleName.Contains(AssetBundleNameSuffix))
            {
                bundleName = bundleName + AssetBundleNameSuffix;
            }
        }
        return bundleName;
    }

    // ユニットのモデル(最新レベル)ファイル名を返す
    public static string GetHeroModelAssetBundleName(string heroGraphicName)
    {
        // Returns only the bare name, for example "unit-abc", without the ".unity3d" suffix.
        return string.Format("unit-{0}", heroGraphicName);
    }

    /// <summary>
    /// building graphic から asset bundle のアトラス名とオブジェクト名を含む文字列を得る。
    /// </summary>
    /// <param name="buildingClassId"></param>
    /// <param name="buildingCivilizationAge"></param>
    /// <param name="buildingCivilizationId"></param>
    /// <param name="currentCivilizationId"> 作るもの(ユーザの)文明ID </param>
    /// <param name="currentCivilizationAge"> 作るもの(ユーザの)文明のAge </param>
    /// <returns></returns>
    public static string GetBuildingGraphic(int buildingClassId, int buildingCivilizationAge, int buildingCivilizationId, int currentCivilizationId, int currentCivilizationAge)
    {
        // An unknown building class id throws UnityException with an empty message instead of
        // returning a name.
        var bm = DataModelImplements.G.buildingMRepos.GetBuildingClassMaster(buildingClassId);
        if (bm == null)
        {
            throw new UnityException(string.Empty);
        }

        // Main buildings ignore the building's own civilization and age and use the player's
        // instead. For example, civilization graphic "g", building graphic "h" and age 2 give
        // "building-g-h-lv2".
        if (bm.building_category == Sisters.BuildingCategory.main_building)
        {
            var newCivMaster = DataModelImplements.G.technologyMRepos.GetCivilizationMaster(currentCivilizationId);
            return "building-" + newCivMaster.graphic + "-" + bm.graphic + "-lv" + currentCivilizationAge;
        }
        else if (bm.building_category == Sisters.BuildingCategory.expand_object)
        {
            // Expand objects have no civilization part and no level part, only "building-" plus
            // the building graphic.
            return "building-" + bm.graphic;
        }

        // Other categories look the graphic up by class and by the building's own age. The
        // civilization_common flag decides whether a civilization prefix is added, and a grade of
        // 0 drops the level suffix.
        var bgm = DataModelImplements.G.buildingMRepos.GetBuildingGraphicMaster(buildingClassId, buildingCivilizationAge);
        var cm = DataModelImplements.G.technologyMRepos.GetCivilizationMaster(buildingCivilizationId);

        // Civilization-specific graphic with grade 3: "building-g-h-lv3". Common graphic with
        // grade 0: "building-h".
        var bld1 = (!bgm.civilization_common) ? ("building-" + cm.graphic + "-") : ("building-");
        var bld2 = (bgm.grade != 0) ? ("-lv" + bgm.grade) : (string.Empty);
        // assetBundle名
        return bld1 + bm.graphic + bld2;
    }

    #region 建物床

    /// <summary>
    /// 建物の床graphicを取得
    /// </summary>
    /// <param name="buildingClassId"></param>
    /// <param name="buildingCivilizationId"></param>
    /// <param name="buildingCivilizationAge"></param>
    /// <param name="currentCivilizationId"></param>
    /// <param name="currentCivilizationAge"></param>
    /// <returns>underlayGraphicが存在しない場合nullを返す</returns>
    public static string GetBuildingFloorGraphic(int buildingClassId, int buildingCivilizationId,
                                                int buildingCivilizationAge,
                                                int currentCivilizationId, int currentCivilizationAge)
    {
        // The parameter order differs from GetBuildingGraphic: the civilization id comes before
        // the age here. Callers must take care not to swap them.
        BuildingMaster buildingMaster = DataModelImplements.G.buildingMRepos.GetBuildingClassMaster(buildingClassId);
        if (buildingMaster == null)
        {
            throw new UnityException("building_m is undefined.");
        }

        BuildingUnderlayGraphicMaster underlayGraphicMaster;
        // Main buildings take their floor from the player's current civilization and age, in the
        // same way as GetBuildingGraphic. Every other category uses the building's own
        // civilization and age.
        if (buildingMaster.building_category == BuildingCategory.main_building)
        {
            underlayGraphicMaster = DataModelImplements.G.buildingMRepos.GetBuildingUnderlayGraphicMaster(buildingClassId, currentCivilizationId, currentCivilizationAge);
        }
        else
        {
            underlayGraphicMaster = DataModelImplements.G.buildingMRepos.GetBuildingUnderlayGraphicMaster(buildingClassId, buildingCivilizationId, buildingCivilizationAge);
        }

        // A missing underlay entry means the building has no floor, so callers get null rather
        // than an exception.
        if (underlayGraphicMaster == null)
        {
            return null;
        }

        // Makes sure the stored bundle name ends with ".unity3d" before it is returned.
        return DMUtility.GetAssetBundlePath(underlayGraphicMaster.bundle_name);
    }

    #endregion

    // ビルのAsset Bundle Nameを生成する
    const string BuildingsAssetBundleNameFormat = "ui-civilization-{0}.unity3d";
    /// <summary>
    /// The building's category and graphic master decide which civilization's bundle is used. A
    /// null id from OverrideBuildingCivilizationId leads to "ui-civilization-common.unity3d".
    /// </summary>
    public static string GetBuildingAssetBundleName(int buildingClassId, int buildingCivilizationAge, int buildingCivilizationId)
    {
        int? civId = OverrideBuildingCivilizationId(buildingClassId, buildingCivilizationAge, buildingCivilizationId);
        return GetBuildingAssetBundleName(civId);
    }


    /// <summary>
    /// Civilization graphic "g" gives "ui-civilization-g.unity3d". A null id gives the common
    /// bundle.
    /// </summary>
    public static string GetBuildingAssetBundleName(int? civilizationId)
    {
        string civ = GetGraphicOfCivilization(civilizationId);
        return string.Format(BuildingsAssetBundleNameFormat, civ);
    }

    // ビルのアトラス名を生成する
    const string BuildingsAtlasNameFormat = "buildings-{0}";
    /// <summary>
    /// Uses the same civilization choice as GetBuildingAssetBundleName, so the bundle and the atlas
    /// names always refer to the same civilization.
    /// </summary>
    public static string GetBuildingAtlasName(int buildingClassId, int buildingCivilizationAge, int buildingCivilizationId)
    {
        int? civId = OverrideBuildingCivilizationId(buildingClassId, buildingCivilizationAge, buildingCivilizationId);
        return GetBuildingAtlasName(civId);
    }

    /// <summary>
    /// Gives "buildings-g" for a civilization and "buildings-common" for null.
    /// </summary>
    public static string GetBuildingAtlasName(int? civilizationId)
    {
        var civ = GetGraphicOfCivilization(civilizationId);
        return string.Format(BuildingsAtlasNameFormat, civ);
    }

    /// <summary>
    /// Returns the city's current civilization for main buildings, the building's own civilization
    /// for civilization-specific graphics, and null for common graphics. Null is what the name
    /// builders turn into "common".
    /// </summary>
    private static int? OverrideBuildingCivilizationId(int buildingClassId, int buildingCivilizationAge, int buildingCivilizationId)
    {
        // An unknown building class throws UnityException before any graphic master is looked up.
        var bm = DataModelImplements.G.buildingMRepos.GetBuildingClassMaster(buildingClassId);
        if (bm == null)
        {
            throw new UnityException(string.Empty);
        }

        // Stays null for common graphics, which selects the common bundle and atlas.
        int? newCivId = null;
        // program: unity_object_list.cs SetBuildingTextureAtlas
        if (bm.building_category == Sisters.BuildingCategory.main_building)
        {
            newCivId = DataModelImplements.G.city.CurrentCivilizationId;
        }
        else
        {
            // The building's age selects the graphic row, because civilization_common can differ
            // from one age to another.
            var bgm = DataModelImplements.G.buildingMRepos.GetBuildingGraphicMaster(buildingClassId, buildingCivilizationAge);
            if (!bgm.civilization_common)
            {
                newCivId = buildingCivilizationId;
            }
        }
        return newCivId;
    }

    /// <summary>
    /// Maps null to "common" and any value to the graphic name stored on that civilization's
    /// master.
    /// </summary>
    private static string GetGraphicOfCivilization(int? civilizationId)
    {
        if (!civilizationId.HasValue)
        {
            return "common";
        }
        var cm = DataModelImplements.G.technologyMRepos.GetCivilizationMaster(civilizationId.Value);
        return cm.graphic;
    }

    // 対象建物画像のバンドルパス
    public static string GetRewardBuildingBundlePath(int buildingClassId)
    {
        // The reward service decides the civilization, and null means common. Both names come from
        // the same id, giving for example "ui-civilization-common.unity3d|buildings-common".
        int? civId = DataModelImplements.G.rewardService.GetCivilizationIdOfRewardBuilding(buildingClassId);
        string bundleName = DMUtility.GetBuildingAssetBundleName(civId);
        string atlasName = DMUtility.GetBuildingAtlasName(civId);
        string path = DMUtility.AssetBundlePathOf(bundleName, atlasName);
        return path;
    }

    /// <summary>
    /// モブキャラのため、バトル中にしか使わないスプライトを使うのに再利用する
    /// </summary>
    public static string GetBattleAssetBundleName(int civ, bool common)
    {
        // Builds the same names as GetBuildingAssetBundleName, but takes a flag instead of a null
        // id. The civilization master is only read when common is false.
        string bundle = "ui-civilization-";
        string suffix = ".unity3d";
        string ag = "common";
        if (!common)
        {
            var civMaster = DataModelImplements.G.technologyMRepos.GetCivilizationMaster(civ);
            ag = civMaster.graphic;
        }
        return bundle + ag + suffix;
    }

    // 文明非依存か
    public static bool IsCommonBuilding(int buildingClassId, int ageLevel = 1)
    {
        // Checks first that the class exists (it throws otherwise), then reads civilization_common
        // for the given age, which defaults to 1.
        var bm = DataModelImplements.G.buildingMRepos.GetBuildingClassMaster(buildingClassId);
        if (bm == null)
        {
            throw new UnityException(string.Empty);
        }

        var bgm = DataModelImplements.G.buildingMRepos.GetBuildingGraphicMaster(buildingClassId, ageLevel);
        return bgm.civilization_common;
    }
    
    public static bool IsExitBuildingGraphic(int buildingClassId, int ageLevel)
    {
        // True only when a graphic row exists for this class and age. It can be used to check a
        // combination before the helpers that read the graphic master.
        var bgm = DataModelImplements.G.buildingMRepos.GetBuildingGraphicMaster(buildingClassId, ageLevel);
        return (bgm != null);
    }

    //---バンドル名<=>バンドルパス
    public static string AssetBundlePathOf(string bundleName, string objectName)
    {
        // Inverse of the two split helpers below. The names themselves must not contain '|', or
        // the split will no longer return exactly two parts.
        return string.Format("{0}|{1}", bundleName, objectName);
    }

    public static string BundleNameFromBundlePath(string path)
    {
        // Requires exactly one '|'. For example "a.unity3d|b" gives "a.unity3d", while a path with
        // no '|' or with two of them throws UnityException.
        string[] strs = path.Split('|');
        if (strs.Length != 2)
        {
            throw new UnityException(string.Empty);
        }
        string bundle = strs[0];
        return bundle;
    }

    public static string ObjectNameFromBundlePath(string path)
    {
        // Same two-part rule as BundleNameFromBundlePath, but returns the part after the '|'.
        string[] strs = path.Split('|');
        if (strs.Length != 2)
        {
            throw new UnityException(string.Empty);
        }
        string name = strs[1];
        return name;
    }
    #endregion
    //<---アセットバンドル関連

    #region バトル画面
    public static string GetBattleMapFilePath(int no)
    {
        // Map numbers of zero or below are clamped to 1, so the first map is loaded instead.
        if (no <= 0)
        {
            no = 1;
        }

        // The device's graphics quality picks a full or a light bundle. For map 7, Standard gives
        // "landscape-battle007.unity3d|landscape" and every other mode gives
        // "landscape-battle007-lowquality.unity3d|landscape".
        GraphicsQualityController.GraphicsQuality graphicsQualityMode = DeviceInfo.Instance.GraphicsQualityMode;

        switch (graphicsQualityMode)
        {
        case GraphicsQualityController.GraphicsQuality.Standard:
            return string.Format("landscape-battle{0:D3}.unity3d|landscape", no);
        case GraphicsQualityController.GraphicsQuality.Invalid:
            // An invalid mode is logged as an error but still falls back to the light map, so
            // loading goes on.
            Debug.LogError("GraphicsQualityMode is invalid");
            //軽量版MapのAseetBundleファイル名
            return string.Format("landscape-battle{0:D3}" + "-lowquality.unity3d|landscape", no);
        default:
            //軽量版MapのAseetBundleファイル名
            return string.Format("landscape-battle{0:D3}" + "-lowquality.unity3d|landscape", no);
        }
    }

    /// <summary>
    /// Positive numbers are padded to four digits, so 12 gives "map-object-0012.unity3d|MapRoot".
    /// Zero and negative numbers use the fixed test bundle.
    /// </summary>
    public static string GetBattleMapObjectBundlePath(int no)
    {
        if (no > 0)
        {
            return string.Format("map-object-{0:D4}.unity3d|MapRoot", no);
        }
        else
        {
            return "test_map_objects_000.unity3d|MapRoot";
        }
    }

    /// <summary>
    /// Positive numbers give for example "ui-minimap.unity3d|bg-minimap005" for 5. Zero and
    /// negative numbers give an empty string, not null.
    /// </summary>
    public static string GetMiniMapTexturePath(int no)
    {
        if (no > 0)
        {
            // バトルマップ
            return string.Format("ui-minimap.unity3d|bg-minimap{0:D3}", no);
        }
        else
        {
           return string.Empty;
        }
    }

    /// <summary>
    /// The same four-digit number names both the bundle and the object. For example 3 gives
    /// "ai-hero-campaign-0003.unity3d|ai-hero-campaign-0003".
    /// </summary>
    public static string GetBattleAIBundlePath(int aiNumber)
    {
        return string.Format("ai-hero-campaign-{0:D4}.unity3d|ai-hero-campaign-{0:D4}", aiNumber);
    }
    
   public static string GetBattleAIBundleName(int aiNumber)
    {
        // Returns only the bundle part of GetBattleAIBundlePath, with no '|' and no object name.
        return string.Format("ai-hero-campaign-{0:D4}.unity3d", aiNumber);
    }

    public static string GetBattleBuildingSpriteName(BattleBuildingType buildingType)
    {
        // Building types not listed in the switch return an empty sprite name.
        string spriteName = string.Empty;
        switch (buildingType)
        {
            case Sisters.BattleBuildingType.garrison:
                spriteName = "img-btthumb-building-garrison";
                break;
            case Sisters.BattleBuildingType.watchtower:
                spriteName = "img-btthumb-building-watch-tower";
                break;
            case Sisters.BattleBuildingType.frontline:
                spriteName = "img-btthumb-building-base";
                break;
            case Sisters.BattleBuildingType.siege_workshop:
                spriteName = "img-btthumb-building-siege-workshop";
                break;
            case Sisters.BattleBuildingType.resource_building:
                spriteName = "img-btthumb-building-resource-building";
                break;
        }
        return spriteName;
    }

    public static string GetBattleWeaponSpriteName(WeaponSiegeType weaponType)
    {
        // Siege types not listed in the switch return an empty sprite name. Both scorpion types
        // and both ram types have separate sprites here.
        string spriteName = string.Empty;

        switch (weaponType)
        {
            case Sisters.WeaponSiegeType.cannon:
                spriteName = "img-btthumb-weapon-cannon";
                break;
            case Sisters.WeaponSiegeType.mangonel:
                spriteName = "img-btthumb-weapon-mangonel";
                break;
            case Sisters.WeaponSiegeType.scorpion:
                spriteName = "img-btthumb-weapon-large-crossbow";
                break;
            case Sisters.WeaponSiegeType.scorpion_ex:
                spriteName = "img-btthumb-weapon-extralarge-crossbow";
                break;
            case Sisters.WeaponSiegeType.ram:
                spriteName = "img-btthumb-weapon-battering";
                break;
            case Sisters.WeaponSiegeType.ram_ex:
                spriteName = "img-btthumb-weapon-advancebattering";
                break;
        }
        return spriteName;
    }

    public static Color GetSkillGaugeColor(HeroSkillCategory category)
    {
        // Categories other than buff, debuff and heal keep the white default.
        var color = Color.white;
        switch (category)
        {
            case Sisters.HeroSkillCategory.buff:
                color = Utility.ColorFromRGB(235, 85, 5);
                break;
            case Sisters.HeroSkillCategory.debuff:
                color = Utility.ColorFromRGB(118, 57, 255);
                break;
            case Sisters.HeroSkillCategory.heal:
                color = Utility.ColorFromRGB(18, 255, 199);
                break;
        }
        return color;
    }

    public static string CostTypeToSprite(ShopCostType type)
    {
        // Cost types not listed in the switch return an empty sprite name.
        var sprite = string.Empty;
        switch (type)
        {
            case ShopCostType.alliance_point:
                sprite = "icon-point-alliance";
                break;
            case ShopCostType.money:
                sprite = "icon-gem";
                break;
            case ShopCostType.social_point:
                sprite = "icon-point-social";
                break;
        }
        return sprite;
    }

    #endregion

    #region ユニット編成図

    public static CultureInfo GetCulture()
    {
        CultureInfo culture = null;
        // Builds a new CultureInfo on every call from the device language. Any language other than
        // the four listed throws UnityException instead of falling back.
        switch (DeviceInfo.Instance.LanguageCode)
        {
            case LanguageCode.en:
                culture = new CultureInfo("en-EN");
                break;
            case LanguageCode.ja:
                culture = new CultureInfo("ja-JP");
                break;
            case LanguageCode.zht:
                culture = new CultureInfo("zh-TW");
                break;
            case LanguageCode.ko:
                culture = new CultureInfo("ko-KR");
                break;
            default:
                throw new UnityException("Unsupported language");
        }
        return culture;
    }

    #endregion

    /// <summary>Icon sizes that CivilizationToIconName takes, by where the icon is shown.</summary>
    public static class VALUE_LEVEL
    {
        /// <summary>
        /// Passing this value (1) to CivilizationToIconName selects the "l" suffix, while the
        /// default of 0 selects "m".
        /// </summary>
        public const int CIVILIZATION_BATTLE_PREPARATION = 1;
    }

    public static string CivilizationAgeToIconName(int age)
    {
        // For example age 3 gives "icon-age-3". The value is not checked against any range.
        return string.Format("icon-age-{0}", age);
    }

    // 文明enum値 -> # のアイコン名
    public static string CivilizationToIconName(int civ, int size = 0)
    {
        // Only sizes 0 and 1 are accepted. Any other value throws before a name is built.
        if (size < 0 || size > 1)
        {
            throw new UnityException("Invalid size parameter");
        }
        // An unlisted civilization keeps this empty prefix, so the result is just "m" or "l".
        var name = string.Empty;
        switch ((CivilizationType)civ)
        {
            case CivilizationType.BRITONS:
                name = "icon-civ-briton-";
                break;
            case CivilizationType.CELTS:
                name = "icon-civ-celt-";
                break;
            case CivilizationType.CHINESE:
                name = "icon-civ-china-";
                break;
            case CivilizationType.FRANKS:
                name = "icon-civ-frank-";
                break;
            case CivilizationType.HUNS:
                name = "icon-civ-huns-";
                break;
            case CivilizationType.JAPANESE:
                name = "icon-civ-japan-";
                break;
            case CivilizationType.SARACENS:
                name = "icon-civ-saracen-";
                break;
            case CivilizationType.VIKINGS:
                name = "icon-civ-viking-";
                break;
        }

        // For example BRITONS with size 0 gives "icon-civ-briton-m", and with size 1 gives
        // "icon-civ-briton-l".
        if (size == 0)
        {
            name += "m";
        }
        else if (size == 1)
        {
            name += "l";
        }
        return name;
    }

    // 文明enum値 -> # の労働者バンドル名
    public static string CivilizationToWorkerBundleName(int civ, bool bMan = true, bool bHammer = false, bool bTexture = false)
    {
        // Builds "unit-[texture-]worker-{man|woman}-{region}[-hammer]". For example JAPANESE,
        // woman and hammer give "unit-worker-woman-asia-hammer".
        string name = "unit-";

        if (bTexture)
        {
            name += "texture-";
        }

        name += "worker-";

        if (bMan)
        {
            name += "man-";
        }
        else
        {
            name += "woman-";
        }

        // Civilizations are grouped into three regions. An unlisted value appends nothing, which
        // leaves the name ending in "-".
        switch ((CivilizationType)civ)
        {
            case CivilizationType.CHINESE:
            case CivilizationType.JAPANESE:
                name += "asia";
                break;
            case CivilizationType.BRITONS:
            case CivilizationType.CELTS:
            case CivilizationType.FRANKS:
            case CivilizationType.VIKINGS:
                name += "european";
                break;
            case CivilizationType.HUNS:
            case CivilizationType.SARACENS:
                name += "mideast";
                break;
        }
        // The hammer suffix only goes on model names, so texture names such as
        // "unit-texture-worker-man-european" never get it.
        if ((bHammer) && (!bTexture))
        {
            name += "-hammer";
        }
        return name;
    }
    public static string GetAnimationControllerResourcePath(string name)
    {
        // For example "x" gives "Motions/Motions_Mechanim/AnimatorControllers/x-controller".
        return string.Format("{0}{1}-controller",
                                "Motions/Motions_Mechanim/AnimatorControllers/",
                                name);
    }

    // 文明enum値 -> # の労働者ユニット名
    public static string GetWorkerAnimationControllerResourcePath(int civ, bool bMan=true, bool bHammer = false )
    {
        // Always builds the worker name with bTexture false, so the hammer flag is kept. For
        // example a male CHINESE worker gives ".../unit-worker-man-asia-controller".
        return string.Format("{0}{1}-controller",
                                "Motions/Motions_Mechanim/AnimatorControllers/",
                                CivilizationToWorkerBundleName(civ, bMan, bHammer));
    }

    // 馬のモデルファイル名
    public static string GetHorseModelName(HorseModelType type)
    {
        // Unlisted mount types return null, not an empty string as the sprite helpers do.
        string name = null;
        switch (type)
        {
            case HorseModelType.hero:
                name = "unit-mount-mesh-hero";
                break;
            case HorseModelType.cavalry:
                name = "unit-mount-mesh-cavalry";
                break;
            case HorseModelType.normal:
                name = "unit-mount-mesh-normal";
                break;
            case HorseModelType.camelus:
                name = "unit-mount-mesh-camelus";
                break;
            case HorseModelType.mob:
                name = "unit-mount-mesh-mob";
                break;
        }
        return name;
    }

    // 馬のテクスチャファイル名
    public static string GetHorseTextureName(HorseTextureType type)
    {
        // Unlisted texture types return null, in the same way as GetHorseModelName.
        string name = null;
        switch (type)
        {
            case HorseTextureType.hero:
                name = "unit-mount-texture-hero";
                break;
            case HorseTextureType.cavalry_brown:
                name = "unit-mount-texture-cavalry-brown";
                break;
            case HorseTextureType.cavalry_white:
                name = "unit-mount-texture-cavalry-white";
                break;
            case HorseTextureType.normal_beige:
                name = "unit-mount-texture-normal-beige";
                break;
            case HorseTextureType.normal_brown:
                name = "unit-mount-texture-normal-brown";
                break;
            case HorseTextureType.normal_mask:
                name = "unit-mount-texture-normal-mask";
                break;
            case HorseTextureType.normal_tarkan_lv1:
                name = "unit-mount-texture-normal-tarkan-lv1";
                break;
            case HorseTextureType.normal_tarkan_lv2:
                name = "unit-mount-texture-normal-tarkan-lv2";
                break;
            case HorseTextureType.normal_tarkan_lv3:
                name = "unit-mount-texture-normal-tarkan-lv3";
                break;
            case HorseTextureType.camelus_lv1:
                name = "unit-mount-texture-camelus-lv1";
                break;
            case HorseTextureType.camelus_lv2:
                name = "unit-mount-texture-camelus-lv2";
                break;
            case HorseTextureType.camelus_lv3:
                name = "unit-mount-texture-camelus-lv3";
                break;
            case HorseTextureType.mob:
                name = "unit-mount-texture-mob";
                break;
            case HorseTextureType.cavalry_lv3:
                name = "unit-mount-texture-cavalry-lv3";
                break;
            case HorseTextureType.cavalry_lv4:
                name = "unit-mount-texture-cavalry-lv4";
                break;
            case HorseTextureType.normal_heavy_cavalry:
                name = "unit-mount-texture-normal-heavy-cavalry";
                break;
            case HorseTextureType.normal_silver:
                name = "unit-mount-texture-normal-silver";
                break;
        }
        return name;
    }

    // 文明 -> 初回文明データ選択画像
    public static string CivilizationToFirstSelectImageName(DataModel.ICivilization civi)
    {
        // Reads the graphic through the civilization's own master and prefixes it for the
        // first-selection image, for example "bg-civ-select-g".
        var graphicName = civi.CivilizationMaster.graphic;
        return "bg-civ-select-" + graphicName;
    }

    // 文明 -> 文明リストデータ画像
    public static string CivilizationToImageName(DataModel.ICivilization civi)
    {
        var graphicName = civi.CivilizationMaster.graphic;
        return "img-list-" + graphicName;
    }

    // 文明 -> 文明背景画像
    public static string CivilizationToBackgroundName(DataModel.ICivilization civi)
    {
        var graphicName = civi.CivilizationMaster.graphic;
        return "bg-window-" + graphicName;
    }

    public static string CivilizationIdToBackgroundName(int civilizationId)
    {
        // The int converts to a non-null int?, so the "common" branch of GetGraphicOfCivilization
        // is never taken here and an unknown id goes straight to the master lookup.
        var graphicName = GetGraphicOfCivilization(civilizationId);
        return "bg-window-" + graphicName;
    }

    public static string SkillIconName(DataModel.Skill skill)
    {
        return SkillIconName(skill.Graphic);
    }
    public static string SkillIconName(string skillMasterGraphic)
    {
        // For example graphic "abc" gives "icon-skill-abc".
        return "icon-skill-" + skillMasterGraphic;
    }

    public static string SkillIconFrameName(DataModel.Skill skill)
    {
        //"btn-skill-status-overall" 全体用
        if(skill.ContainsAllTargetSkill)
        {
            return "btn-skill-status-overall";
        }

        return "btn-skill-status";
    }

    // 年代 -> ローマ数字
    public static string AgeToRomanNum(int num)
    {
        // Maps 1 to 3 to "I" to "III". Any other value, including 0, negative numbers and 5, gives
        // "IV".
        return num == 1 ? "I" :
                 num == 2 ? "II" :
                 num == 3 ? "III" : "IV";
    }

    #region removing after EnumExtension.ToSpriteIconName use.
    
    // オンラインDBに入っている兵科IDを @ 兵科名アイコンのアセットスプライト名
    /// <summary>
    /// ソルジャーの種類enumからSpriteのIconNameを取得
    /// </summary>
    /// <param name="type">ソルジャーの種類が入ったenum</param>
    /// <param name="isRich">リッチタグで使う場合にtrue</param>
    /// <returns>アセットスプライト名の文字列</returns>
    [Obsolete("use EnumExtention")]
    public static string SoldierTypeToSpriteName(Sisters.SoldierType type, bool isRich = false)
    {
        // Thin wrapper kept for existing callers. It forwards to EnumExtension.ToSpriteIconName
        // with the same rich-tag flag, as the other obsolete helpers in this region do.
        return Sisters.EnumExtension.ToSpriteIconName(type, isRich);
    }
    // オンラインDBに入っている兵科IDを @ カテゴリアイコンのアセットスプライト名
    /// <summary>
    /// ソルジャーのカテゴリenumからSpriteのIconNameを取得
    /// </summary>
    /// <param name="category">ソルジャーのカテゴリが入ったenum</param>
    /// <param name="isRich">リッチタグで使う場合にtrue</param>
    /// <returns>アセットスプライト名の文字列</returns>
    [Obsolete("use EnumExtention")]
    public static string SoldierCategoryToSpriteName(Sisters.SoldierCategory category, bool isRich = false)
    {
        return Sisters.EnumExtension.ToSpriteIconName(category, isRich);
    }

    /// <summary>
    /// 装備カテゴリenumからSpriteのIconNameを取得
    /// </summary>
    /// <param name="weaponCategory">装備のカテゴリが入ったenum</param>
    /// <param name="isRich">リッチタグで使う場合にtrue</param>
    /// <returns>アセットスプライト名の文字列</returns>
    [Obsolete("use EnumExtention")]
    public static string WeaponSiegeCategoryToSpriteName(Sisters.WeaponSiegeCategory weaponCategory, bool isRich = false)
    {
        return Sisters.EnumExtension.ToSpriteIconName(weaponCategory, isRich);
    }

    /// <summary>
    /// バトル建造物タイプからSpriteのIconNameを取得
    /// </summary>
    /// <param name="battleBuildingType"></param>
    /// <param name="isRich">リッチタグで使う場合にtrue</param>
    /// <returns></returns>
    [Obsolete("use EnumExtention")]
    public static string BattleBuildingTypeToSpriteName(Sisters.BattleBuildingType battleBuildingType, bool isRich = false)
    {
        return Sisters.EnumExtension.ToSpriteIconName(battleBuildingType, isRich);
    }
    #endregion
    [Obsolete("use EnumExtention")]
    public static string BuildingCategoryTypeToSpriteName(Sisters.BuildingCategory buildingCategoryType)
    {
        return Sisters.EnumExtension.ToSpriteIconName(buildingCategoryType);
    }

    [Obsolete("use EnumExtention")]
    public static string ResourceCategoryTypeToSpriteName(Sisters.ResourceType resourceType)
    {
        return Sisters.EnumExtension.ToSpriteIconName(resourceType);
    }

    /// <summary>
    /// 遠隔射撃エフェクトの発生
    /// </summary>
    /// <param name="type"></param>
    /// <param name="attacker"></param>
    /// <param name="defenderPos"></param>
    /// <param name="attackOffset"></param>
    public static void AttackEffectEmit(BattleEffectType type, Transform attacker, Vector3 defenderPos, Vector3 attackOffset)
    {
        // Only four effect types throw a projectile. Any other type returns at once without
        // reserving an effect.
        EffectType throwType;
        switch (type)
        {
            case BattleEffectType.ba003: throwType = EffectType.arrow; break;
            case BattleEffectType.ba006: throwType = EffectType.crossbow; break;
            case BattleEffectType.ba007: throwType = EffectType.ax; break;
            case BattleEffectType.ba008: throwType = EffectType.scimitar; break;
            default: return;
        }
        // 座標はユニット座標からのオフセット
        BattleEffectManager.Instance.ReserveThrowEffect(throwType,
            attacker.position + attackOffset, defenderPos, 0f);
    }

    public static void AttackEffectEmit(Sisters.SoldierType type, Transform attacker, Vector3 defenderPos, Vector3 attackOffset)
    {
        // Longbow men and crossbow men share the crossbow projectile. Other soldier types, such as
        // melee units, return without an effect.
        EffectType throwType;
        switch (type)
        {
            case SoldierType.archer: throwType = EffectType.arrow; break;
            case SoldierType.longbow_man: throwType = EffectType.crossbow; break;
            case SoldierType.crossbow_man: throwType = EffectType.crossbow; break;
            case SoldierType.throwing_axeman: throwType = EffectType.ax; break;
            case SoldierType.mameluke: throwType = EffectType.scimitar; break;
            default: return;
        }
        // 座標はユニット座標からのオフセット
        BattleEffectManager.Instance.ReserveThrowEffect(throwType,
            attacker.position + attackOffset,
            defenderPos, 0f);
    }

    /// <summary>
    /// 攻城兵器の攻撃エフェクト
    /// </summary>
    /// <param name="type">攻城兵器の種類</param>
    /// <param name="attackerPos">攻撃者の位置</param>
    /// <param name="defenderPos">攻撃対象の位置</param>
    public static void AttackEffectEmit
        (WeaponSiegeType type, Vector3 attackerPos, Vector3 defenderPos)
    {
        // Both scorpion types share the large crossbow projectile. Rams and any other siege type
        // return without an effect.
        EffectType throwType;
        switch (type)
        {
            case WeaponSiegeType.cannon: throwType = EffectType.shell; break;
            case WeaponSiegeType.mangonel: throwType = EffectType.stone; break;
            case WeaponSiegeType.scorpion_ex:
            case WeaponSiegeType.scorpion: throwType = EffectType.largeCrossbow; break;
            default: return;
        }

        // Unlike the unit overloads, the positions are used exactly as given, with no offset
        // added.
        BattleEffectManager.Instance.ReserveThrowEffect(throwType, attackerPos, defenderPos, 0f);
    }

    // Hero関連文字列のアセットバンドルへのマッピング処理
    public static string HeroSpriteToAssetBundle(string name)
    {
        // The first run of digits in the name is the hero number. Numbers 1–100 map to bundle 00
        // and 101–200 to bundle 01, so "hero0150" gives 149 / 100 = 1 and "ui-hero01.unity3d".
        Regex r = new Regex("[0-9]+");
        Match m = r.Match(name);
        // A name without digits returns null. A digit run too large for int makes Convert.ToInt32
        // throw OverflowException.
        if (m.Length > 0)
        {
            int id = Convert.ToInt32(m.Value) - 1;
            return string.Format("ui-hero{0:D2}.unity3d", id / 100);
        }
        return null;
    }

    public static List<string> HeroSpriteListToAssetBundlePathList(List<string> name_list)
    {
        List<string> bundlepaths = new List<string>();

        foreach (string name in name_list)
        {
            var assetbundle = HeroSpriteToAssetBundle(name);
            // Each name becomes "bundle|name". A name without digits gets a null bundle, which
            // string.Format writes as empty text, giving "|name".
            bundlepaths.Add(string.Format("{0}|{1}", assetbundle, name));
        }

        return bundlepaths;
    }

    public static string HeroThumbnailToAssetBundle(string name, bool isPortrait = false)
    {
        // Uses the same grouping of 100 heroes per bundle as HeroSpriteToAssetBundle, with the
        // bundle and object names equal. For example "hero0042" gives 41 / 100 = 0 and
        // "ui-hero-thumb00.unity3d|ui-hero-thumb00".
        Regex r = new Regex("[0-9]+");
        Match m = r.Match(name);
        if (m.Length > 0)
        {
            int id = Convert.ToInt32(m.Value) - 1;
            if(!isPortrait)
                return string.Format("ui-hero-thumb{0:D2}.unity3d|ui-hero-thumb{0:D2}", id / 100);
            else
                return string.Format("ui-hero-portrait{0:D2}.unity3d|ui-hero-portrait{0:D2}", id / 100);
        }
        else
        {
            // A name with no digits only logs a warning, and the method then returns an empty
            // string rather than null.
            Debug.LogWarning("Hero Thumbnail NULL");
        }

        return string.Empty;
    }

    public static string HeroThumbnailToAssetBundleFIle(string name, bool isPortrait = false)
    {
        // Same index as HeroThumbnailToAssetBundle, but returns only the bundle file, for example
        // "ui-hero-thumb00.unity3d".
        Regex r = new Regex("[0-9]+");
        Match m = r.Match(name);
        if (m.Length > 0)
        {
            int id = Convert.ToInt32(m.Value) - 1;
            if(!isPortrait)
                return string.Format("ui-hero-thumb{0:D2}.unity3d", id / 100);
            return string.Format("ui-hero-portrait{0:D2}.unity3d", id / 100);
        }
        else
        {
            Debug.LogWarning("Hero Thumbnail NULL");
        }

        return string.Empty;
    }


    public static string RarityToString(int rarity)
    {
        string str = string.Empty;

        // Zero and negative rarity throw UnityException. Positive values give one star each, so 3
        // gives "★★★".
        if (rarity <= 0)
        {
            throw new UnityException("Zero or negative Rarity");
        }

        for (int i = 0; i < rarity; i++)
        {
            str += "★"; 
        }

        return str;
    }

    public static bool IsHighRarityHero(int rarity)
    {
        // The threshold is inclusive, so a rarity equal to HIGH_RARITY_HERO_LEVEL counts as high.
        if (rarity >= DataModelImplements.G.constant.HIGH_RARITY_HERO_LEVEL)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static string TechnologyAtlasBundlePath(Sisters.TechnologyCategory category, bool isCommonBundle)
    {
        switch (category)
        {
            // Soldier and weapon unlocks share the units atlas, whatever the value of
            // isCommonBundle.
            case Sisters.TechnologyCategory.soldier_unlock:
                return "ui-units.unity3d|units";

            case Sisters.TechnologyCategory.weapon_unlock:
                return "ui-units.unity3d|units";

            // 以下civ依存あり
            case Sisters.TechnologyCategory.battle_building_unlock:
            case Sisters.TechnologyCategory.building_level_unlock:
                {
                    // Building unlocks use the player's current civilization from Model.Instance
                    // unless a common bundle is requested. A null id gives
                    // "ui-civilization-common.unity3d|buildings-common".
                    int? id = null;
                    if (!isCommonBundle)
                    {
                        id = Model.Instance.D.City.PlayerCivilization.CurrentCivilization.CivilizationID;
                    }
                    string assetBundleName = DMUtility.GetBuildingAssetBundleName(id);
                    string atlasName = DMUtility.GetBuildingAtlasName(id);
                    return DMUtility.AssetBundlePathOf(assetBundleName, atlasName);
                }
        }
        // Categories not handled above return null.
        return null;
    }
    #region day number utils
    /// <summary>
    /// The literal 10e-8 equals 1e-7. It is the tolerance used by the zero tests below and by the
    /// rounding in UINumberFormatter.
    /// </summary>
    const double EpsilonAOE = 10e-8;

    public static bool GreaterThanZero(double d)
    {
        // Strictly greater than 1e-7, so very small positive values such as 5e-8 do not count as
        // positive.
        return d > EpsilonAOE;
    }

    public static bool LessThanZero(double d)
    {
        return d < -EpsilonAOE;
    }

    public static bool AboutEqualToZero(double d)
    {
        // True when the absolute value is at most 1e-7, so values in the range [-1e-7, 1e-7] count
        // as zero.
        return (!GreaterThanZero(System.Math.Abs(d)));
    }

    #endregion
    #region 数表示関連
    /// <summary>
    /// Rounds raw to digital decimal places and formats it. With ceiling true the value is rounded
    /// away from zero, and with ceiling false toward zero. percentage multiplies by 100 before
    /// rounding, and percentageSign only appends "%".
    /// </summary>
    public static string UINumberFormatter(double raw, bool percentage = false, uint digital = 0, bool ceiling = true, UINFSignPlusMinus signPlusMinus = UINFSignPlusMinus.normal, bool percentageSign = false)
    {
        // At most 4 decimal places are allowed. Larger values throw before any rounding is done.
        if (digital > 4) throw new UnityException("誤差防止するため小数点以下4桁まで指定してください");

        // The literal 10e+8 equals 1e9. Values at or above it are only logged as an error, and
        // formatting still goes on.
        if(raw >= 10e+8)
        {
            Debug.LogError(string.Format("1.0e+9を超えるdouble数：{0:E20}をフォーマットしようとしてますので、正しく切り上げれない可能性があります",raw));
        }
        uint digit = digital;
        // Builds a fixed-point format such as "{0:f2}" for digital = 2. The current culture
        // decides the decimal separator.
        StringBuilder format_detail = new StringBuilder("{0:f").Append(digital.ToString()).Append("}");

        // For percentages the scale exponent grows by 2 while the divisor keeps digital. For
        // example digital 1 scales by 1000 and divides by 10, which is the same as multiplying by
        // 100 and keeping one decimal.
        if (percentage)
            digit += 2;

        double formatted;

        if ((ceiling && DMUtility.GreaterThanZero(raw))
         || (!ceiling && DMUtility.LessThanZero(raw)))
        {
            // The epsilon is subtracted before scaling, so float noise does not push a value up
            // one step. For example raw 0.1234 with 2 digits gives ceil(12.33999) = 13, then 0.13.
            // As a percentage with 1 digit it gives 124 / 10 = 12.4.
            formatted = System.Math.Ceiling((raw - EpsilonAOE) * System.Math.Pow(10d, (double)digit))
                        / System.Math.Pow(10d, (double)digital);
        }
        else if ((ceiling && DMUtility.LessThanZero(raw))
              || (!ceiling && DMUtility.GreaterThanZero(raw)))
        {
            // Negative values with ceiling, and positive values without it, are floored after
            // adding the epsilon. So -0.1234 gives floor(-12.33999) = -13, then -0.13, and
            // 0.12999999999 with ceiling off still floors to 0.13.
            formatted = System.Math.Floor((raw + DMUtility.EpsilonAOE) * System.Math.Pow(10d, (double)digit))
                        / System.Math.Pow(10d, (double)digital);
        }
        else
        {
            // Values within 1e-7 of zero format as exactly zero, so they never show as -0.00.
            formatted = 0d;
        }

        if (signPlusMinus == UINFSignPlusMinus.absolute)
        {
            formatted = System.Math.Abs(formatted);
        }
        else if (signPlusMinus == UINFSignPlusMinus.plusMinus && DMUtility.GreaterThanZero(formatted))
        {
            // The "+" is literal text in front of the placeholder. It is only added when the
            // rounded value is above the epsilon, so zero and negative values never get it.
            format_detail.Insert(0, "+");
        }

        // "%" is literal text after the placeholder, for example "{0:f1}%" gives "12.4%". It is
        // independent of the percentage scaling.
        if (percentageSign)
            format_detail.Append("%");

        return string.Format(format_detail.ToString(), formatted);
    }
    #endregion

    // 軍備、軍隊の準備時間をSSS~Fの数値に変換
    public static string PrepNumToSymbol(int sec)
    {
        // Only exactly 1 gives SSS. The bands 2–4, 5–9 and on up to 30–34 give SS to E, and 35 or
        // more gives F. Because the test is ==, zero and negative values fall into SS, and 12
        // gives A.
        if (sec == 1) return "SSS";
        if (sec <= 4) return "SS";
        if (sec <= 9) return "S";
        if (sec <= 14) return "A";
        if (sec <= 19) return "B";
        if (sec <= 24) return "C";
        if (sec <= 29) return "D";
        if (sec <= 34) return "E";
        return "F";
    }

    // 軍隊の攻撃間隔をSSS~Fの数値に変換
    public static string IntervalToSymbol(int usec)
    {
        // Each band is 100000 wide. Values up to 799999 give SSS and values from 1500000 up give
        // F, so 1050000 gives A.
        if (usec <= 799999) return "SSS";
        if (usec <= 899999) return "SS";
        if (usec <= 999999) return "S";
        if (usec <= 1099999) return "A";
        if (usec <= 1199999) return "B";
        if (usec <= 1299999) return "C";
        if (usec <= 1399999) return "D";
        if (usec <= 1499999) return "E";
        return "F";
    }

    //（敵からの）索敵範囲をSSS～Fの数値に変換
    public static string AtkRangeToSymbol(int rng)
    {
        // Here larger is better. The bands are 10 wide from 140 down to 80, then everything from 2
        // to 79 gives E and values below 2 give F. For example 95 gives C.
        if (140 <= rng) return "SSS";
        if (130 <= rng) return "SS";
        if (120 <= rng) return "S";
        if (110 <= rng) return "A";
        if (100 <= rng) return "B";
        if (90 <= rng) return "C";
        if (80 <= rng) return "D";
        if (2 <= rng) return "E";
        return "F";
    }

    //移動速度をSSS~Fの数値に変換
    public static string SpeedToSymbol(int spd)
    {
        // The bands are 5 wide from 81 downward, so 70 falls in 66–70 and gives A. Values of 45 or
        // less give F.
        if (81 <= spd) return "SSS";
        if (76 <= spd) return "SS";
        if (71 <= spd) return "S";
        if (66 <= spd) return "A";
        if (61 <= spd) return "B";
        if (56 <= spd) return "C";
        if (51 <= spd) return "D";
        if (46 <= spd) return "E";
        return "F";
    }

    // 兵舎かどうか
    public static bool IsSoldierProductionBuilding(BuildingCategory cat)
    {
        // Only the four produce_soldier categories count. Every other building category returns
        // false.
        return (cat == BuildingCategory.produce_soldier_archer)
            || (cat == BuildingCategory.produce_soldier_cavalry)
            || (cat == BuildingCategory.produce_soldier_militia)
            || (cat == BuildingCategory.produce_soldier_spearman);
    }

    public static string GetSmallResourceIconByGameElementType(Sisters.GameElementType type)
    {
        // Only the four basic resources have icons. Any other element type throws UnityException.
        switch (type)
        {
            case GameElementType.food:
                return "icon-food";
            case GameElementType.wood:
                return "icon-wood";
            case GameElementType.gold:
                return "icon-gold";
            case GameElementType.stone:
                return "icon-stone";
            default:
                throw new UnityException("not a resource type");
        }
    }

    #region AllianceAdvancedSearch
    public static string ToLocalizedString(this Sisters.AlliancePlayStyle style)
    {
        // Extension method. Any value other than the three listed styles, including an all value,
        // gets the ALL label. The text comes straight from uiDicMapping, without the Localizer
        // fallback of GetDicMappedString.
        switch (style)
        {
            case AlliancePlayStyle.active:
                return DataModelImplements.G.uiDicMapping.Get("SORT_ALLIANCE_SEARCH_ALLIANCE_PLAY_STYLE_HIGH");
            case AlliancePlayStyle.semi_active:
                return DataModelImplements.G.uiDicMapping.Get("SORT_ALLIANCE_SEARCH_ALLIANCE_PLAY_STYLE_MIDDLE");
            case AlliancePlayStyle.casual:
                return DataModelImplements.G.uiDicMapping.Get("SORT_ALLIANCE_SEARCH_ALLIANCE_PLAY_STYLE_LOW");
            default:
                return DataModelImplements.G.uiDicMapping.Get("SORT_ALLIANCE_SEARCH_ALLIANCE_PLAY_STYLE_ALL");
        }
    }

    public static string ToLocalizedString(this Sisters.AlliancePlayMotivation motivation)
    {
        // Any value other than the four listed motivations gets the ALL label. As with play style,
        // there is no Localizer fallback.
        switch (motivation)
        {
            case AlliancePlayMotivation.high_ranking:
                return DataModelImplements.G.uiDicMapping.Get("SORT_ALLIANCE_SEARCH_ALLIANCE_PLAY_MOTIVATION_HIGH_RANKER");
            case AlliancePlayMotivation.rewards:
                return DataModelImplements.G.uiDicMapping.Get("SORT_ALLIANCE_SEARCH_ALLIANCE_PLAY_MOTIVATION_WANT_REWARD");
            case AlliancePlayMotivation.friendship:
                return DataModelImplements.G.uiDicMapping.Get("SORT_ALLIANCE_SEARCH_ALLIANCE_PLAY_MOTIVATION_FRIENDLY");
            case AlliancePlayMotivation.casual_play:
                return DataModelImplements.G.uiDicMapping.Get("SORT_ALLIANCE_SEARCH_ALLIANCE_PLAY_MOTIVATION_SLOW_PLAY");
            default:
                return DataModelImplements.G.uiDicMapping.Get("SORT_ALLIANCE_SEARCH_ALLIANCE_PLAY_MOTIVATION_ALL");
        }
    }

    public static string AutoJoinToLocalizedString(bool val)
    {
        // Chooses the ON or OFF label for automatic admission. Both are read straight from
        // uiDicMapping.
        return val ? DataModelImplements.G.uiDicMapping.Get("SORT_ALLIANCE_SEARCH_ALLIANCE_AUTO_ADMISSION_ON") : DataModelImplements.G.uiDicMapping.Get("SORT_ALLIANCE_SEARCH_ALLIANCE_AUTO_ADMISSION_OFF");
    }
    #endregion

    public static string GetDicMappedString(string key)
    {
        // 空文字を返すとエラーになるUIがあるのでnull時はLocalizerで翻訳した文字列に置き換える
        string message = DataModelImplements.G.uiDicMapping.Get(key);
        // Empty strings trigger the fallback as well as null. The key itself is passed to
        // Localizer.Translate.
        if (string.IsNullOrEmpty(message))
        {
            message = Localizer.Translate(key);
        }

        return message;
    }

    public static string TitleGradeToIconSpriteName(PersonTitleGrade grade)
    {
        // 元ネタ
        // modelModify_リファレンス_メインバッジアイコン一覧.csv

        switch (grade)
        {
            case PersonTitleGrade.grd001:
                return "item-honor-1";
            case PersonTitleGrade.grd002:
                return "item-honor-2";
            case PersonTitleGrade.grd003:
                return "item-honor-3";
            case PersonTitleGrade.grd004:
                return "item-honor-4";
            case PersonTitleGrade.grd005:
                return "item-honor-5";
            default:
                return "item-honor-5";
        }
    }

    public static string TitleGradeToSmallIconSpriteName(PersonTitleGrade grade)
    {
        // 元ネタ
        // modelModify_リファレンス_メインバッジアイコン一覧.csv

        switch (grade)
        {
            case PersonTitleGrade.grd001:
                return "icon-honor-1";
            case PersonTitleGrade.grd002:
                return "icon-honor-2";
            case PersonTitleGrade.grd003:
                return "icon-honor-3";
            case PersonTitleGrade.grd004:
                return "icon-honor-4";
            case PersonTitleGrade.grd005:
                return "icon-honor-5";
            default:
                return "icon-honor-5";
        }
    }

    public static string TitleGradeToBgSpriteName(PersonTitleGrade grade)
    {
        // Uses the same grade mapping for backgrounds, and unknown grades fall back to
        // "bg-honor-5".
        switch (grade)
        {
            case PersonTitleGrade.grd001:
                return "bg-honor-1";
            case PersonTitleGrade.grd002:
                return "bg-honor-2";
            case PersonTitleGrade.grd003:
                return "bg-honor-3";
            case PersonTitleGrade.grd004:
                return "bg-honor-4";
            case PersonTitleGrade.grd005:
                return "bg-honor-5";
            default:
                return "bg-honor-5";
        }
    }

    public static UILabelAOE.FontColorType TitleGradeToFontColor(PersonTitleGrade grade)
    {
        // Picks the label color with the same mapping. Unknown grades use Title5.
        switch (grade)
        {
            case PersonTitleGrade.grd001:
                return UILabelAOE.FontColorType.Title1;
            case PersonTitleGrade.grd002:
                return UILabelAOE.FontColorType.Title2;
            case PersonTitleGrade.grd003:
                return UILabelAOE.FontColorType.Title3;
            case PersonTitleGrade.grd004:
                return UILabelAOE.FontColorType.Title4;
            case PersonTitleGrade.grd005:
                return UILabelAOE.FontColorType.Title5;
            default:
                return UILabelAOE.FontColorType.Title5;
        }
    }

    public static string ToLocalizedString(this Sisters.CampaignDifficulty difficulty)
    {
        // Goes through GetDicMappedString, so a missing dictionary entry falls back to the
        // Localizer. Difficulties not listed return an empty string.
        switch (difficulty)
        {
            case CampaignDifficulty.easy:
                return DMUtility.GetDicMappedString("WORLD_MAP_SCENARIO_DETAIL_BATTLE_START_EASY");
            case CampaignDifficulty.normal:
                return DMUtility.GetDicMappedString("WORLD_MAP_SCENARIO_DETAIL_BATTLE_START_NORMAL");
            case CampaignDifficulty.hard:
                return DMUtility.GetDicMappedString("WORLD_MAP_SCENARIO_DETAIL_BATTLE_START_HARD");
        }

        return string.Empty;
    }

    public static string CampaignMapSpriteToAssetBundle(string name)
    {
        string assetKey = null;
        Regex regex = new Regex("[0-9]+");
        // The first run of digits in the name is taken as the area id. A name with no digits
        // returns null.
        Match match = regex.Match(name);
        if (match.Length > 0)
        {
            int areaId = Convert.ToInt32(match.Value);
            assetKey = GetCampaignMapAssetKeyByIndex(areaId);
        }

        return assetKey;
    }

    private static string GetCampaignMapAssetKeyByIndex(int index)
    {
        // Four areas share one atlas. Areas 1–4 give 1 and 5–8 give 2, so area 6 gives (5 / 4) + 1
        // = 2 and "Prefabs/Atlas/ui-MapBase2Atlas". Integer division truncates, so area 0 gives
        // atlas 1.
        return string.Format("Prefabs/Atlas/ui-MapBase{0}Atlas", (index - 1) / 4 + 1);
    }

    public static string CivilizationJingle(int civilizationId)
    {
        // Ids 1 to 8 each map to one sound event name. Any other id throws a plain
        // System.Exception rather than UnityException.
        switch (civilizationId)
        {
            case 1: return "Play_JINGLE_BRITON";
            case 2: return "Play_JINGLE_CELTS";
            case 3: return "Play_JINGLE_CHINA";
            case 4: return "Play_JINGLE_FRANKS";
            case 5: return "Play_JINGLE_HUN";
            case 6: return "Play_JINGLE_JPN";
            case 7: return "Play_JINGLE_SARACEN";
            case 8: return "Play_JINGLE_VIKING";
            default: throw new Exception("There is not civilization ID: " + civilizationId);
        }
    }

    /// <summary>
    /// For wins the action type is checked first and then the target. For losses the target is
    /// checked first and then the action. Every combination not matched below falls through to an
    /// empty string.
    /// </summary>
    public static string GetConditionBackgroundName(bool isWin, BattleModel.BattleWinLoseCondition condition)
    {
        if (isWin)
        {
            switch (condition.ActionType)
            {
                case CampaignActionType.destroy:
                case CampaignActionType.all_destroy:
                    // Destroying any enemy building type shows the destroy image, and destroying
                    // enemy squads shows the kill image. Other targets break out and give an empty
                    // string.
                    switch (condition.TargetType)
                    {
                        case CampaignTargetType.enemy_garrison:
                        case CampaignTargetType.enemy_all_building:
                        case CampaignTargetType.enemy_battle_building:
                        case CampaignTargetType.enemy_front_line:
                        case CampaignTargetType.enemy_watch_tower:
                        case CampaignTargetType.enemy_siege_workshop:
                        case CampaignTargetType.enemy_resource_building:
                            return "img-thumbnail-condition-win-destroy";
                        case CampaignTargetType.enemy_squad:
                            return "img-thumbnail-condition-win-kill";
                    }
                    break;
                case CampaignActionType.timeout:
                    return "img-thumbnail-condition-win-time-out";
                case CampaignActionType.move:
                    return "img-thumbnail-condition-win-move";
                case CampaignActionType.open:
                    // Opening fog only counts as a move image when the target is player_fog. Other
                    // targets give an empty string.
                    if (condition.TargetType == CampaignTargetType.player_fog)
                    {
                        return "img-thumbnail-condition-win-move";
                    }
                    break;
                case CampaignActionType.get:
                    if (condition.TargetType == CampaignTargetType.player_resource)
                    {
                        return "img-thumbnail-condition-win-resource";
                    }
                    break;
                case CampaignActionType.create:
                    // Creating siege weapons shows the create image, and building battle buildings
                    // shows the build image.
                    switch (condition.TargetType)
                    {
                        case CampaignTargetType.player_weapon:
                        case CampaignTargetType.player_cannon:
                        case CampaignTargetType.player_mangonel:
                        case CampaignTargetType.player_scorpion:
                        case CampaignTargetType.player_ram:
                            return "img-thumbnail-condition-win-create";
                        case CampaignTargetType.player_battle_building:
                        case CampaignTargetType.player_front_line:
                        case CampaignTargetType.player_watch_tower:
                        case CampaignTargetType.player_siege_workshop:
                        case CampaignTargetType.player_resource_building:
                            return "img-thumbnail-condition-win-build";
                    }
                    break;
            }
        }
        else
        {
            // 負けMapは全部
            switch (condition.TargetType)
            {
                // A loss by destruction of any player building shows the lose-destroy image. The
                // same targets with any other action give an empty string.
                case CampaignTargetType.player_garrison:
                case CampaignTargetType.player_all_building:
                case CampaignTargetType.player_battle_building:
                case CampaignTargetType.player_front_line:
                case CampaignTargetType.player_watch_tower:
                case CampaignTargetType.player_siege_workshop:
                case CampaignTargetType.player_resource_building:
                    if (condition.ActionType == CampaignActionType.all_destroy ||
                        condition.ActionType == CampaignActionType.destroy)
                    {
                        return "img-thumbnail-condition-lose-destroy";
                    }
                    break;

                // Player squads lose with the kill image, but only for destroy and all_destroy
                // actions.
                case CampaignTargetType.player_squad:
                    if (condition.ActionType == CampaignActionType.all_destroy ||
                        condition.ActionType == CampaignActionType.destroy)
                    {
                        return "img-thumbnail-condition-lose-kill";
                    }
                    break;

                // A target of none gives the timeout image only when the action is timeout.
                case CampaignTargetType.none:
                    if (condition.ActionType == CampaignActionType.timeout)
                    {
                        return "img-thumbnail-condition-lose-time-out";
                    }
                    break;
            }
        }

        return string.Empty;
    }
}
