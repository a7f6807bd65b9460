/*
 * Builds a reward thumbnail from a campaign reward, an OtherReward or a technology. Each
 * CreateRewardThumbnail spawns the shared prefab through ResourceManager and calls the matching
 * Setup, which copies sprite name, amount, technology and size into fields. SetupByElementType
 * then hides every sub-node and runs one builder for the element type. Each builder sets the main
 * sprite, the quantity label or technology extras, then sizes and activates either the normal node
 * or the technology node. Widget depths are then raised by depth, and an atlas bundle that is not
 * loaded yet is requested asynchronously, with the sprite set again when it arrives.
 */
using BattleResult;
using Daughters;
using DataModel;
using Sisters;
using System;
using UnityEngine;

/// <summary>
/// CommonRewardIcon.prefab の制御スクリプトクラス。
/// </summary>
public class RewardThumbnailCtrl : MonoBehaviour {

    /// <summary>
    /// Sprite names used for OtherReward currency types; they are shown through the standard
    /// builder with the item atlas.
    /// </summary>
    private const string GemSpriteName = "item-gem";
    private const string SocialPointSpriteName = "item-point-social";
    private const string CivilizationPointSpriteName = "item-point-tech";

    // 標準的な報酬アイコン =========================
    [SerializeField]
    private UIWidget normalNode;
    [SerializeField]
    private UISprite normalMainSprite;
    [SerializeField]
    private UILabel quantityLabel;
    // テクノロジーアイコン =========================
    [SerializeField]
    private UIWidget technologyNode;
    [SerializeField]
    private UISprite techBackgroundSprite;
    [SerializeField]
    private UISprite techLightSprite;
    [SerializeField]
    private UISprite techMainSprite;
    [SerializeField]
    private UISprite classIcon;
    [SerializeField]
    private GameObject goGladeIcon;
    [SerializeField]
    private UISprite[] gladeIcons;

    // 時限テク
    [SerializeField]
    private UILabel levelLabel;
    
    // =============================================
    // インスタンスローカル
    // =============================================
    private CategoryEnum category;
    /// <summary>
    /// Not used by the technology builder, which takes its graphic from the technology itself.
    /// </summary>
    private string spriteName;
    private int quantity;
    private int? civilizationId; // nullは部族のidが無い要素を指す
    private ITechnology technology;
    /// <summary>
    /// Target size: the normal node gets it as dimensions, while the technology node is scaled to
    /// match it.
    /// </summary>
    private Vector2 iconSize;

    /// <summary>
    /// ICampaignReward型から報酬用のアイコンを生成する。
    /// </summary>
    /// <param name="reward">ICampaignReward</param>
    /// <param name="parent">生成するインスタンスの親</param>
    /// <param name="category">キャッシュを識別するカテゴリ</param>
    /// <param name="size">サイズ（アタッチしているSpriteのサイズではなく、画像4枚分が収まるサイズを指定すること）</param>
    /// <param name="depth">parentのdepthより何Depth浮かせるか</param>
    public static GameObject CreateRewardThumbnail(ICampaignReward reward, Transform parent, CategoryEnum category, Vector2 size, int depth) {
        // The returned object is already configured, although its atlas may still arrive later
        // through an asynchronous load.
        var rewardObj = CreateRewardObject(parent, category);
        var script = rewardObj.GetComponent<RewardThumbnailCtrl>();
        script.Setup(reward, category, size, depth);
        return rewardObj;
    }

    /// <summary>
    /// OtherReward型から報酬用のアイコンを生成する。
    /// </summary>
    /// <param name="reward">OtherReward</param>
    /// <param name="parent">生成するインスタンスの親</param>
    /// <param name="category">キャッシュを識別するカテゴリ</param>
    /// <param name="size">サイズ（アタッチしているSpriteのサイズではなく、画像4枚分が収まるサイズを指定すること）</param>
    /// <param name="depth">parentのdepthより何Depth浮かせるか</param>
    public static GameObject CreateRewardThumbnail(OtherReward reward, Transform parent, CategoryEnum category, Vector2 size, int depth) {
        var rewardObj = CreateRewardObject(parent, category);
        var script = rewardObj.GetComponent<RewardThumbnailCtrl>();
        script.Setup(reward, category, size, depth);
        return rewardObj;
    }

    /// <summary>
    /// ITechnology型から報酬用のアイコンを生成する。
    /// </summary>
    /// <param name="reward">ITechnology</param>
    /// <param name="parent">生成するインスタンスの親</param>
    /// <param name="category">キャッシュを識別するカテゴリ</param>
    /// <param name="size">サイズ（アタッチしているSpriteのサイズではなく、画像4枚分が収まるサイズを指定すること）</param>
    /// <param name="depth">parentのdepthより何Depth浮かせるか</param>
    public static GameObject CreateRewardThumbnail(ITechnology reward, Transform parent, CategoryEnum category, Vector2 size, int depth) {
        var rewardObj = CreateRewardObject(parent, category);
        var script = rewardObj.GetComponent<RewardThumbnailCtrl>();
        script.Setup(reward, category, size, depth);
        return rewardObj;
    }

    /// <summary>
    /// ICampaignReward型からのセットアップ
    /// </summary>
    public void Setup(ICampaignReward reward, CategoryEnum category, Vector2 size, int depth) {
        this.category = category;
        spriteName = reward.SpriteName;
        quantity = reward.Amount;
        // Reset first so an earlier value does not remain; only rewards that have a building set
        // it.
        civilizationId = null;
        technology = reward.Technology;

        var building = reward.Building;
        if (building != null) {
            civilizationId = building.civilization_m_id;
        }

        iconSize = size;
        SetupByElementType(reward.ElementType);
        NGUIToolsAOE.IncrWidgetDepthsBy(transform, depth);
    }

    /// <summary>
    /// OtherReward型からのセットアップ
    /// </summary>
    public void Setup(OtherReward reward, CategoryEnum category, Vector2 size, int depth) {
        this.category = category;
        quantity = reward.Amount;
        technology = reward.Technology;
        iconSize = size;

        GameElementType elementType;

        // The Technology case sets no sprite name because the technology builder uses the
        // technology's graphic.
        switch (reward.Type) {
        case OtherReward.RewardType.Gem:
            spriteName = GemSpriteName;
            elementType = GameElementType.money;
            break;
        case OtherReward.RewardType.SocialPoint:
            spriteName = SocialPointSpriteName;
            elementType = GameElementType.social_point;
            break;
        case OtherReward.RewardType.CivilizationPoint:
            spriteName = CivilizationPointSpriteName;
            elementType = GameElementType.civilization_point;
            break;
        case OtherReward.RewardType.Hero:
            spriteName = reward.Hero.SpriteName;
            elementType = GameElementType.hero;
            break;
        case OtherReward.RewardType.Technology:
            elementType = GameElementType.technology;
            break;
        case OtherReward.RewardType.Item:
            spriteName = reward.Item.Graphic;
            elementType = GameElementType.item;
            break;
        default:
            // Unknown types leave every node hidden, log an error and return before depths are
            // raised.
            Initialize();
            Debug.LogError(string.Format("invalid reward type. OtherReward.RewardType={0}", reward.Type));
            return;
        }
        SetupByElementType(elementType);
        NGUIToolsAOE.IncrWidgetDepthsBy(transform, depth);
    }

    /// <summary>
    /// ITechnology型からのセットアップ
    /// </summary>
    public void Setup(ITechnology tech, CategoryEnum category, Vector2 size, int depth) {
        this.category = category;
        technology = tech;
        iconSize = size;
        // Technology setups skip element-type mapping and always use the technology builder.
        SetupByElementType(GameElementType.technology);
        NGUIToolsAOE.IncrWidgetDepthsBy(transform, depth);
    }

    // =============================================
    // Private
    // =============================================

    /// <summary>
    /// 報酬アイコン用のインスタンス化
    /// </summary>
    private static GameObject CreateRewardObject(Transform parent, CategoryEnum cate) {
        // When the prefab is not already loaded, it is requested synchronously so Spawn on the
        // next line can find it; it lives until the level changes.
        if (!ResourceManager.ReserveIfContains("Prefabs/Common/UI/CommonRewardIcon")) {
            ResourceManager.AddLoadRequest("Prefabs/Common/UI/CommonRewardIcon", PriorityEnum.Synchronous, LifeTimeEnum.OnLevelChange);
        }
        return ResourceManager.Spawn("Prefabs/Common/UI/CommonRewardIcon", parent, cate, true);
    }

    private void SetupByElementType(GameElementType type) {
        // Every builder starts from hidden nodes and an unscaled technology node.
        Initialize();
        switch (type) {
        case GameElementType.alliance_emblem:
            SetupEmblemThumbnail();
            break;
        case GameElementType.building:
            SetupBuildingThumbnail();
            break;
        case GameElementType.hero:
            SetupHeroThumbnail();
            break;
        case GameElementType.technology:
            SetupTechnologyThumbnail();
            break;
        default:
            // 基本はここの標準的なアイコンを使用する
            SetupStandardThumbnail();
            break;
        }
    }

    private void Initialize() {
        goGladeIcon.SetActive(false);
        levelLabel.gameObject.SetActive(false);
        // Reset so a scale from an earlier technology setup does not carry over.
        technologyNode.transform.localScale = Vector3.one;
        technologyNode.gameObject.SetActive(false);
        normalNode.gameObject.SetActive(false);
    }

    // 各アイコンメインスプライトを設定
    private void SetupMainSprite(string bundlePath, string spName, bool isTech) {
        var sprite = isTech ? techMainSprite : normalMainSprite;
        // When the bundle is loaded, the atlas comes from the UIAtlas on the bundle's prefab.
        if (ResourceManager.ReserveIfContains(bundlePath)) {
            sprite.atlas = ResourceManager.Get<GameObject>(bundlePath, category).GetComponent<UIAtlas>();
            sprite.spriteName = spName;
        } else {
            // Until the bundle loads, the sprite shows nothing; the load callback calls this
            // method again, which then takes the loaded branch.
            sprite.atlas = null;
            sprite.spriteName = string.Empty;
            ResourceManager.AddLoadRequest<GameObject>(bundlePath, PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange, (type, name) => {
                this.SetupMainSprite(bundlePath, spName, isTech);
            });
        }
    }

    // 各アイコン数量ラベルを設定
    private void SetupQuantityLabel(int q) {
        quantityLabel.text = q.ToString();
    }

    // 拡大縮小と表示状態の変更
    private void SetupSizeAndActivate(bool isTechnology) {
        if (isTechnology) {
            // 拡大
            var currentSize = technologyNode.localSize;
            // Scaling is skipped for a zero-size node to avoid dividing by zero; a 100×100 node
            // with iconSize 150×120 gets scale 1.5 by 1.2.
            if (currentSize.x > 0 && currentSize.y > 0) {
                var xScale = iconSize.x / currentSize.x;
                var yScale = iconSize.y / currentSize.y;
                technologyNode.transform.localScale = new Vector3(xScale, yScale, 1f);
            }
            normalNode.gameObject.SetActive(false);
            technologyNode.gameObject.SetActive(true);
        } else {
            // サイズ調整
            normalNode.SetDimensions((int)iconSize.x, (int)iconSize.y);
            technologyNode.gameObject.SetActive(false);
            normalNode.gameObject.SetActive(true);
        }
    }

    // =============================================
    // ThumbnailType毎の実装
    // =============================================
    // 標準的な報酬アイコンの生成
    private void SetupStandardThumbnail() {
        SetupMainSprite("Prefabs/Atlas/ui-ItemAtlas", spriteName, false);
        SetupQuantityLabel(quantity);
        SetupSizeAndActivate(false);
    }

    // 大部族エンブレムの報酬アイコンの生成
    private void SetupEmblemThumbnail() {
        SetupMainSprite("Prefabs/Atlas/ui-EmblemAtlas", spriteName, false);
        SetupQuantityLabel(quantity);
        SetupSizeAndActivate(false);
    }

    // 建築物の報酬アイコンの生成
    private void SetupBuildingThumbnail() {
        // 文明IDを使用してbundleを割り出す。
        var bundleName = DMUtility.GetBuildingAssetBundleName(civilizationId);
        // civilizationId may be null here for rewards without a building, and it is passed on as
        // is.
        var atlasName = DMUtility.GetBuildingAtlasName(civilizationId);
        var path = DMUtility.AssetBundlePathOf(bundleName, atlasName);
        SetupMainSprite(path, spriteName, false);
        SetupQuantityLabel(quantity);
        SetupSizeAndActivate(false);
    }

    // 英雄の報酬アイコンの生成
    private void SetupHeroThumbnail() {
        // The hero sprite is set only once the helper's load completes, while the quantity and
        // size are applied immediately.
        LoadThumbnailHelper.Load(() => {
            normalMainSprite.gameObject.SetActive(true);
            normalMainSprite.atlas = LoadThumbnailHelper.Get(spriteName, category);
            normalMainSprite.spriteName = spriteName;
        });
        SetupQuantityLabel(quantity);
        SetupSizeAndActivate(false);
    }

    private void SetupTechnologyThumbnail() {
        // Needs a non-null technology, so every path that reaches this builder must have set one.
        ITechnologyGridGraphics techGraph = technology.GetTechnologyGridGraphics();

        techBackgroundSprite.spriteName = techGraph.BackgroundGraphic;
        // The backlight sprite depends on both the category and the level.
        techLightSprite.spriteName = technology.Category.GetTechnologyBacklightName(technology.Level);
        SetupMainSprite(DMUtility.TechnologyAtlasBundlePath(technology.Category, technology.CommonBundle), technology.Graphic, true);
        classIcon.spriteName = techGraph.ClassIconGraphic;

        // 時限テク系、グレード有り系の場合の追加アイコン指定
        if (technology.IsAgeUnlockTechnology && technology.Category == TechnologyCategory.building_level_unlock) {
            levelLabel.text = ((int)technology.EffectFactor).ToString();
            levelLabel.gameObject.SetActive(true);
        } else if (technology.Level > 0) {
            goGladeIcon.SetActive(true);
            for (int i = 0, size = gladeIcons.Length; i < size; i++) {
                // Grade icons below Level are shown: level 2 with four icons shows the first two;
                // level 0 shows no grade icons.
                gladeIcons[i].enabled = i < technology.Level;
            }
        }

        SetupSizeAndActivate(true);
    }
}
