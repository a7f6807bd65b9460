// The start: does the engine's part around the game (scenes, frame loop, input) and no more.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Start
{
    /// <summary>
    /// Plays the scenes of SceneName with the components their root objects carry, runs frames at about 30 a second,
    /// and reads commands from standard input, one a line: click &lt;path&gt;, key &lt;KeyCode&gt;, type &lt;path&gt; &lt;text&gt;,
    /// wait &lt;frames&gt;, swipe &lt;x1&gt; &lt;y1&gt; &lt;x2&gt; &lt;y2&gt; [frames], screen, scene &lt;name&gt;, add &lt;ClassName&gt;, quit. The end of
    /// input quits.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Pace of the frame loop in Main: frame n is due n * 1000 / 30 whole milliseconds after
        /// the loop starts, so frame 1 is due at 33, frame 2 at 66 and frame 30 at 1000. A wait
        /// command counts frames, so changing this changes how long a wait lasts in real time but
        /// not how many frames it spans.
        /// </summary>
        const int FramesPerSecond = 30;

        /// <summary>Each scene: its root objects and the classes of the components each carries.</summary>
        static readonly Dictionary<string, string[][]> SceneTable = new Dictionary<string, string[][]>
        {
            { "Opening", new[]
                {
                    new[] { "Game", "Game", "Model", "LoadDB", "LocalizationFont", "CoroutineLauncher", "HeroTrimming" },
                    new[] { "OpeningCtrl", "OpeningCtrl" },
                    new[] { "OpeningTop", "OpeningTop" },
                } },
            { "Home", new[]
                {
                    new[] { "Ctrl (Home)", "Home.HomeCtrl" },
                    new[] { "Directional light", "UnityEngine.Light" },
                    new[] { "AOEPathFinder", "AOEPathFinder", "AstarPath" },
                    new[] { "BuildingManager", "Home.BuildingManager" },
                } },
            { "Battle", new[]
                {
                    new[] { "BattleCtrl", "Battle.BattleCtrl" },
                    new[] { "BattleCtrl/guiCamera", "UICamera" },
                    new[] { "World" },
                    new[] { "World/Ground", "BattleMapLoader" },
                    new[] { "World/Objects" },
                    new[] { "AOEPathFinder", "AOEPathFinder", "AstarPath" },
                    new[] { "CameraRig" },
                    new[] { "CameraRig/Main Camera", "Battle.BattleCamera" },
                    new[] { "Directional light", "UnityEngine.Light" },
                } },
            { "RebootTrampoline", new[] { new[] { "RebootController", "RebootController" } } },
            { "Cleanup", new[] { new[] { "CleanupCtrl", "CleanupCtrl" } } },
            { "TestBattleSetting", new[]
                {
                    new[] { "TestBattleSettingSceneNode", "TestBattleSettingSceneNode" },
                    new[] { "TestBattleSettingSceneNode/Grid", "UIGrid" },
                    new[] { "TestBattleSettingSceneNode/Grid/Stage1", "TestBattleSettingBtn" },
                    new[] { "TestBattleSettingSceneNode/Grid/Stage1/Label", "UILabel" },
                    new[] { "TestBattleSettingSceneNode/Grid/Stage2", "TestBattleSettingBtn" },
                    new[] { "TestBattleSettingSceneNode/Grid/Stage2/Label", "UILabel" },
                } },
            { "Title", new string[0][] },
            { "Simple", new[]
                {
                    new[] { "SceneSimple", "SceneSimple" },
                    new[] { "SceneSimpleCtrl", "SceneSimpleCtrl" },
                } },
        };

        /// <summary>
        /// The scene objects that stand turned (local Euler angles): the battle camera, which MapCamera places in its
        /// parent's frame turned back 45 degrees (ConvWorldToLocal) and aims along its CameraRotation (30, 45, 0).
        /// </summary>
        static readonly Dictionary<string, Dictionary<string, Vector3>> SceneRotations = new Dictionary<string, Dictionary<string, Vector3>>
        {
            { "Battle", new Dictionary<string, Vector3> { { "CameraRig", new Vector3(0f, 45f, 0f) }, { "CameraRig/Main Camera", new Vector3(30f, 0f, 0f) } } },
        };

        /// <summary>The fields that a scene sets on its objects (the object, the component's class, the field, its value): the test scene's stage buttons, each with its stage.</summary>
        static readonly Dictionary<string, string[][]> SceneFields = new Dictionary<string, string[][]>
        {
            { "TestBattleSetting", new[]
                {
                    new[] { "TestBattleSettingSceneNode/Grid/Stage1", "TestBattleSettingBtn", "index", "1" },
                    new[] { "TestBattleSettingSceneNode/Grid/Stage2", "TestBattleSettingBtn", "index", "2" },
                } },
        };

        /// <summary>
        /// The screens whose prefab is named otherwise than their class; any other prefab carries the class named as the
        /// prefab (or that name with Ctrl, Screen or a leading UI), as the project names them.
        /// </summary>
        static readonly Dictionary<string, string> PrefabTable = new Dictionary<string, string>
        {
            { "TermsUI", "TermsCtrl" },
            { "TechnologyScreen", "TechnologyTreeScreen" },
            { "BuildMenuUI", "HomeBuildMenuUI" },
            { "TownCenterMenu", "HomeTownCenterBuildMenuParts" },
            { "StoreHouseMenu", "HomeStoreHouseBuildMenuParts" },
            { "ResourceMenu", "HomeResourceBuildMenuParts" },
            { "ArmyHouseMenu", "HomeArmyHouseBuildMenuParts" },
            { "EmbassyMenu", "HomeDecorationBuildMenuParts" },
            { "DecorationMenu", "HomeDecorationBuildMenuParts" },
            { "ExpandMenu", "HomeExpandBuildMenuParts" },
            { "SoldierTrainMenu", "HomeSoldierTrainBuildMenuParts" },
            { "HorizontalListDialog", "HomeHorizontalListUI" },
            { "SoldierListCell", "SoldierListItem" },
            { "Soldier", "SoldierViewDetailDialogItem" },
            { "ShopDetail", "ShopDetailItem" },
            { "ItemDetail", "ItemDetailItem" },
            { "BattleRobLoseResultUI", "BattleRobLoseResultScreen" },
            { "PlayerLevelUp", "PlayerLevelUpUI" },
            { "CivilLevelUp", "CivilLevelUpUI" },
            { "HeroLevelUp", "HeroLevelUpUI" },
            { "CiviDetail", "CivilizationDetail" },
            { "CiviSelectUI", "CivilizationUI" },
            { "CiviSelectCell", "CivilizationSelectCell" },
            { "OtherAlliance", "OtherAllianceProfile" },
            { "PushNoticeSettingDialog", "PushNotificationSettingDialog" },
            { "Applicants", "BasicAllianceListUI" },
            { "AllianceRevenge", "BasicAllianceListUI" },
            { "HelpBigCategoryCell", "HelpListBigCell" },
            { "HelpSmallCategoryCell", "HelpListSmallCell" },
            { "SortDialog1", "SortDialog" },
            { "SortDialog2", "SortDialog" },
            { "SortDialog3", "SortDialog" },
            { "DeckSoldierListItemStatus", "DeckListItemStatus" },
            { "HeroEnchantItem", "HeroEnhantItemCtrl" },
            { "SkillDetailPanel", "HeroSkillDialog" },
            { "Gacha_NoMoney_N", "SecretBoxMovie" },
            { "Gacha_NoMoney_R", "SecretBoxMovie" },
            { "Gacha_Money_R", "SecretBoxMovie" },
            { "Gacha_Money_Rplus", "SecretBoxMovie" },
            { "Gacha_Money_SR", "SecretBoxMovie" },
        };

        /// <summary>The game's scripts that a prefab does not hold, though the code asks each item of its menu or list for them.</summary>
        static readonly Dictionary<string, string[]> PrefabLacked = new Dictionary<string, string[]>
        {
            { "BattleHeroRingMenuAIItem", new[] { "HeroRingMenuSkillItem" } },
            { "BattleHeroRingMenuSkillItem", new[] { "HeroRingMenuAIItem" } },
            { "BattleEmptyMenuItem", new[] { "HeroRingMenuAIItem", "HeroRingMenuSkillItem" } },
            { "ObjectiveSubtitle", new[] { "ObjectiveCell" } },
        };

        /// <summary>The button of a battle ring menu's item, with the parts that the item reads from it.</summary>
        static readonly string[][] RingMenuItemParts =
        {
            new[] { "button", "UIButtonEvent" },
            new[] { "button", "UIButtonAOE" },
            new[] { "button", "UIButtonAnimation" },
        };

        /// <summary>The rows of a civilization's effects (the same in each screen that lists them), each with the number that its header shows.</summary>
        static readonly string[][] EffectRowParts = Enumerable.Range(0, 5).Select(i => new[] { "effectCtrls " + i, "CivilizationEffectCtrl", "index", (i + 1).ToString() }).ToArray();

        /// <summary>The labels of a building's level-up cost and time (its levelUpInfo), under the area that its level-up check shows.</summary>
        static readonly string[][] LevelUpInfoParts = new[] { "Wood", "Food", "Gold", "Stone" }.SelectMany(r => new[] { r + "CostLabel", r + "CostLabelAOE" })
            .Concat(new[] { "LevelUpTimeLabel" }).Select(p => new[] { "levelUpInfoArea/" + p }).ToArray();

        /// <summary>
        /// A deck member's widgets where their names put them (each of the five members alike): the basic and the detailed
        /// status under their objects, those and the hero's and soldier's pictures and buttons under the member's active object.
        /// </summary>
        static readonly string[][] DeckMemberParts = Enumerable.Range(0, 5).SelectMany(i => new[]
            {
                "activeObject: basicHeroStatusObject basicSoldierStatusObject detailHeroStatusObject detailSoldierStatusObject heroTexture heroButton soldierSprite soldierLightSprite soldierButton",
                "activeObject/basicHeroStatusObject: basicHeroClassMatchingCtrl basicHeroRarityIcons basicHeroLevelLabel basicHeroSkillIcon basicHeroSkillIconFrame",
                "activeObject/basicSoldierStatusObject: basicSoldierCountLabel basicSoldierAgeLevel basicSoldierClassIcon basicSoldierClassEffect",
                "activeObject/detailHeroStatusObject: detailHeroClassMatchingCtrl detailHeroRarityIcons detailHeroLevelLabel detailHeroSkillIcon detailHeroSkillIconFrame goBonus1 goBonus2 goBonus3",
                "activeObject/detailHeroStatusObject/goBonus1: bonus1Sprite bonusParam1",
                "activeObject/detailHeroStatusObject/goBonus2: bonus2Sprite bonusParam2",
                "activeObject/detailHeroStatusObject/goBonus3: bonus3Sprite bonusParam3",
                "activeObject/detailSoldierStatusObject: detailSoldierCountLabel detailSoldierAgeLevel detailSoldierClassIcon detailSoldierClassEffect costParameter healthParameter"
                    + " attackParameter defenseParameter rangeDefenseParameter moveSpeedParameter maxAttackRangeParameter attackSpeedParameter",
            }.SelectMany(row => row.Split(':')[1].Trim().Split(' ').Select(p => new[] { "deckMembers " + i + "/" + row.Split(':')[0] + "/" + p }))).ToArray();

        /// <summary>The buttons of a building's detail, the same in each building's part (its class first, as it carries them).</summary>
        static string[][] BuildingDetailParts(string partsClass)
        {
            // The parts class goes on the root first, so it is already there when Target looks
            // upward from each button for the owner of its click handler. The list rows name
            // HomeBuildingDetailPartsBase: GetComponent of that class also returns a component
            // derived from it, and a field declared privately on it is only found by a lookup on
            // that class. The two NormalButtons rows leave that list holding demolishButton, then
            // exteriorButton.
            return new[]
            {
                new[] { "", partsClass },
                new[] { "", "DetailDialogItem", "countIconType", "Building" },
                new[] { "levelUpButton", "UIButtonEvent", "onClick", "OnLevelUpClick" },
                new[] { "demolishButton", "UIButtonEvent", "onClick", "OnDemolishClick" },
                new[] { "exteriorButton", "UIButtonEvent", "onClick", "OnExteriorChangeClick" },
                new[] { "buildButton", "UIButtonEvent", "onClick", "OnBuildClick" },
                new[] { "", "HomeBuildingDetailPartsBase", "NormalButtons", "demolishButton" },
                new[] { "", "HomeBuildingDetailPartsBase", "NormalButtons", "exteriorButton" },
                new[] { "", "HomeBuildingDetailPartsBase", "LevelUpCheckButtons", "levelUpButton" },
                new[] { "", "HomeBuildingDetailPartsBase", "BuildingListButtons", "buildButton" },
            };
        }

        /// <summary>
        /// What the prefabs hold beyond their own component: objects under them (a path; "" for the prefab itself) with a
        /// component each carries and, where given, the event list of that component and the method that the event calls, of
        /// the nearest of the game's components above it (the prefab's own, or a part's such as a deck member's) with, where a
        /// fifth is given, the field or property of that component which the method's parameter reads, or another
        /// field of that component ("field.member" for a member of a struct it holds) and its value (a value of its enum, a
        /// number, or the path of an object of the prefab), or a
        /// transform's local position ("x y z"), or "layer" and the layer of the object, or "active" and false for an
        /// object that starts inactive; for an
        /// animator, the state whose clip calls the method at its end. A path alone moves the object named last under the one
        /// before it, where the prefab has it there.
        /// </summary>
        static readonly Dictionary<string, string[][]> PrefabParts = new Dictionary<string, string[][]>
        {
            { "RegisterUI", new[]
                {
                    new[] { "background/root", "UIWidget" },
                    new[] { "inputArea", "UIEventTrigger", "onSelect", "OnSelectInputText" },
                    new[] { "inputArea", "UIEventTrigger", "onDeselect", "OnDeselectInputText" },
                    new[] { "inputArea", "UIInputAOE", "charactorLimitAOE", "12" },
                    new[] { "inputArea/label", "UILabel", "mOverflow", "ClampContent" },
                    new[] { "inputArea/label", "UILabel", "mMaxLineCount", "1" },
                    new[] { "confirmButton", "UIButtonEvent", "onClick", "OnConfirmClicked" },
                } },
            { "CivilizationFirstSelectScreen", new[] { new[] { "background/root", "UIWidget" } } },
            { "CiviDetail", EffectRowParts.Concat(new[] { new[] { "background/root", "UIWidget" } }).ToArray() },
            { "CivilizationFirstSelectCell", new[] { new[] { "button", "UIButtonEvent", "onClick", "OnCellClicked" } } },
            { "CiviSelectCell", new[]
                {
                    new[] { "button", "UIButtonEvent", "onClick", "OnCivilizationClicked" },
                    new[] { "infoButton", "UIButtonEvent", "onClick", "OnInfoButtonClicked" },
                } },
            { "CivilizationChangeDialog", new[]
                {
                    new[] { "changeButton", "UIButtonEvent", "onClick", "OnClickChange" },
                    new[] { "cancelButton", "UIButtonEvent", "onClick", "OnClickCancel" },
                } },
            { "CommonDialog", new[]
                {
                    new[] { "button0", "UIButtonEvent", "onClick", "OnButton0Click" },
                    new[] { "button1", "UIButtonEvent", "onClick", "OnButton1Click" },
                    new[] { "button2", "UIButtonEvent", "onClick", "OnButton2Click" },
                    new[] { "button0/label0" },
                    new[] { "button1/label1" },
                    new[] { "button2/label2" },
                } },
            { "LoadingScreen", new[] { new[] { "background/root", "UIWidget" } } },
            { "LoadingIndicator", new[] { new[] { "", "LoadingIndicator", "panel", "" } } },
            { "LoadingStoryScreen", new[]
                {
                    new[] { "leftSlider", "UIButtonEvent", "onClick", "OnLeftSliderClick" },
                    new[] { "rightSlider", "UIButtonEvent", "onClick", "OnRightSliderClick" },
                    new[] { "loadingStoryBackground", "LoadingStoryBackground", "loadingStoryScreen", "" },
                } },
            { "NotificationBanner", new[]
                {
                    new[] { "", "BoxCollider" },
                    new[] { "", "UIButtonEvent", "onClick", "OnPanelClick" },
                } },
            { "wmap002", new[]
                {
                    new[] { "back-ground", "UITexture" },
                    new[] { "txt-description", "UILabel" },
                } },
            { "ScreenClickPanel", new[]
                {
                    new[] { "", "ScreenClickPanel", "panelButton", "" },
                    new[] { "", "UIButtonEvent", "onClick", "OnScreenButtonClick" },
                } },
            { "HomeTopUI", new[]
                {
                    new[] { "", "LeftBadgesUpdate" },
                    new[] { "infoBadge", "BadgeCtrl", "maxValue", "99" },
                    new[] { "objectiveBadge", "BadgeCtrl", "maxValue", "99" },
                    new[] { "rewardBadge", "BadgeCtrl", "maxValue", "99" },
                    new[] { "buildingButton", "UIButtonEvent", "onClick", "OnClickBuild" },
                    new[] { "objectiveButton", "UIButtonEvent", "onClick", "OnClickObjectiveIcon" },
                    new[] { "rewardButton", "UIButtonEvent", "onClick", "OnClickRewardButton" },
                    new[] { "infoButton", "UIButtonEvent", "onClick", "OnClickInfoButton" },
                    new[] { "guideObjective", "UIButtonEvent", "onClick", "OnGuidObjectiveClick" },
                    new[] { "guideObjective", "GuideObjectiveEffect", "active", "false" },
                    new[] { "battleButton", "UIButtonEvent", "onClick", "OnClickBattle" },
                    new[] { "battleRobButton", "UIButtonEvent", "onClick", "OnClickBattleRob" },
                    new[] { "battleRobButton/battleRobLabel" },
                    new[] { "rankingButton", "UIButtonEvent", "onClick", "OnClickHonorRankButton" },
                    new[] { "deckButton", "UIButtonEvent", "onClick", "OnClickDeck" },
                    new[] { "secretBoxButton", "UIButtonEvent", "onClick", "OnClickSecretBox" },
                    new[] { "unitListButton", "UIButtonEvent", "onClick", "OnUnitListClick" },
                } },
            { "BuildingListCell", new[]
                {
                    new[] { "executeButton", "UIButtonEvent", "onClick", "OnExecuteClick" },
                    new[] { "thumbnailButton", "UIButtonEvent", "onClick", "OnThumbnailClick" },
                } },
            { "TownCenterMenu", new[]
                {
                    new[] { "civilizationButton", "UIButtonEvent", "onClick", "OnCivilizationClick" },
                    new[] { "technologyButton", "UIButtonEvent", "onClick", "OnTechnologyClick" },
                    new[] { "evolveButton", "UIButtonEvent", "onClick", "OnEvolveClick" },
                    new[] { "detailButton", "UIButtonEvent", "onClick", "OnDetailClick" },
                    new[] { "shortenButton", "UIButtonEvent", "onClick", "OnShortenClick" },
                    new[] { "", "HomeTownCenterBuildMenuParts", "NormalButtons", "civilizationButton" },
                    new[] { "", "HomeTownCenterBuildMenuParts", "NormalButtons", "technologyButton" },
                    new[] { "", "HomeTownCenterBuildMenuParts", "NormalButtons", "evolveButton" },
                    new[] { "", "HomeTownCenterBuildMenuParts", "NormalButtons", "detailButton" },
                    new[] { "", "HomeTownCenterBuildMenuParts", "RaisingLevelButtons", "shortenButton" },
                } },
            { "StoreHouseMenu", new[]
                {
                    new[] { "levelUpButton", "UIButtonEvent", "onClick", "OnLevelUpClick" },
                    new[] { "detailButton", "UIButtonEvent", "onClick", "OnDetailClick" },
                    new[] { "shortenButton", "UIButtonEvent", "onClick", "OnShortenClick" },
                    new[] { "levelUpShortenButton", "UIButtonEvent", "onClick", "OnShortenClick" },
                    new[] { "", "HomeStoreHouseBuildMenuParts", "BuildingButtons", "shortenButton" },
                    new[] { "", "HomeStoreHouseBuildMenuParts", "NormalButtons", "levelUpButton" },
                    new[] { "", "HomeStoreHouseBuildMenuParts", "NormalButtons", "detailButton" },
                    new[] { "", "HomeStoreHouseBuildMenuParts", "RaisingLevelButtons", "levelUpShortenButton" },
                } },
            { "ResourceMenu", new[]
                {
                    new[] { "levelUpButton", "UIButtonEvent", "onClick", "OnLevelUpClick" },
                    new[] { "detailButton", "UIButtonEvent", "onClick", "OnDetailClick" },
                    new[] { "shortenButton", "UIButtonEvent", "onClick", "OnShortenClick" },
                    new[] { "levelUpShortenButton", "UIButtonEvent", "onClick", "OnShortenClick" },
                    new[] { "", "HomeResourceBuildMenuParts", "BuildingButtons", "shortenButton" },
                    new[] { "", "HomeResourceBuildMenuParts", "NormalButtons", "levelUpButton" },
                    new[] { "", "HomeResourceBuildMenuParts", "NormalButtons", "detailButton" },
                    new[] { "", "HomeResourceBuildMenuParts", "RaisingLevelButtons", "levelUpShortenButton" },
                } },
            { "ArmyHouseMenu", new[]
                {
                    new[] { "levelUpButton", "UIButtonEvent", "onClick", "OnLevelUpClick" },
                    new[] { "detailButton", "UIButtonEvent", "onClick", "OnDetailClick" },
                    new[] { "shortenButton", "UIButtonEvent", "onClick", "OnShortenClick" },
                    new[] { "levelUpShortenButton", "UIButtonEvent", "onClick", "OnShortenClick" },
                    new[] { "", "HomeArmyHouseBuildMenuParts", "BuildingButtons", "shortenButton" },
                    new[] { "", "HomeArmyHouseBuildMenuParts", "NormalButtons", "levelUpButton" },
                    new[] { "", "HomeArmyHouseBuildMenuParts", "NormalButtons", "detailButton" },
                    new[] { "", "HomeArmyHouseBuildMenuParts", "RaisingLevelButtons", "levelUpShortenButton" },
                } },
            { "EmbassyMenu", new[]
                {
                    new[] { "detailButton", "UIButtonEvent", "onClick", "OnDetailClick" },
                    new[] { "shortenButton", "UIButtonEvent", "onClick", "OnShortenClick" },
                    new[] { "", "HomeDecorationBuildMenuParts", "BuildingButtons", "shortenButton" },
                    new[] { "", "HomeDecorationBuildMenuParts", "NormalButtons", "detailButton" },
                } },
            { "DecorationMenu", new[]
                {
                    new[] { "detailButton", "UIButtonEvent", "onClick", "OnDetailClick" },
                    new[] { "shortenButton", "UIButtonEvent", "onClick", "OnShortenClick" },
                    new[] { "", "HomeDecorationBuildMenuParts", "BuildingButtons", "shortenButton" },
                    new[] { "", "HomeDecorationBuildMenuParts", "NormalButtons", "detailButton" },
                } },
            { "ExpandMenu", new[]
                {
                    new[] { "removeButton", "UIButtonEvent", "onClick", "OnRemoveClick" },
                    new[] { "removeMoneyButton", "UIButtonEvent", "onClick", "OnRemoveMoneyClick" },
                    new[] { "", "HomeExpandBuildMenuParts", "NormalButtons", "removeButton" },
                    new[] { "", "HomeExpandBuildMenuParts", "NormalButtons", "removeMoneyButton" },
                } },
            { "SoldierTrainMenu", new[]
                {
                    new[] { "detailButton", "UIButtonEvent", "onClick", "OnDetailClick" },
                    new[] { "trainButton", "UIButtonEvent", "onClick", "OnTrainClick" },
                    new[] { "levelUpButton", "UIButtonEvent", "onClick", "OnLevelUpClick" },
                    new[] { "shortenButton", "UIButtonEvent", "onClick", "OnShortenClick" },
                    new[] { "levelUpShortenButton", "UIButtonEvent", "onClick", "OnShortenClick" },
                    new[] { "soldierThumb", "UIButtonEvent", "onClick", "OnSoldierThumbClick" },
                    new[] { "", "HomeSoldierTrainBuildMenuParts", "BuildingButtons", "shortenButton" },
                    new[] { "", "HomeSoldierTrainBuildMenuParts", "NormalButtons", "detailButton" },
                    new[] { "", "HomeSoldierTrainBuildMenuParts", "NormalButtons", "trainButton" },
                    new[] { "", "HomeSoldierTrainBuildMenuParts", "NormalButtons", "levelUpButton" },
                    new[] { "", "HomeSoldierTrainBuildMenuParts", "RaisingLevelButtons", "levelUpShortenButton" },
                    new[] { "trainNode/soldierThumbLight" },
                    new[] { "trainNode/soldierThumb" },
                    new[] { "trainNode/soldierNameLabel" },
                    new[] { "trainNode/countLabel" },
                    new[] { "trainNode/soldierTrainRemainTime" },
                } },
            { "TownCenterDetail", BuildingDetailParts("HomeTownCenterDetailParts") },
            { "StoreHouseDetail", BuildingDetailParts("HomeStoreHouseDetailParts").Concat(LevelUpInfoParts).Concat(new[]
                {
                    new[] { "normalInfoArea/descriptionLabel" },
                    new[] { "normalInfoArea/Food" },
                    new[] { "normalInfoArea/Wood" },
                    new[] { "normalInfoArea/Stone" },
                    new[] { "normalInfoArea/Gold" },
                    new[] { "levelUpInfoArea/Food" },
                    new[] { "levelUpInfoArea/Wood" },
                    new[] { "levelUpInfoArea/Stone" },
                    new[] { "levelUpInfoArea/Gold" },
                }).ToArray() },
            { "SoldierTrainDetail", BuildingDetailParts("HomeSoldierTrainDetailParts").Concat(LevelUpInfoParts).Concat(new[]
                {
                    new[] { "normalInfoArea/descriptionLabel" },
                    new[] { "normalInfoArea/limitTrainingLabel" },
                    new[] { "normalInfoArea/costFactorLabel" },
                    new[] { "levelUpInfoArea/levelUpLimitTrainingInfo" },
                    new[] { "levelUpInfoArea/levelUpCostFactorInfo" },
                }).ToArray() },
            { "ResourceDetail", BuildingDetailParts("HomeResourceDetailParts").Concat(LevelUpInfoParts).Concat(new[]
                {
                    new[] { "normalInfoArea/descriptionLabel" },
                    new[] { "normalInfoArea/producePerHourLabel" },
                    new[] { "normalInfoArea/storageCapacityLabel" },
                    new[] { "levelUpInfoArea/levelUpProducePerHourInfo" },
                    new[] { "levelUpInfoArea/levelUpStorageCapacityInfo" },
                }).ToArray() },
            { "ArmyHouseDetail", BuildingDetailParts("HomeArmyHouseDetailParts").Concat(LevelUpInfoParts).Concat(new[]
                {
                    new[] { "normalInfoArea/descriptionLabel" },
                    new[] { "normalInfoArea/unitCapacityLabel" },
                    new[] { "levelUpInfoArea/levelUpUnitCapatityInfo" },
                }).ToArray() },
            { "DecorationDetail", BuildingDetailParts("HomeDecorationDetailParts") },
            { "YesNoUI", new[]
                {
                    new[] { "yesButton", "UIButtonEvent", "onClick", "OnYesButton" },
                    new[] { "noButton", "UIButtonEvent", "onClick", "OnNoButton" },
                } },
            { "HeaderUI", new[]
                {
                    new[] { "civButton", "UIButtonEvent", "onClick", "OnClickCiviButton" },
                    new[] { "resourceFood", "HeaderResourceButton", "type", "Food" },
                    new[] { "resourceFood", "HeaderResourceButton", "label", "labelFood" },
                    new[] { "resourceFood", "HeaderResourceButton", "progressBar", "progressFood" },
                    new[] { "", "HeaderUI", "resourceButtons", "resourceFood" },
                    new[] { "resourceWood", "HeaderResourceButton", "type", "Wood" },
                    new[] { "resourceWood", "HeaderResourceButton", "label", "labelWood" },
                    new[] { "resourceWood", "HeaderResourceButton", "progressBar", "progressWood" },
                    new[] { "", "HeaderUI", "resourceButtons", "resourceWood" },
                    new[] { "resourceStone", "HeaderResourceButton", "type", "Stone" },
                    new[] { "resourceStone", "HeaderResourceButton", "label", "labelStone" },
                    new[] { "resourceStone", "HeaderResourceButton", "progressBar", "progressStone" },
                    new[] { "", "HeaderUI", "resourceButtons", "resourceStone" },
                    new[] { "resourceGold", "HeaderResourceButton", "type", "Gold" },
                    new[] { "resourceGold", "HeaderResourceButton", "label", "labelGold" },
                    new[] { "resourceGold", "HeaderResourceButton", "progressBar", "progressGold" },
                    new[] { "", "HeaderUI", "resourceButtons", "resourceGold" },
                    new[] { "resourceGem", "HeaderResourceButton", "type", "Gem" },
                    new[] { "resourceGem", "HeaderResourceButton", "label", "labelGem" },
                    new[] { "", "HeaderUI", "resourceButtons", "resourceGem" },
                } },
            { "EvolveAgeDialog", EffectRowParts.Concat(new[]
                {
                    new[] { "evolveButton", "UIButtonEvent", "onClick", "OnOkButtonClicked" },
                    new[] { "cancelButton", "UIButtonEvent", "onClick", "OnCancelButtonClicked" },
                }).ToArray() },
            { "AgeAdvancedEffect", EffectRowParts.Concat(new[] { new[] { "background/root", "UIWidget" } }).ToArray() },
            { "CivilizationUnlockEffect", new[]
                {
                    new[] { "", "CivilizationUnlockEffect", "tweenFinishTrigger", "tweenColor" },
                    new[] { "detailButton", "UIButtonEvent", "onClick", "OnClickDetail" },
                } },
            { "TechnologyScreen", new[]
                {
                    new[] { "transitionBackground/root", "UIWidget" },
                    new[] { "transitionBackground", "UITextureBackground", "root", "transitionBackground/root" },
                    new[] { "civilizationButton", "UIButtonEvent", "onClick", "OnCivilizationClick" },
                    new[] { "badgeUnit", "BadgeCtrl", "maxValue", "99" },
                    new[] { "badgeUniqueUnits", "BadgeCtrl", "maxValue", "99" },
                    new[] { "badgeFortification", "BadgeCtrl", "maxValue", "99" },
                    new[] { "badgeSiege", "BadgeCtrl", "maxValue", "99" },
                    new[] { "badgeCity", "BadgeCtrl", "maxValue", "99" },
                    new[] { "toggleUnit", "UIToggle", "onChange", "OnClickUnits" },
                    new[] { "toggleUniqueUnits", "UIToggle", "onChange", "OnClickUniqueUnits" },
                    new[] { "toggleFortification", "UIToggle", "onChange", "OnClickFortification" },
                    new[] { "toggleSiege", "UIToggle", "onChange", "OnClickSiege" },
                    new[] { "toggleCity", "UIToggle", "onChange", "OnClickCity" },
                } },
            { "DeepBackground", new[] { new[] { "background/root", "UIWidget" } } },
            { "TechnologyTreeCellUpgrade", new[] { new[] { "cellArea", "UIButtonEvent", "onClick", "OnCellClick" } } },
            { "TechnologyTreeCellStrengthen", new[] { new[] { "cellArea", "UIButtonEvent", "onClick", "OnCellClick" } } },
            { "TechnologyTreeCellAutoUnlock", new[] { new[] { "cellArea", "UIButtonEvent", "onClick", "OnCellClick" } } },
            { "HomeMenuDialog", new[]
                {
                    new[] { "profileButton", "UIButtonEvent", "onClick", "OnProfileClick" },
                    new[] { "allianceButton", "UIButtonEvent", "onClick", "OnAllianceClick" },
                    new[] { "friendButton", "UIButtonEvent", "onClick", "OnFacebookClick" },
                    new[] { "ShopButtonTransform", "UIButtonEvent", "onClick", "OnShopClick" },
                    new[] { "optionButton", "UIButtonEvent", "onClick", "OnOptionClick" },
                    new[] { "helpButton", "UIButtonEvent", "onClick", "OnHelpClick" },
                    new[] { "heroListButton", "UIButtonEvent", "onClick", "OnHeroListClick" },
                    new[] { "compositionButton", "UIButtonEvent", "onClick", "OnCompositionClick" },
                    new[] { "gachaButton", "UIButtonEvent", "onClick", "OnSecretBoxClick" },
                    new[] { "deckButton", "UIButtonEvent", "onClick", "OnDeckClick" },
                    new[] { "technologyButton", "UIButtonEvent", "onClick", "OnTechnologyClick" },
                    new[] { "civilizationButton", "UIButtonEvent", "onClick", "OnCivilizationClick" },
                    new[] { "itemButton", "UIButtonEvent", "onClick", "OnItemClick" },
                    new[] { "cityButton", "UIButtonEvent", "onClick", "OnCityClick" },
                    new[] { "officialSiteButton", "UIButtonEvent", "onClick", "OnOfficialSiteClick" },
                } },
            { "Profile", new[]
                {
                    new[] { "NameEditButton", "UIButtonEvent", "onClick", "OnClickEditName" },
                    new[] { "NameEditInput", "UIInput", "onSubmit", "OnSubmit" },
                    new[] { "TitleButton", "UIButtonEvent", "onClick", "OnClickEditTitle" },
                    new[] { "AllianceButton", "UIButtonEvent", "onClick", "OnClickAlliance" },
                    new[] { "cityButton", "UIButtonEvent", "onClick", "OnClickCity" },
                    new[] { "allianceMemberDismissButton", "UIButtonEvent", "onClick", "OnClickAllianceMemberDismiss" },
                    new[] { "allianceLeaderTransferButton", "UIButtonEvent", "onClick", "OnClickAllianceLeaderTransfer" },
                    new[] { "allianceRequestRejectButton", "UIButtonEvent", "onClick", "OnClickAllianceRequestReject" },
                    new[] { "allianceRequestApprovalButton", "UIButtonEvent", "onClick", "OnClickAllianceRequestApprove" },
                    new[] { "revengeButton", "UIButtonEvent", "onClick", "OnClickRevenge" },
                    new[] { "friendRequestButton", "UIButtonEvent", "onClick", "OnClickFriendRequest" },
                    new[] { "friendApprovalButton", "UIButtonEvent", "onClick", "OnClickFriendApproval" },
                    new[] { "friendRemoveButton", "UIButtonEvent", "onClick", "OnClickFriendRemove" },
                    new[] { "AvatarTex", "BoxCollider" },
                    new[] { "AvatarTex", "UIButtonEvent", "onClick", "OnClickAvatar" },
                    new[] { "FooterArea/FooterGrid" },
                    new[] { "FooterArea/FooterGrid/cityButton" },
                    new[] { "FooterArea/FooterGrid/allianceMemberDismissButton" },
                    new[] { "FooterArea/FooterGrid/allianceLeaderTransferButton" },
                    new[] { "FooterArea/FooterGrid/allianceRequestRejectButton" },
                    new[] { "FooterArea/FooterGrid/allianceRequestApprovalButton" },
                    new[] { "FooterArea/FooterGrid/revengeButton" },
                    new[] { "FooterArea/FooterGrid/revengeWinLabel" },
                    new[] { "FooterArea/FooterGrid/friendRequestButton" },
                    new[] { "FooterArea/FooterGrid/friendApprovalButton" },
                    new[] { "FooterArea/FooterGrid/friendRemoveButton" },
                } },
            { "FacebookFriendBase", new[]
                {
                    new[] { "friendListButton", "UIButtonEvent", "onClick", "OnFriendListClick" },
                    new[] { "idSearchButton", "UIButtonEvent", "onClick", "OnIdSearchClick" },
                } },
            { "IdSearchForm", new[]
                {
                    new[] { "uiInput", "UIInput", "onChange", "OnValueChanged" },
                    new[] { "searchButton", "UIButtonEvent", "onClick", "OnSearchButtonTapped" },
                } },
            { "FriendBase", new[]
                {
                    new[] { "friendTabButton", "UIButton", "onClick", "OnFriendTabClick" },
                    new[] { "requestedTabButton", "UIButton", "onClick", "OnRequestedTabClick" },
                    new[] { "applovalTabButton", "UIButton", "onClick", "OnApprovalTabClick" },
                    new[] { "logBookTabButton", "UIButton", "onClick", "OnLogBookTabClick" },
                    new[] { "buttonObj/button" },
                    new[] { "buttonObj/buttonIcon" },
                    new[] { "buttonObj/buttonLocalize" },
                } },
            { "FriendCell", new[] { new[] { "", "UIButton", "onClick", "OnClickPanel" } } },
            { "RewardList", new[]
                {
                    new[] { "unclaimedTab/button", "UIButton", "onClick", "OnUnreceiveTabClick" },
                    new[] { "logTab/button", "UIButton", "onClick", "OnReceiveTabClick" },
                    new[] { "receiveAllButton", "UIButtonEvent", "onClick", "OnReceiveAllTapped" },
                } },
            { "ObjectiveList", new[]
                {
                    new[] { "eventTab/button", "UIButton", "onClick", "OnEventTabClick" },
                    new[] { "unachievedTab/button", "UIButton", "onClick", "OnUnachievedTabClick" },
                    new[] { "achievedTab/button", "UIButton", "onClick", "OnAchievedTabClick" },
                } },
            { "ObjectiveCell", new[] { new[] { "", "UIButtonEvent", "onClick", "OnDetailClick" } } },
            { "ObjectiveDetails", new[] { new[] { "rewardButton", "UIButtonEvent", "onClick", "OnRewardButtonClick" } } },
            { "ShopBase", new[]
                {
                    new[] { "background/root", "UIWidget" },
                    new[] { "gemTab/button", "UIButton", "onClick", "OnGemClick" },
                    new[] { "gemTab/button", "UIButton", "onClick", "OnClick" },
                    new[] { "itemTab/button", "UIButton", "onClick", "OnItemClick" },
                    new[] { "itemTab/button", "UIButton", "onClick", "OnClick" },
                    new[] { "pointTab/button", "UIButton", "onClick", "OnPointClick" },
                    new[] { "pointTab/button", "UIButton", "onClick", "OnClick" },
                    new[] { "saleTab/button", "UIButton", "onClick", "OnSaleClick" },
                    new[] { "saleTab/button", "UIButton", "onClick", "OnClick" },
                    new[] { "goButton/purchaseLogButton", "UIButtonEvent", "onClick", "OnPurchaseLogClick" },
                    new[] { "goButton/shopLogButton", "UIButtonEvent", "onClick", "OnShopLogClick" },
                } },
            { "ShopBuyHistory", new[]
                {
                    new[] { "balanceArea", "UIWidget" },
                    new[] { "", "ShopBuyHistory", "balanceArea", "balanceArea" },
                    new[] { "gainTab/button", "UIButton", "onClick", "OnReceiptHistoryClick" },
                    new[] { "usageTab/button", "UIButton", "onClick", "OnUseHistoryClick" },
                    new[] { "holdingsTab/button", "UIButton", "onClick", "OnHoldingsClick" },
                    new[] { "goButton", "UIButtonEvent", "onClick", "OnShopClick" },
                } },
            { "ShopHistoryCell", new[]
                {
                    new[] { "goShop/thumbnail" },
                    new[] { "goShop/itemNameLabel" },
                    new[] { "goShop/costLabel" },
                    new[] { "goShop/costIcon" },
                    new[] { "goUse/usePlaceLabel" },
                    new[] { "goUse/useNumLabel" },
                    new[] { "goUse/useNumTitleLabel" },
                    new[] { "goReceipt/receiptPlaceLabel" },
                    new[] { "goReceipt/buyNumLabel" },
                    new[] { "goReceipt/buyNumTitleLabel" },
                } },
            { "ShopCell", new[]
                {
                    new[] { "cellButton", "UIButtonEvent", "onClick", "OnCellClick" },
                    new[] { "informationButton", "UIButtonEvent", "onClick", "OnInformationClick" },
                    new[] { "goRestNum/restNumLabel" },
                    new[] { "goRestTime/restTimeLabel" },
                    new[] { "outOfStockLabelParent/OutOfStockTimeLabel" },
                } },
            { "ShopDetail", new[] { new[] { "button", "UIButtonEvent", "onClick", "OnButtonClick" } } },
            { "ItemDetail", new[]
                {
                    new[] { "", "DetailDialogItem", "countIconType", "Item" },
                    new[] { "btnBuild", "UIButtonEvent", "onClick", "OnBuildClick" },
                } },
            { "DetailDialog", new[]
                {
                    new[] { "headArea/headCivIcon" },
                    new[] { "headArea/headBuildNameLabel" },
                    new[] { "headLevelArea/headLevelLabel" },
                    new[] { "countInfoArea/countIcon" },
                    new[] { "countInfoArea/countLabel" },
                    new[] { "countInfoArea/maxCountLabel" },
                    new[] { "technologyLevelArea/technologyLevelIcons 0" },
                    new[] { "technologyLevelArea/technologyLevelIcons 1" },
                    new[] { "technologyLevelArea/technologyLevelIcons 2" },
                    new[] { "technologyLevelArea/technologyLevelIcons 3" },
                    new[] { "technologyLevelArea/technologyLevelIcons 4" },
                    new[] { "infoBarArea/infoBarLabel" },
                    new[] { "infoBarArea/infoBarValueLabel" },
                } },
            { "ShopPurchaseDialog", new[]
                {
                    new[] { "okButton", "UIButtonEvent", "onClick", "OnBuyClick" },
                    new[] { "cancelButton", "UIButtonEvent", "onClick", "OnCancelClick" },
                } },
            { "SoldierListCell", new[]
                {
                    new[] { "uiButton", "UIButtonEvent", "onClick", "OnExecuteClick" },
                    new[] { "detailButton", "UIButtonEvent", "onClick", "OnDetailClick" },
                    new[] { "levelContainter/TeckLevelIcon1", "UISprite" },
                    new[] { "levelContainter/TeckLevelIcon2", "UISprite" },
                    new[] { "levelContainter/TeckLevelIcon3", "UISprite" },
                    new[] { "levelContainter/TeckLevelIcon4", "UISprite" },
                } },
            { "Soldier", new[]
                {
                    new[] { "trainButton", "UIButtonEvent", "onClick", "OnClickTrain" },
                    new[] { "discontinueButton", "UIButtonEvent", "onClick", "OnClickDiscontinue" },
                    new[] { "dismissButton", "UIButtonEvent", "onClick", "OnClickDismiss" },
                } },
            { "NodeSpinner", new[]
                {
                    new[] { "positiveButton", "UIButton", "onClick", "OnSpinnerClick" },
                    new[] { "negativeButton", "UIButton", "onClick", "OnSpinnerClick" },
                    new[] { "plusButton", "UIButton", "onClick", "OnPlusClick" },
                    new[] { "minusButton", "UIButton", "onClick", "OnMinusClick" },
                    new[] { "closeButton", "UIButtonEvent", "onClick", "OnCloseClick" },
                } },
            { "BatchTrainingSoldierDialog", new[]
                {
                    new[] { "trainButton", "UIButtonEvent", "onClick", "OnTrainClick" },
                    new[] { "closeButton", "UIButtonEvent", "onClick", "OnCancelClick" },
                    new[] { "plusButton", "UIButtonEvent", "onClick", "OnPlusButtonClick" },
                    new[] { "minusButton", "UIButtonEvent", "onClick", "OnMinusButtonClick" },
                } },
            { "ShorteningConfirmDialog", new[]
                {
                    new[] { "okButton", "UIButtonEvent", "onClick", "OnClickOk" },
                    new[] { "cancelButton", "UIButtonEvent", "onClick", "OnClickCancel" },
                } },
            { "SimpleBuyingDialog", new[]
                {
                    new[] { "buyButton", "UIButtonEvent", "onClick", "OnBuyClick" },
                    new[] { "cancelButton", "UIButtonEvent", "onClick", "OnCancelClick" },
                } },
            { "InformationTop", new[]
                {
                    new[] { "tab/managementTab/button", "UIButton", "onClick", "OnManagementTabClicked" },
                    new[] { "tab/allianceTab/button", "UIButton", "onClick", "OnAllianceTabClicked" },
                    new[] { "tab/newsTab/button", "UIButton", "onClick", "OnNewsTabClicked" },
                } },
            { "InformationCell", new[] { new[] { "", "UIButtonEvent", "onClick", "OnClickCell" } } },
            { "InformationDetail", new[]
                {
                    new[] { "infoDetail/infoDescription" },
                    new[] { "newsDetail/newsTitle" },
                    new[] { "newsDetail/newsImageContainer" },
                    new[] { "newsDetail/newsImageContainer/newsImage" },
                    new[] { "newsDetail/newsTermsContainer" },
                    new[] { "newsDetail/newsTermsContainer/newsStartTime" },
                    new[] { "newsDetail/newsTermsContainer/newsEndTime" },
                    new[] { "newsDetail/newsDescription" },
                    new[] { "newsDetail/newsProvideTimeContainer" },
                    new[] { "newsDetail/newsProvideTimeContainer/newsProvideTime" },
                    new[] { "newsDetail/newsButton" },
                    new[] { "newsDetail/newsButton/newsButtonLabel" },
                } },
            { "MaintenanceDialog", new[] { new[] { "okButton", "UIButtonEvent", "onClick", "OnClickOkButton" } } },
            { "OptionBase", new[]
                {
                    new[] { "bgmToggle", "UIToggle", "onChange", "OnBgmChange" },
                    new[] { "seToggle", "UIToggle", "onChange", "OnSeChange" },
                    new[] { "voiceToggle", "UIToggle", "onChange", "OnVoiceChange" },
                    new[] { "facebookToggle", "UIToggle", "onChange", "OnFacebookChange" },
                    new[] { "googlePlayToggle", "UIToggle", "onChange", "OnGooglePlayChange" },
                    new[] { "googlePlayAchievementBtn", "UIButtonEvent", "onClick", "OnGooglePlayAchievement" },
                    new[] { "languageButton", "UIButtonEvent", "onClick", "OnChangeLanguageClick" },
                    new[] { "pushNotificationButton", "UIButtonEvent", "onClick", "OnPushNotificationClick" },
                    new[] { "graphicsQualityButton", "UIButtonEvent", "onClick", "OnGraphicsQualitySettingClick" },
                } },
            { "PushNoticeSettingDialog", new[]
                {
                    new[] { "remotePushToggle", "UIToggle", "onChange", "OnChangeToggle" },
                    new[] { "okButton", "UIButtonEvent", "onClick", "OKButtonClick" },
                } },
            { "GraphicsQualitySettingDialog", new[]
                {
                    new[] { "toggle", "UIToggle", "onChange", "OnChangeToggle" },
                    new[] { "okButton", "UIButtonEvent", "onClick", "OnOKButtonClick" },
                } },
            { "LanguageCell", new[] { new[] { "", "UIButtonEvent", "onClick", "OnLanguageCellSelected" } } },
            { "LanguageSelectDialog", new[] { new[] { "okButton", "UIButtonEvent", "onClick", "OnOKButtonClick" } } },
            { "LinkDeviceConfirmDialog", new[]
                {
                    new[] { "okButton", "UIButtonEvent", "onClick", "OnComplete" },
                    new[] { "cancelButton", "UIButtonEvent", "onClick", "OnCancel" },
                } },
            { "HelpMenu", new[]
                {
                    new[] { "helpButton", "UIButtonEvent", "onClick", "OnHelpClick" },
                    new[] { "inquiryButton", "UIButtonEvent", "onClick", "OnInquiryClick" },
                    new[] { "userPolicyButton", "UIButtonEvent", "onClick", "OnUserPolicyClick" },
                    new[] { "copyrightButton", "UIButtonEvent", "onClick", "OnCopyrightClick" },
                } },
            { "HelpBigCategoryCell", new[] { new[] { "", "UIButtonEvent", "onClick", "OnCellClick" } } },
            { "HelpSmallCategoryCell", new[] { new[] { "", "UIButtonEvent", "onClick", "OnCellClick" } } },
            { "Inquiry", new[]
                {
                    new[] { "inputButton", "UIButtonEvent", "onClick", "OnInputAreaClick" },
                    new[] { "inputArea", "UIInput", "onChange", "OnInputCheck" },
                    new[] { "inputArea", "UIEventTrigger", "onDeselect", "InputAreaOff" },
                    new[] { "titleChangeButton", "UIButtonEvent", "onClick", "OnInquiryTiTleChange" },
                    new[] { "sendButton", "UIButtonEvent", "onClick", "OnSendMailButton" },
                } },
            { "InquirySelectDialog", new[]
                {
                    new[] { "okButton", "UIButtonEvent", "onClick", "OnOkButtonClick" },
                    new[] { "cancelButton", "UIButtonEvent", "onClick", "OnCancelButtonClick" },
                } },
            { "InquiryCell", new[] { new[] { "", "UIButtonEvent", "onClick", "OnClick" } } },
            { "RewardReceiptDialog", new[] { new[] { "closeButton", "UIButtonEvent", "onClick", "OnCloseButtonTap" } } },
            { "WorldMapScreen", new[]
                {
                    new[] { "", "WorldMapListCtrl" },
                    new[] { "arrowBtn", "UIButtonEvent", "onClick", "OnOpenButtonClick" },
                    new[] { "backBtn", "UIButtonEvent", "onClick", "OnWideButtonClick" },
                    new[] { "ReflushButton", "UIButtonEvent", "onClick", "OnReflushClick" },
                    new[] { "tierButton", "UIButtonEvent", "onClick", "OnDanRankClick" },
                } },
            { "WorldMapScenarioPin", new[] { new[] { "BaseButton", "UIButtonEvent", "onClick", "OnClickPin", "isEnabled" } } },
            { "WorldMapCategoryPin", new[] { new[] { "BaseButton", "UIButtonEvent", "onClick", "OnPinClick", "isEnabled" } } },
            { "WorldMapTreasure", new[] { new[] { "BaseButton", "UIButtonEvent", "onClick", "OnTap", "isEnabled" } } },
            { "WorldMapOpponent", new[]
                {
                    new[] { "BaseButton", "UIButtonEvent", "onClick", "OnTap", "isEnabled" },
                    new[] { "FightTag", "UIButtonEvent", "onClick", "OnTapBattle" },
                } },
            { "AsyncBattleTutorialUI", new[] { new[] { "", "UIButtonEvent", "onClick", "OnScreenTapped" } } },
            { "EasyTutorialUI", new[] { new[] { "", "UIButtonEvent", "onClick", "OnScreenTapped" } } },
            { "WorldMapRevivalChangeComfirm", new[] { new[] { "decideButton", "UIButtonEvent", "onClick", "OnDecideClick" } } },
            { "WorldMapTierDialog", new[] { new[] { "", "UIButtonEvent", "onClick", "OnClickScreen" } } },
            { "SNSPostDialog", new[]
                {
                    new[] { "facebookButton", "UIButtonEvent", "onClick", "OnFacebookTapped" },
                    new[] { "twitterButton", "UIButtonEvent", "onClick", "OnTwitterTapped" },
                    new[] { "googlePlusButton", "UIButtonEvent", "onClick", "OnGooglePlusTapped" },
                    new[] { "closeButton", "UIButtonEvent", "onClick", "OnCloseButtonTapped" },
                } },
            { "WorldMapListCell", new[]
                {
                    new[] { "button", "UIButtonEvent", "onClick", "OnCellClick" },
                    new[] { "goCategory/categoryIndexLabel" }, new[] { "goCategory/categoryLabel" },
                    new[] { "goCategory/categoryIndexLabelAOE" }, new[] { "goCategory/categoryLabelAOE" },
                    new[] { "goScenario/scenarioIndexLabel" }, new[] { "goScenario/scenarioLabel" },
                    new[] { "goScenario/scenarioIndexLabelAOE" }, new[] { "goScenario/scenarioLabelAOE" },
                    new[] { "goScenario/easyStarParent" }, new[] { "goScenario/normalStarParent" }, new[] { "goScenario/hardStarParent" },
                    new[] { "goScenario/easyStarParent/easyStar" }, new[] { "goScenario/normalStarParent/normalStar" }, new[] { "goScenario/hardStarParent/hardStar" },
                } },
            { "WorldMapScenarioDetailScreen", new[]
                {
                    new[] { "easyButton", "UIButtonEvent", "onClick", "OnEasyClick" },
                    new[] { "normalButton", "UIButtonEvent", "onClick", "OnNormalClick" },
                    new[] { "hardButton", "UIButtonEvent", "onClick", "OnHardClick" },
                } },
            { "BattleSpawnHeroRingMenuItem", RingMenuItemParts.Concat(new[]
                {
                    new[] { "", "SpawnHeroRingMenuItem" },
                    new[] { "reserveIcon", "BadgeCtrl", "maxValue", "99" },
                }).ToArray() },
            { "BattleHeroRingMenuSkillItem", RingMenuItemParts },
            { "BattleBuildRingMenuItem", RingMenuItemParts.Concat(new[] { new[] { "", "BuildRingMenuItem" } }).ToArray() },
            { "BattleDestroyBuildingRingMenuItem", RingMenuItemParts.Concat(new[] { new[] { "", "DestroyBuildingRingMenuItem" } }).ToArray() },
            { "BattleSpawnWeaponRingMenuItem", RingMenuItemParts.Concat(new[] { new[] { "", "SpawnWeaponRingMenuItem" } }).ToArray() },
            { "BattleUIFooter", new[]
                {
                    new[] { "buildButton", "BuildButton" },
                    new[] { "buildButton", "UIButtonEvent", "onClick", "OnBuildClick" },
                } },
            { "battle_skill_cutin", new[]
                {
                    new[] { "backGround", "TweenAlpha" },
                    new[] { "", "Skill", "backGround", "backGround" },
                } },
            { "BattleUIProductionGauge", new[]
                {
                    new[] { "reserveIcons 0", "BadgeCtrl", "maxValue", "99" },
                    new[] { "reserveIcons 1", "BadgeCtrl", "maxValue", "99" },
                    new[] { "reserveIcons 2", "BadgeCtrl", "maxValue", "99" },
                    new[] { "reserveIcons 3", "BadgeCtrl", "maxValue", "99" },
                    new[] { "reserveIcons 4", "BadgeCtrl", "maxValue", "99" },
                } },
            { "BattleUIPause", new[]
                {
                    new[] { "battleObj/returnButton", "UIButtonEvent", "onClick", "OnReturnBattleClick" },
                    new[] { "giveupButton", "UIButtonEvent", "onClick", "OnGiveUpClick" },
                } },
            { "BattleUIResultMenu", new[]
                {
                    new[] { "cityButton", "UIButtonEvent", "onClick", "OnCityClick" },
                    new[] { "mapButton", "UIButtonEvent", "onClick", "OnMapClick" },
                } },
            { "ba063_prefab", new[] { new[] { "ray06", "Transform" } } },
            // A building's (and a map object's) model holds its box on the PathCollision layer, which the paths go around,
            // and the animator that plays a battle building's collapse.
            { "model", new[] { new[] { "pathCollision", "BoxCollider", "layer", "30" }, new[] { "", "Animator" } } },
            // A siege weapon's model holds the animator whose Dead state ends it.
            { "weapon-1", new[] { new[] { "", "Animator" } } },
            { "MapRoot", new[]
                {
                    new[] { "PlayerBase", "Transform", "localPosition", "240 0 240" },
                    new[] { "EnemyBase", "Transform", "localPosition", "1040 0 1040" },
                    new[] { "ResourceLand 0", "Transform", "localPosition", "440 0 280" },
                    new[] { "ResourceLand 1", "Transform", "localPosition", "280 0 440" },
                    new[] { "ResourceLand 2", "Transform", "localPosition", "840 0 1000" },
                    new[] { "ResourceLand 3", "Transform", "localPosition", "1000 0 840" },
                } },
            { "BattleUIConditionCount", new[]
                {
                    new[] { "", "BattleUIConditionCount", "countImages", "countImages 0" },
                    new[] { "", "BattleUIConditionCount", "countImages", "countImages 1" },
                    new[] { "", "BattleUIConditionCount", "countImages", "countImages 2" },
                    new[] { "", "BattleUIConditionCount", "countImages", "countImages 3" },
                    new[] { "", "BattleUIConditionCount", "countImages", "countImages 4" },
                    new[] { "", "BattleUIConditionCount", "countImages", "countImages 5" },
                    new[] { "", "BattleUIConditionCount", "countImages", "countImages 6" },
                } },
            { "BattlePreparation", new[]
                {
                    new[] { "background/root", "UIWidget" },
                    new[] { "startButton", "UIButtonEvent", "onClick", "OnClickStart" },
                    new[] { "armyChangeButton", "UIButtonEvent", "onClick", "OnClickArmyChange" },
                    new[] { "conditionDetailButton", "UIButtonEvent", "onClick", "OnClickConditionDetail" },
                    new[] { "mapInfoButton", "UIButtonEvent", "onClick", "OnClickMapInfo" },
                    new[] { "battleRobButtonContent/expectButton", "UIButtonEvent", "onClick", "OnClickExpect" },
                    new[] { "battleRobButtonContent/surrenderButton", "UIButtonEvent", "onClick", "OnClickSurrender" },
                    new[] { "", "Animator", "CampaignBattleIn", "OnInAnimationEnd" },
                    new[] { "", "Animator", "CampaignBattleOut", "OnOutAnimationEnd" },
                    new[] { "", "Animator", "AsyncBattleIn", "OnInAnimationEnd" },
                    new[] { "", "Animator", "AsyncBattleOut", "OnOutAnimationEnd" },
                    new[] { "", "Animator", "BattleRobIn", "OnInAnimationEnd" },
                    new[] { "", "Animator", "BattleRobOut", "OnOutAnimationEnd" },
                } },
            { "BattleResultScreen", new[]
                {
                    new[] { "background/root", "UIWidget" },
                    new[] { "expResultWindow", "UIWidget" },
                    new[] { "expResultWindow/expPanel", "UIWidget" },
                    new[] { "rewardResultWindow", "RewardResultWindow" },
                    new[] { "", "BattleResultScreen", "rewardResultWindow", "rewardResultWindow" },
                    new[] { "rewardResultWindow", "UIWidget" },
                    new[] { "tierResultWindow", "TierResultWindow" },
                    new[] { "", "BattleResultScreen", "tierResultWindow", "tierResultWindow" },
                    new[] { "tierResultWindow", "UIWidget" },
                    new[] { "allianceResultWindow", "AllianceResultWindow" },
                    new[] { "", "BattleResultScreen", "allianceResultWindow", "allianceResultWindow" },
                    new[] { "allianceResultWindow", "UIWidget" },
                    new[] { "", "UIButtonEvent", "onClick", "OnScreenTapped" },
                    new[] { "expResultWindow/expPanel/playerExp", "ExpUI", "type", "ValueAndGauge" },
                    new[] { "expResultWindow/expPanel/playerExp", "ExpUI", "expValue", "expResultWindow/expPanel/playerExp/expValue" },
                    new[] { "expResultWindow/expPanel/playerExp", "ExpUI", "nextValue", "expResultWindow/expPanel/playerExp/nextValue" },
                    new[] { "expResultWindow/expPanel/playerExp", "ExpUI", "levelValue", "expResultWindow/expPanel/playerExp/levelValue" },
                    new[] { "expResultWindow/expPanel/playerExp", "ExpUI", "levelUp", "expResultWindow/expPanel/playerExp/levelUp" },
                    new[] { "expResultWindow/expPanel/playerExp/levelUp", "UIEffectSprite", "baseSprite", "expResultWindow/expPanel/playerExp/levelUp/baseSprite" },
                    new[] { "expResultWindow/expPanel/playerExp/levelUp", "UIEffectSprite", "effectSprite", "expResultWindow/expPanel/playerExp/levelUp/effectSprite" },
                    new[] { "expResultWindow/expPanel/playerExp/levelUp", "LvUpEffectUI", "blinkEffect", "expResultWindow/expPanel/playerExp/levelUp/blinkEffect" },
                    new[] { "expResultWindow/expPanel/playerExp/levelUp/blinkEffect", "UISprite" },
                    new[] { "expResultWindow/expPanel/civilExp", "ExpUI", "type", "ValueAndGauge" },
                    new[] { "expResultWindow/expPanel/civilExp", "ExpUI", "expValue", "expResultWindow/expPanel/civilExp/expValue" },
                    new[] { "expResultWindow/expPanel/civilExp", "ExpUI", "nextValue", "expResultWindow/expPanel/civilExp/nextValue" },
                    new[] { "expResultWindow/expPanel/civilExp", "ExpUI", "levelValue", "expResultWindow/expPanel/civilExp/levelValue" },
                    new[] { "expResultWindow/expPanel/civilExp", "ExpUI", "levelUp", "expResultWindow/expPanel/civilExp/levelUp" },
                    new[] { "expResultWindow/expPanel/civilExp/levelUp", "UIEffectSprite", "baseSprite", "expResultWindow/expPanel/civilExp/levelUp/baseSprite" },
                    new[] { "expResultWindow/expPanel/civilExp/levelUp", "UIEffectSprite", "effectSprite", "expResultWindow/expPanel/civilExp/levelUp/effectSprite" },
                    new[] { "expResultWindow/expPanel/civilExp/levelUp", "LvUpEffectUI", "blinkEffect", "expResultWindow/expPanel/civilExp/levelUp/blinkEffect" },
                    new[] { "expResultWindow/expPanel/civilExp/levelUp/blinkEffect", "UISprite" },
                    new[] { "expResultWindow", "ExpResultWindow", "active", "false" },
                    new[] { "rewardResultWindow", "RewardResultWindow", "active", "false" },
                    new[] { "tierResultWindow", "TierResultWindow", "active", "false" },
                    new[] { "allianceResultWindow", "AllianceResultWindow", "active", "false" },
                } },
            { "AllianceEstablishDialog", new[] { new[] { "establishButton", "UIButtonEvent", "onClick", "OnEstablishClick" } } },
            { "AllianceRecruitSetting", new[]
                {
                    new[] { "playStyleButton", "UIButtonEvent", "onClick", "OnPlayStyleClick" },
                    new[] { "playMotivationButton", "UIButtonEvent", "onClick", "OnPlayMotivationClick" },
                    new[] { "decideButton", "UIButtonEvent", "onClick", "OnDecideClick" },
                } },
            { "AllianceProfile", new[]
                {
                    new[] { "bbsButton", "UIButtonEvent", "onClick", "OnBBSClick" },
                    new[] { "memberButton", "UIButtonEvent", "onClick", "OnMemberClick" },
                    new[] { "revengeButton", "UIButtonEvent", "onClick", "OnRevengeClick" },
                    new[] { "scoutSettingButton", "UIButtonEvent", "onClick", "OnRecuitSettingClick" },
                    new[] { "leaveButton", "UIButtonEvent", "onClick", "OnLeaveClick" },
                    new[] { "dissolveButton", "UIButtonEvent", "onClick", "OnDissolveClick" },
                    new[] { "donationButton", "UIButtonEvent", "onClick", "OnDonationClick" },
                    new[] { "reNameButton", "UIButtonEvent", "onClick", "OnRenameClick" },
                    new[] { "aoeNameInput", "UIInputAOE", "onSubmit", "OnAllianceNameSubmit" },
                    new[] { "emblemButton", "UIButtonEvent", "onClick", "OnChangeEmblemClick" },
                    new[] { "rankingButton", "UIButtonEvent", "onClick", "OnRankingClick" },
                    new[] { "newRequestBadge", "BadgeCtrl", "maxValue", "99" },
                    new[] { "revengeCountBadge", "BadgeCtrl", "maxValue", "99" },
                    new[] { "newRequestObj/newRequestBadge" },
                    new[] { "revengeCountObj/revengeCountBadge" },
                } },
            { "AllianceRanking", new[]
                {
                    new[] { "topButton", "UIButtonEvent", "onClick", "OnTopClick" },
                    new[] { "myAllianceButton", "UIButtonEvent", "onClick", "OnMyAllianceClick" },
                    new[] { "scrollView", "UIPanel", "mClipping", "SoftClip" },
                    new[] { "scrollView", "UIScrollView", "movement", "Vertical" },
                    new[] { "", "AllianceRankingCtrl", "pullToRefresh", "scrollView" },
                    new[] { "scrollView/scrollArea" },
                } },
            { "AllianceRankingCell", new[]
                {
                    new[] { "", "UIWidget", "mPivot", "Top" },
                    new[] { "RankLabel", "UILabel" },
                    new[] { "AllianceEmblem", "UISprite" },
                    new[] { "AllianceName", "UILabel" },
                    new[] { "LevelLabel", "UILabel" },
                    new[] { "PointLabel", "UILabel" },
                } },
            { "AllianceEmblemCell", new[] { new[] { "", "UIButtonEvent", "onClick", "OnCellClick" } } },
            { "AllianceBbs", new[]
                {
                    new[] { "commentButton", "UIButtonEvent", "onClick", "OnCommentButtonClick" },
                    new[] { "commentInput", "UIInput", "onSubmit", "OnCommentSubmit" },
                    new[] { "refreshButton", "UIButtonEvent", "onClick", "OnRefresh" },
                    new[] { "requestButton", "UIButtonEvent", "onClick", "OnResourceRequestButtonClick" },
                } },
            { "AllianceBbsCell", new[]
                {
                    new[] { "resourceReplyButton", "UIButtonEvent", "onClick", "OnResourceReplyClick" },
                    new[] { "deleteButton", "UIButtonEvent", "onClick", "OnDeleteClick" },
                    new[] { "resourceRequestArea/messageRequestLabel" },
                    new[] { "resourceRequestArea/resourceReplyButton" },
                    new[] { "resourceRequestArea/resourceReplyIcon" },
                    new[] { "playerMessageArea/playerAvaterSprite" },
                    new[] { "playerMessageArea/youBG" },
                    new[] { "playerMessageArea/sentTimeLabel" },
                    new[] { "playerMessageArea/playerNameLabel" },
                    new[] { "playerMessageArea/messageLabel" },
                    new[] { "playerMessageArea/resourceRequestArea" },
                    new[] { "activityArea/activitySentTimeLabel" },
                    new[] { "activityArea/activityNameLabel" },
                    new[] { "activityArea/activityMessageLabel" },
                    new[] { "revengeActivityArea/revengeActivitySentTimeLabel" },
                    new[] { "revengeActivityArea/revengeActivityNameLabel" },
                    new[] { "revengeActivityArea/revengeActivityMessageLabel" },
                } },
            { "AllianceResourceRequest", new[]
                {
                    new[] { "foodButton", "UIButtonEvent", "onClick", "OnFoodClick" },
                    new[] { "woodButton", "UIButtonEvent", "onClick", "OnWoodClick" },
                    new[] { "stoneButton", "UIButtonEvent", "onClick", "OnStoneClick" },
                    new[] { "goldButton", "UIButtonEvent", "onClick", "OnGoldClick" },
                } },
            { "AllianceContribution", new[]
                {
                    new[] { "contributeTab", "UIButtonEvent", "onClick", "OnContributeTabClick" },
                    new[] { "logTab", "UIButtonEvent", "onClick", "OnLogTabClick" },
                    new[] { "contributePanel/foodPlusButton", "UIButtonEvent", "onClick", "OnFoodPlusClick" },
                    new[] { "contributePanel/foodMinusButton", "UIButtonEvent", "onClick", "OnFoodMinusClick" },
                    new[] { "contributePanel/woodPlusButton", "UIButtonEvent", "onClick", "OnWoodPlusClick" },
                    new[] { "contributePanel/woodMinusButton", "UIButtonEvent", "onClick", "OnWoodMinusClick" },
                    new[] { "contributePanel/stonePlusButton", "UIButtonEvent", "onClick", "OnStonePlusClick" },
                    new[] { "contributePanel/stoneMinusButton", "UIButtonEvent", "onClick", "OnStoneMinusClick" },
                    new[] { "contributePanel/goldPlusButton", "UIButtonEvent", "onClick", "OnGoldPlusClick" },
                    new[] { "contributePanel/goldMinusButton", "UIButtonEvent", "onClick", "OnGoldMinusClick" },
                    new[] { "contributeButton", "UIButtonEvent", "onClick", "OnContributeClick" },
                } },
            { "AllyList", new[]
                {
                    new[] { "applicationsButton", "UIButtonEvent", "onClick", "OnApplicantsTapped" },
                    new[] { "applicationsBadge", "BadgeCtrl", "maxValue", "99" },
                } },
            { "AllyCell", new[] { new[] { "", "UIButtonEvent", "onClick", "OnCellClick" } } },
            { "AllianceRevengeCell", new[] { new[] { "", "UIButtonEvent", "onClick", "OnCellClick" } } },
            { "HonorRankingUI", new[]
                {
                    new[] { "rankingTab", "UIButtonEvent", "onClick", "OnRankingClick" },
                    new[] { "myRankingTab", "UIButtonEvent", "onClick", "OnMyRankingClick" },
                    new[] { "uiPullToRefresh", "UIPanel", "mClipping", "SoftClip" },
                    new[] { "uiPullToRefresh", "UIScrollView", "movement", "Vertical" },
                    new[] { "uiPullToRefresh/uiJITContent" },
                } },
            { "HonorRankingCell", new[]
                {
                    new[] { "", "UISprite", "mPivot", "Top" },
                    new[] { "", "UIButtonEvent", "onClick", "OnCellClicked" },
                } },
            { "ProfileTitleCell", new[] { new[] { "", "UIButtonEvent", "onClick", "OnCellClick" } } },
            { "WorkerHeadIcon", new[] { new[] { "", "UIButtonEvent", "onClick", "OnSimpleTap" } } },
            { "HomeVisitorFriendDialog", new[]
                {
                    new[] { "explorerRequestButton", "UIButtonEvent", "onClick", "OnSearchButton" },
                    new[] { "closeButton", "UIButtonEvent", "onClick", "OnCloseButton" },
                } },
            { "HomeVisitorSuccessDialog", new[] { new[] { "closeButton", "UIButtonEvent", "onClick", "OnCloseButton" } } },
            { "HomeVisitorFailedDialog", new[] { new[] { "closeButton", "UIButtonEvent", "onClick", "OnCloseButton" } } },
            { "AllianceScoutBoard", new[]
                {
                    new[] { "filterButton", "UIButtonEvent", "onClick", "OnFilterClick" },
                    new[] { "BGSearchBox", "UIEventTrigger", "onSelect", "OnInputSearchSelected" },
                    new[] { "BGSearchBox", "UIInputAOE", "onSubmit", "OnInputSearchSubmit" },
                    new[] { "myJoinAppButton", "UIButtonEvent", "onClick", "OnMyJoinAllianceApplicationClick" },
                } },
            { "AllianceScoutBoardCell", new[]
                {
                    new[] { "", "UIButtonEvent", "onClick", "OnOtherAllianceClick" },
                    new[] { "AllianceEmblem", "UISprite" },
                    new[] { "CountryFlagSprite", "UISprite" },
                    new[] { "LevelLabel", "UILabel" },
                    new[] { "AllianceName", "UILabel" },
                    new[] { "LeaderName", "UILabel" },
                    new[] { "MemberValueLabel", "UILabel" },
                    new[] { "AutoApprovalFlag", "UILabel" },
                    new[] { "AutoApprovalIcon", "UISprite" },
                    new[] { "PlayFrequencyLabel", "UILabel" },
                    new[] { "StanceLabel", "UILabel" },
                    new[] { "RecuitCommentLabel", "UILabel" },
                } },
            { "OtherAlliance", new[]
                {
                    new[] { "joinRequest", "UIButtonEvent", "onClick", "OnJoinTapped" },
                    new[] { "memberButton", "UIButtonEvent", "onClick", "OnMembersTapped" },
                    new[] { "cancelButton", "UIButtonEvent", "onClick", "OnCancelTapped" },
                } },
            { "DeckScreen", new[]
                {
                    new[] { "nameEditInput", "UIInput", "onSubmit", "OnSubmitEditName" },
                    new[] { "nameEditButton", "UIButtonEvent", "onClick", "OnClickEditName" },
                    new[] { "recommendedButton", "UIButtonEvent", "onClick", "OnClickRecommended" },
                    new[] { "leftArrowButton", "UIButtonEvent", "onClick", "LeftArrowButtonClick" },
                    new[] { "rightArrowButton", "UIButtonEvent", "onClick", "RightArrowButtonClick" },
                    new[] { "switchButton", "UIButtonEvent", "onClick", "OnSwitchInfoClick" },
                    new[] { "detailButton", "UIButtonEvent", "onClick", "OnEffectDetailInfoClick" },
                    new[] { "batchTrainingButton", "UIButtonEvent", "onClick", "OnBatchTrainingSoldierClick" },
                    new[] { "scrollView/eventList" },
                    new[] { "scrollView", "UIScrollView", "centerOnChild", "scrollView/eventList" },
                    new[] { "scrollView", "UIScrollView", "verticalScrollBar", "verticalScrollBar" },
                    new[] { "", "DeckScreen", "scrollViewSetPage", "scrollView" },
                    new[] { "scrollView", "UIScrollViewSetPage", "scrollView", "scrollView" },
                } },
            { "DeckPanel", new[]
                {
                    new[] { "addDeck", "UIButtonEvent", "onClick", "OnAddButtonClick" },
                    new[] { "deckMembers 0/emptyHeroButton", "UIButtonEvent", "onClick", "OnHeroClick" },
                    new[] { "deckMembers 0/heroButton", "UIButtonEvent", "onClick", "OnHeroClick" },
                    new[] { "deckMembers 0/soldierButton", "UIButtonEvent", "onClick", "OnSoldierClick" },
                    new[] { "deckMembers 1/emptyHeroButton", "UIButtonEvent", "onClick", "OnHeroClick" },
                    new[] { "deckMembers 1/heroButton", "UIButtonEvent", "onClick", "OnHeroClick" },
                    new[] { "deckMembers 1/soldierButton", "UIButtonEvent", "onClick", "OnSoldierClick" },
                    new[] { "deckMembers 2/emptyHeroButton", "UIButtonEvent", "onClick", "OnHeroClick" },
                    new[] { "deckMembers 2/heroButton", "UIButtonEvent", "onClick", "OnHeroClick" },
                    new[] { "deckMembers 2/soldierButton", "UIButtonEvent", "onClick", "OnSoldierClick" },
                    new[] { "deckMembers 3/emptyHeroButton", "UIButtonEvent", "onClick", "OnHeroClick" },
                    new[] { "deckMembers 3/heroButton", "UIButtonEvent", "onClick", "OnHeroClick" },
                    new[] { "deckMembers 3/soldierButton", "UIButtonEvent", "onClick", "OnSoldierClick" },
                    new[] { "deckMembers 4/emptyHeroButton", "UIButtonEvent", "onClick", "OnHeroClick" },
                    new[] { "deckMembers 4/heroButton", "UIButtonEvent", "onClick", "OnHeroClick" },
                    new[] { "deckMembers 4/soldierButton", "UIButtonEvent", "onClick", "OnSoldierClick" },
                }.Concat(DeckMemberParts).ToArray() },
            { "HeroListScreen", new[]
                {
                    new[] { "background/root", "UIWidget" },
                    new[] { "scrollView/circularContent" },
                    new[] { "btnArrowLeft", "UIButtonEvent", "onClick", "LeftArrowClick" },
                    new[] { "btnArrowRight", "UIButtonEvent", "onClick", "RightArrowClick" },
                    new[] { "heroTexture", "UIButtonEvent", "onClick", "OnHeroSelectClick" },
                    new[] { "sortButton", "UIButtonEvent", "onClick", "SortButtonClick" },
                    new[] { "detailButton", "UIButtonEvent", "onClick", "StatusDetailClick" },
                    new[] { "skillButtonIcon", "UIButtonEvent", "onClick", "StatusSkillClick" },
                    new[] { "leftButton", "UIButtonEvent", "onClick", "LeftButtonClick" },
                    new[] { "rightButton", "UIButtonEvent", "onClick", "RightButtonClick" },
                    new[] { "goSellSP/sellSPLabel" },
                    new[] { "goSellSP/totalheroSellSP" },
                    new[] { "heroSellLabelArea/sellSpTable" },
                    new[] { "heroSellLabelArea/sellSpTable/heroSellSP" },
                    new[] { "leftButton/leftButtonSprite" },
                    new[] { "leftButton/leftButtonLabel" },
                    new[] { "rightButton/rightButtonSprite" },
                    new[] { "rightButton/rightButtonLabel" },
                    new[] { "sortButton/sortButtonSprite" },
                    new[] { "sortButton/sortButtonLabel" },
                    new[] { "sortButton/sortSelectedSprite 0" },
                    new[] { "sortButton/sortSelectedSprite 1" },
                    new[] { "sortButton/sortSelectedSprite 2" },
                    new[] { "sortButton/sortSelectedSprite 3" },
                    new[] { "sortButton/sortSelectedSprite 4" },
                    new[] { "boostTargetIconGrid/boostTargetMilitiaIcon" },
                    new[] { "boostTargetIconGrid/boostTargetSpearManIcon" },
                    new[] { "boostTargetIconGrid/boostTargetCavalryIcon" },
                    new[] { "boostTargetIconGrid/boostTargetArcherIcon" },
                    new[] { "rarityGrid/goRarities 0" },
                    new[] { "rarityGrid/goRarities 1" },
                    new[] { "rarityGrid/goRarities 2" },
                    new[] { "rarityGrid/goRarities 3" },
                    new[] { "rarityGrid/goRarities 4" },
                    new[] { "goBonus1/bonus1Sprite" },
                    new[] { "goBonus1/bonusParam1" },
                    new[] { "goBonus2/bonus2Sprite" },
                    new[] { "goBonus2/bonusParam2" },
                    new[] { "goBonus3/bonus3Sprite" },
                    new[] { "goBonus3/bonusParam3" },
                    new[] { "skillButtonIcon/skillIcon" },
                    new[] { "skillButtonIcon/skillIconFrame" },
                    new[] { "goStatus/nameLabel" },
                    new[] { "goStatus/level" },
                    new[] { "goStatus/enhance" },
                    new[] { "goStatus/levelMax" },
                    new[] { "goStatus/soldierNum" },
                    new[] { "goStatus/civiIcon" },
                    new[] { "goStatus/boostTargetIconGrid" },
                    new[] { "goStatus/goBonus1" },
                    new[] { "goStatus/goBonus2" },
                    new[] { "goStatus/goBonus3" },
                    new[] { "goStatus/rarityGrid" },
                    new[] { "goStatus/skillName" },
                    new[] { "goStatus/skillButtonIcon" },
                    new[] { "goStatus/heroSellLabelArea" },
                } },
            { "HeroDetail", new[]
                {
                    new[] { "footerButtons/sellButton", "UIButtonEvent", "onClick", "OnSellClick" },
                    new[] { "footerButtons/enchantButton", "UIButtonEvent", "onClick", "OnEnchantClick" },
                    new[] { "skillIcon", "UIButtonEvent", "onClick", "OnSkillClick" },
                    new[] { "payButton", "UIButtonEvent", "onClick", "OnButtonClick" },
                    new[] { "secretBoxFooter/ownValue" },
                    new[] { "secretBoxFooter/payButton" },
                } },
            { "HeroLimitBreakDialog", new[]
                {
                    new[] { "", "UIButtonEvent", "onClick", "OnTouchScreen" },
                    new[] { "LimitBreakObj/beforeLevelCapLabel" },
                    new[] { "LimitBreakObj/afterLevelCapLabel" },
                    new[] { "LimitBreakObj/transcendLabel" },
                    new[] { "GainPointObj/pointLabel" },
                    new[] { "gainHero/gainHeroThumbnail" },
                } },
            { "SkillDetailPanel", new[] { new[] { "screen", "UIButtonEvent", "onClick", "OnScreenClick" } } },
            { "DeckSoldierListItemStatus", new[]
                {
                    new[] { "", "UIButtonEvent", "onClick", "OnCellClick" },
                    new[] { "buttonDetail", "UIButtonEvent", "onClick", "OnDetailClick" },
                } },
            { "HomeHorizontalListUI", new[]
                {
                    new[] { "sortButton", "UIButtonEvent", "onClick", "OnSortClick" },
                    new[] { "subButton", "UIButtonEvent", "onClick", "OnSubClick" },
                    new[] { "closeButton", "UIButtonEvent", "onClick", "OnCloseClick" },
                } },
            { "SortDialog1", new[] { new[] { "decideButton", "UIButtonEvent", "onClick", "OnSelectedClick" } } },
            { "SortDialog2", new[] { new[] { "decideButton", "UIButtonEvent", "onClick", "OnSelectedClick" } } },
            { "SortDialog3", new[] { new[] { "decideButton", "UIButtonEvent", "onClick", "OnSelectedClick" } } },
            { "HeroEnchantView", new[]
                {
                    new[] { "goEnchantButton", "UIButtonEvent", "onClick", "GoEnchantClick" },
                    new[] { "tabClick", "UIButton", "onClick", "OnTabClick" },
                    new[] { "", "Animator", "BgAniWhiteAndSuc", "OnHeroEnchantResult" },
                } },
            { "HeroEnchantItem", new[] { new[] { "", "UIButtonEvent", "onClick", "OnCellClick" } } },
            { "HeroEnchantConfirm", new[]
                {
                    new[] { "okButton", "UIButtonEvent", "onClick", "OnOkClick" },
                    new[] { "cancelButton", "UIButtonEvent", "onClick", "OnCancelClick" },
                } },
            { "SecretBoxScreen", new[]
                {
                    new[] { "scrollView/eventList" },
                    new[] { "", "SecretBoxScreen", "scrollViewSetPage", "scrollView" },
                    new[] { "scrollView", "UIScrollViewSetPage", "scrollView", "scrollView" },
                    new[] { "", "SecretBoxScreen", "scrollViewPanel", "scrollView" },
                    new[] { "", "SecretBoxScreen", "sliderAnimation.waitTime", "3" },
                    new[] { "", "SecretBoxScreen", "sliderAnimation.fadeDuration", "0.3" },
                    new[] { "payButton", "UIButtonEvent", "onClick", "OnButtonClick" },
                    new[] { "leftArrowButton", "UIButtonEvent", "onClick", "LeftArrowButtonClick" },
                    new[] { "rightArrowButton", "UIButtonEvent", "onClick", "RightArrowButtonClick" },
                    new[] { "heroSkillButtonTransform", "UIButtonEvent", "onClick", "OnSkillButtonClick" },
                    new[] { "probabilityButton", "UIButtonEvent", "onClick", "OnProbabilityClick" },
                } },
            { "SecretBoxTab", new[]
                {
                    new[] { "button", "UIButtonEvent", "onClick", "OnTabClick" },
                    new[] { "playableCountBadge", "BadgeCtrl", "maxValue", "99" },
                    new[] { "playableArea/playableCountBadge" },
                    new[] { "playableArea/gachaTypeIcon" },
                } },
        };

        /// <summary>
        /// The game's scripts assembly, loaded once by Main; class lookups by name and the check in
        /// Target that a handler's owner belongs to the game all go through it.
        /// </summary>
        static Assembly game;
        /// <summary>
        /// Cache of game.GetTypes(), filled on the first PrefabComponents call and reused for every
        /// later prefab, so the type list is built once.
        /// </summary>
        static Type[] gameTypes;
        /// <summary>
        /// Frames still to run before Main reads another command: set by the wait command and by
        /// Swipe, counted down once per frame, and zero lets commands be read again.
        /// </summary>
        static int waitFrames;
        /// <summary>
        /// Touch steps queued by Swipe; Main runs at most one before each frame, so a swipe of
        /// fifteen steps spreads over fifteen frames.
        /// </summary>
        static readonly Queue<Action> touches = new Queue<Action>();

        /// <summary>
        /// Sets up everything before the first scene loads, then runs the frame loop until quit.
        /// Commands are read only between frames, so what a command does is seen by the frames that
        /// follow it, and several commands with no wait between them act within the same gap.
        /// </summary>
        public static int Main(string[] args)
        {
            // UTF-8 without a byte order mark, so the output starts with its own text and labels
            // with non-ASCII characters print as UTF-8 whatever the console's default.
            Console.OutputEncoding = new UTF8Encoding(false);
            // Loaded by its assembly name; if it can't be loaded the call throws, and since
            // nothing here catches it, Main ends before any scene.
            game = Assembly.Load("Assembly-CSharp");
            // Done before the first scene loads, so any game code that reads ApiEndPoint.server
            // from then on sees the new value.
            SetLocalServer();
            // The game is built for phones: it plays as the Android player, whose store its purchase code asks.
            Engine.Platform = RuntimePlatform.Android;
            // The resource hooks are handed over before any scene is loaded, ahead of the first
            // prefab or asset a scene can ask for: PrefabComponents chooses a prefab's own
            // component from its name, PrefabContent adds the rest of what it holds, and
            // AssetContent fills blank assets.
            Resources.PrefabComponents = PrefabComponents;
            Resources.PrefabContent = PrefabContent;
            Resources.AssetContent = AssetContent;
            // A prefab lacks a type when its name, the last segment of the path, is listed in
            // PrefabLacked together with the type's simple name: for a path ending in
            // BattleEmptyMenuItem, HeroRingMenuAIItem gives true and UIButton gives false. Only
            // simple names are compared, so a class of that name in any namespace matches.
            Resources.PrefabLacks = (path, type) => { string[] lacked; return PrefabLacked.TryGetValue(PrefabName(path), out lacked) && lacked.Contains(type.Name); };
            // Given a scene's name, it sets the fields that SceneFields lists for that scene; a
            // scene with no entry there is left as it is.
            Engine.SceneContent = SceneContent;
            // Every SceneName member is registered with its objects before the first LoadScene
            // call below asks for one of them by name.
            RegisterScenes();
            // The first scene is the SceneName member whose value is 0, found among the enum's
            // names; First throws when no member has that value, which ends Main before any frame
            // runs.
            var first = Enum.GetNames(SceneType()).First(n => Convert.ToInt32(Enum.Parse(SceneType(), n)) == 0);
            Engine.LoadScene(first);
            // Comes after the first scene has loaded, because it looks for the HeroTrimming
            // component among the loaded objects; the Opening scene's Game object carries one, and
            // with no such object nothing is read.
            FillHeroTrimming();

            // Lines wait here between the reader thread and the frame loop; this queue and
            // inputEnded are shared by both threads and touched only while holding the lock on
            // lines.
            var lines = new Queue<string>();
            bool inputEnded = false;
            // ReadLine blocks until a line or the end of input arrives, so reading runs on its own
            // thread while the frame loop keeps going.
            var reader = new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null)
                {
                    lock (lines)
                    {
                        lines.Enqueue(line);
                    }
                }
                // Set under the same lock after the last line was queued, so the frame loop can
                // never see the end while a line is still on its way into the queue.
                lock (lines)
                {
                    inputEnded = true;
                }
            });
            // A background thread doesn't keep the process alive, so Main can return and the
            // process end while ReadLine is still blocked.
            reader.IsBackground = true;
            reader.Start();

            // Real time since the loop began; each frame's due time is compared against it at the
            // end of the pass.
            var clock = Stopwatch.StartNew();
            long frame = 0;
            bool quit = false;
            // Stops on a quit command, on the end of input once every line has run, or when
            // Engine.QuitRequested turns true.
            while (!quit && !Engine.QuitRequested)
            {
                // Reads and runs queued commands until one sets frames to wait or none is left:
                // with 'click A', 'click B', 'wait 5' queued, both clicks run before the next
                // frame, then five frames pass before the line after the wait is read.
                while (waitFrames == 0 && !quit)
                {
                    string line = null;
                    bool ended;
                    lock (lines)
                    {
                        if (lines.Count > 0)
                        {
                            line = lines.Dequeue();
                        }
                        // The end counts only when input has closed, nothing is queued and no line
                        // was taken on this pass, so the final line is still run before quitting.
                        ended = inputEnded && lines.Count == 0 && line == null;
                    }
                    if (ended)
                    {
                        quit = true;
                    }
                    else if (line == null)
                    {
                        // No line has arrived yet: leave the reading loop and run the frame, so
                        // the game goes on between commands instead of stalling on input.
                        break;
                    }
                    else
                    {
                        try
                        {
                            // A command that throws is reported with its line and reading goes on
                            // with the next one, so a failing command doesn't end the run.
                            quit = Run(line.Trim());
                        }
                        catch (Exception e)
                        {
                            Report(line + ": " + e);
                        }
                    }
                }
                if (quit)
                {
                    break;
                }
                // At most one swipe step per pass, run just before Engine.Frame; any others stay
                // queued for the following frames.
                if (touches.Count > 0)
                {
                    touches.Dequeue()();
                }
                try
                {
                    // An exception from the frame is reported with the frame count and the loop
                    // continues with the next frame.
                    Engine.Frame();
                }
                catch (Exception e)
                {
                    Report("frame " + Time.frameCount + ": " + e);
                }
                // Counting down after the frame makes 'wait 3' run exactly three frames before the
                // next command is read; 'wait 0' runs none and the next line is read at once.
                if (waitFrames > 0)
                {
                    waitFrames--;
                }
                frame++;
                // The pace is set by the total count against the clock, not per frame: after late
                // frames no sleep happens, and the next ones run back to back until frame * 1000 /
                // 30 is ahead of the clock again. Frame 45 is due at 1500 ms; with the clock at
                // 1480 the loop sleeps 20.
                long due = frame * 1000 / FramesPerSecond;
                long now = clock.ElapsedMilliseconds;
                if (due > now)
                {
                    Thread.Sleep((int)(due - now));
                }
            }
            // Shutdown comes before the final flush, so anything written while the engine shuts
            // down still reaches the output.
            Engine.Shutdown();
            Console.Out.Flush();
            // The exit code is 0 however many problems were reported; reports appear only as
            // output lines starting with '! '.
            return 0;
        }

        /// <summary>
        /// Looked up anew on each call; the true argument makes GetType throw when the assembly has
        /// no SceneName type instead of returning null.
        /// </summary>
        static Type SceneType()
        {
            return game.GetType("SceneName", true);
        }

        /// <summary>Points the client at the server on this machine: ApiEndPoint.server = Server.Localhost.</summary>
        static void SetLocalServer()
        {
            // When the assembly has no ApiEndPoint class, or the class has no public static field
            // named server, this is reported and the address stays as the build set it.
            var endPoint = game.GetType("ApiEndPoint");
            var field = endPoint == null ? null : endPoint.GetField("server", BindingFlags.Public | BindingFlags.Static);
            if (field == null)
            {
                Report("ApiEndPoint.server is not built: the server address is left as it is");
                return;
            }
            // Localhost is parsed against the field's own enum type, so the value becomes that
            // enum's member of that name; Enum.Parse throws when the type has no such member.
            field.SetValue(null, Enum.Parse(field.FieldType, "Localhost"));
        }

        /// <summary>
        /// The segment after the last '/' or '|': 'UI/Home|TermsUI' gives 'TermsUI'; with neither
        /// sign both indexes are -1, Max gives -1, and the whole path is the name.
        /// </summary>
        static string PrefabName(string path)
        {
            return path.Substring(Math.Max(path.LastIndexOf('/'), path.LastIndexOf('|')) + 1);
        }

        /// <summary>
        /// Gives a prefab its one game component, chosen by the prefab's name; PrefabTable
        /// overrides the naming rule for the prefabs it lists.
        /// </summary>
        static Type[] PrefabComponents(string path)
        {
            string name = PrefabName(path);
            string className;
            // With a PrefabTable entry only that class is tried; otherwise the name, then the name
            // with Ctrl, then with Screen, then with UI before it, so a prefab named Deck tries
            // Deck, DeckCtrl, DeckScreen and UIDeck in that order and the first usable class wins.
            var names = PrefabTable.TryGetValue(name, out className)
                ? new[] { className }
                : new[] { name, name + "Ctrl", name + "Screen", "UI" + name };
            foreach (var n in names)
            {
                // Matched by simple name, so a namespaced class such as Home.HomeCtrl matches
                // 'HomeCtrl'; abstract classes and classes that are no MonoBehaviour are passed
                // over, and among classes sharing a name the first in GetTypes order is taken. The
                // ?? fills the cache on the first call.
                var t = (gameTypes ?? (gameTypes = game.GetTypes())).FirstOrDefault(c => c.Name == n && !c.IsAbstract && typeof(MonoBehaviour).IsAssignableFrom(c));
                if (t != null)
                {
                    return new[] { t };
                }
            }
            // No candidate names a usable class of the game's, so the prefab gets no component of
            // its own.
            return null;
        }

        /// <summary>
        /// Builds what a blank prefab holds beyond its own component: behaviour trees from files,
        /// then the PrefabParts rows in their order, then drag forwarding for its scroll views.
        /// Rows can depend on earlier ones, since a row's handler owner, field value or path may be
        /// an object or component that an earlier row made.
        /// </summary>
        static void PrefabContent(string path, GameObject prefab)
        {
            // A tree prefab's behaviour trees, one a file, serialised as the tree's asset holds them.
            var trees = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BehaviorDesigner", "Trees", PrefabName(path));
            // Trees sit in a folder beside the executable, BehaviorDesigner/Trees/ followed by the
            // prefab's name; a prefab with no such folder gets no tree.
            if (Directory.Exists(trees))
            {
                // The type is found at run time by its assembly-qualified name; each file below
                // adds one more BehaviorTree component to the prefab's root.
                var tree = Type.GetType("BehaviorDesigner.Runtime.BehaviorTree, BehaviorDesigner");
                // Ordinal order fixes the order of the added trees whatever the file system lists:
                // 'B.json' comes before 'a.json', because upper-case letters sort first.
                foreach (var file in Directory.GetFiles(trees, "*.json").OrderBy(f => f, StringComparer.Ordinal))
                {
                    // The file's whole text goes into the serialization field, looked up on
                    // BaseType because reflection on a derived type does not return a base class's
                    // private instance fields.
                    tree.BaseType.GetField("serialization", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(prefab.AddComponent(tree), File.ReadAllText(file));
                }
            }
            // A prefab without rows still gets its trees above and the scroll view step at the
            // end.
            string[][] parts;
            if (!PrefabParts.TryGetValue(PrefabName(path), out parts))
            {
                parts = new string[0][];
            }
            // Lists and arrays already started for this prefab: the first row naming a list field
            // clears it and later rows add to it, so HeaderUI's resourceButtons ends up holding
            // exactly its five buttons, Food to Gem, in row order.
            var listsSet = new HashSet<object>();
            foreach (var part in parts)
            {
                // A row of one entry is a move of an existing object, not a component to add.
                if (part.Length == 1)
                {
                    // An object that stands under another: the blank child of that name (of the prefab's root, else of the part that
                    // the path starts at, such as a deck member) moves there.
                    int slash = part[0].LastIndexOf('/');
                    // The child is looked for first under the root by its last name, then under
                    // the path's first segment: for 'deckMembers 0/activeObject/heroButton' that
                    // is 'heroButton', then 'deckMembers 0/heroButton'.
                    var child = prefab.transform.Find(part[0].Substring(slash + 1)) ?? prefab.transform.Find(part[0].Substring(0, part[0].IndexOf('/') + 1) + part[0].Substring(slash + 1));
                    // The new parent is the path without its last segment; a one-name path has
                    // none, so such a row is reported every time.
                    var parent = slash < 0 ? null : prefab.transform.Find(part[0].Substring(0, slash));
                    // Reported and skipped rather than thrown, so one absent object doesn't stop
                    // the prefab's other rows from applying.
                    if (child == null || parent == null)
                    {
                        Report("prefab " + path + ": " + part[0] + " is not there");
                        continue;
                    }
                    // False keeps the child's local position, rotation and scale as they were, now
                    // relative to the new parent.
                    child.SetParent(parent, false);
                    continue;
                }
                // The object the row is about: the root for an empty path, else the object at the
                // path, else a chain of blank objects that Part makes, such as
                // expResultWindow/expPanel.
                var holder = part[0].Length == 0 ? prefab.transform : prefab.transform.Find(part[0]) ?? Part(prefab.transform, part[0]);
                // Searched in the game's assembly, then the toolkit's, then the engine's, by
                // simple name and among components only, so a game class wins over a toolkit or
                // engine class named alike; the type lists are gathered again for every row.
                var type = new[] { game, typeof(UIButton).Assembly, typeof(Component).Assembly }
                    .SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == part[1] && typeof(Component).IsAssignableFrom(t));
                // A dotted name reaches a member of a field: 'sliderAnimation.fadeDuration' splits
                // into the field sliderAnimation and its member fadeDuration. Rows shorter than
                // four entries name no field.
                var names = part.Length < 4 ? null : part[2].Split('.');
                // Looked up on the named class itself, public or not; a private field declared on
                // a base class is not found this way, so a row for such a field has to name that
                // base class.
                var field = part.Length < 4 || type == null ? null : type.GetField(names[0], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                // The member is looked up with the default binding, so only a public one is found;
                // a dotted row whose member isn't found is reported below.
                var member = field == null || names.Length < 2 ? null : field.FieldType.GetField(names[1]);
                // An event row is told by the field's type, a list of the toolkit's EventDelegate
                // calls such as a button's onClick or a toggle's onChange.
                bool isEvent = field != null && field.FieldType == typeof(List<EventDelegate>);
                // The owner of the handler is searched from the row's object upward; with none
                // found, the row is reported instead of adding a call with no target.
                var target = isEvent ? Target(holder, part[3]) : null;
                // For an animator the third and fourth entries are a state and a method, not a
                // field and a value.
                bool isClip = type == typeof(Animator);
                // A row falls here only where GetField found no field of that name, as for
                // localPosition: '240 0 240' gives (240, 0, 240). The invariant culture reads
                // '0.5' as a half whatever the machine's locale.
                var position = part.Length == 4 && field == null && type == typeof(Transform) ? part[3].Split(' ').Select(v => float.Parse(v, System.Globalization.CultureInfo.InvariantCulture)).ToArray() : null;
                // Like the position, 'layer' and 'active' are recognised only when the component
                // has no field of that name; a field called layer would be set as a field instead.
                bool isLayer = part.Length == 4 && field == null && part[2] == "layer";
                bool isActive = part.Length == 4 && field == null && part[2] == "active";
                // A row is reported and skipped when its class isn't found, or when a longer row
                // fits no case: no clip, layer, active or position row, and either no field, an
                // event with no target, or a dotted member not found. For a row of two entries the
                // class alone is enough.
                if (type == null || (part.Length >= 4 && !isClip && !isLayer && !isActive && position == null && (field == null || (isEvent && target == null) || (names.Length > 1 && member == null))))
                {
                    Report("prefab " + path + ": " + string.Join(" ", part) + " is not there");
                    continue;
                }
                // An existing component of the class, or of a class derived from it, is reused, so
                // rows on one object and class share a component: HeaderUI's three
                // HeaderResourceButton rows for resourceFood all set the same one.
                var component = holder.gameObject.GetComponent(type) ?? holder.gameObject.AddComponent(type);
                // Each clip row adds one clip to the animator's controller, so BattlePreparation's
                // six animator rows leave it with six clips.
                if (part.Length == 4 && isClip)
                {
                    AddClipEvent((Animator)component, part[2], part[3]);
                }
                else if (isEvent)
                {
                    // The call is appended to the event's list, so two rows on one event keep both
                    // calls in row order, as each ShopBase tab does with its own handler followed
                    // by OnClick.
                    var call = new EventDelegate(target, part[3]);
                    if (part.Length == 5)
                    {
                        // A fifth entry binds the method's first parameter to that member of the
                        // row's component: for WorldMapTreasure, OnTap(bool isPress) is given the
                        // UIButtonEvent's isEnabled.
                        call.parameters[0] = new EventDelegate.Parameter(component, part[4]);
                    }
                    ((List<EventDelegate>)field.GetValue(component)).Add(call);
                }
                else if (member != null)
                {
                    // Reading a struct field gives a boxed copy; the member is set on that copy
                    // and the copy written back, since a change to the copy alone would be lost.
                    // For a class the write-back stores the same reference again.
                    var value = field.GetValue(component);
                    // The text is converted in the invariant culture, so SecretBoxScreen's '0.3'
                    // becomes 0.3 on any locale.
                    member.SetValue(value, Convert.ChangeType(part[3], member.FieldType, System.Globalization.CultureInfo.InvariantCulture));
                    field.SetValue(component, value);
                }
                else if (field != null)
                {
                    // The prefab's root is passed so that object paths in the value start at the
                    // root, wherever the row's own object stands.
                    SetField(component, field, prefab.transform, part[3], listsSet);
                }
                else if (position != null)
                {
                    ((Transform)component).localPosition = new Vector3(position[0], position[1], position[2]);
                }
                else if (isLayer)
                {
                    // The layer is set on the row's object only; its children keep their own
                    // layers.
                    holder.gameObject.layer = int.Parse(part[3]);
                }
                else if (isActive)
                {
                    // bool.Parse ignores case, so 'false' and 'False' both make the object
                    // inactive.
                    holder.gameObject.SetActive(bool.Parse(part[3]));
                }
            }
            // A press and the drags on a list's area go to its scroll view, through the toolkit's part that hands them on;
            // the prefab's own scroll views, looked up without a placeholder gaining one (every screen would take the drags).
            foreach (var scrollView in prefab.GetComponentsInChildren<Transform>(true).SelectMany(t => t.GetComponents<UIScrollView>()))
            {
                // The true argument includes objects that start inactive, so a scroll view under a
                // hidden panel still gets its drag forwarder; one is added for each scroll view
                // component found.
                scrollView.gameObject.AddComponent<UIDragScrollView>();
            }
        }

        /// <summary>The animator's state (its clip) calls the method at its end.</summary>
        static void AddClipEvent(Animator animator, string state, string method)
        {
            // An animator without a controller gets a new one, assigned in the same step, so later
            // rows for that animator add their clips to the same controller.
            var controller = animator.runtimeAnimatorController ?? (animator.runtimeAnimatorController = new RuntimeAnimatorController());
            // Appends, keeping the clips that earlier rows added; AssetContent, by contrast,
            // replaces a controller's clips outright.
            controller.animationClips = controller.animationClips.Concat(new[] { Clip(state, method) }).ToArray();
        }

        static AnimationClip Clip(string state, string method)
        {
            // The state is known here only by its clip's name.
            var clip = new AnimationClip { name = state };
            if (method != null)
            {
                // The event sits at the clip's length, its last moment; with no method the clip
                // gets no event, as for Idle.
                clip.AddEvent(new AnimationEvent { functionName = method, time = clip.length });
            }
            return clip;
        }

        /// <summary>
        /// What a blank asset holds beyond its type: a unit's motion controller starts idle and its death states (a hero's
        /// or a soldier's Damage, a weapon's Dead) end the unit when they end; a building's collapse ends it likewise.
        /// </summary>
        static void AssetContent(string path, UnityEngine.Object asset)
        {
            // Only animator controllers under the two path prefixes are filled, and every other
            // asset is left as loaded; the prefixes are compared ordinally, so their case must
            // match exactly.
            var controller = asset as RuntimeAnimatorController;
            if (controller != null && path.StartsWith("Motions/Motions_Mechanim/AnimatorControllers/", StringComparison.Ordinal))
            {
                // Replaces the controller's clips: Idle carries no event, while Damage and Dead
                // both end by calling OnDestroyFromMotionEvent.
                controller.animationClips = new[] { Clip("Idle", null), Clip("Damage", "OnDestroyFromMotionEvent"), Clip("Dead", "OnDestroyFromMotionEvent") };
            }
            else if (controller != null && path.StartsWith("Motions/Collapse/", StringComparison.Ordinal))
            {
                // A collapse controller gets its single clip, which calls OnDestroyFromMotionEvent
                // at its end.
                controller.animationClips = new[] { Clip("Collapse", "OnDestroyFromMotionEvent") };
            }
        }

        /// <summary>
        /// A field of a part, as the prefab's asset holds it: a value of its enum, a number, or the object at a path of the
        /// prefab (its last component of the field's type, so a part's own class stands before a placeholder's; added to it
        /// where the field is a list or an array, which then holds only those the parts name).
        /// </summary>
        static void SetField(Component component, FieldInfo field, Transform prefab, string value, HashSet<object> listsSet)
        {
            // Arrays are kept apart from lists though they implement IList: an array's Add throws
            // and its Clear only zeroes its items, so arrays are grown by copying further down.
            var list = field.FieldType.IsArray ? null : field.GetValue(component) as System.Collections.IList;
            // HashSet.Add is true only the first time a list is met in this set, so the list is
            // cleared once, before its first value, and later rows only append.
            if (list != null && listsSet.Add(list))
            {
                list.Clear();
            }
            // The type to produce: the element type for arrays and generic lists, else the field's
            // own type, so a List<UISprite> field takes a UISprite.
            var type = field.FieldType.IsArray ? field.FieldType.GetElementType() : list != null && field.FieldType.IsGenericType ? field.FieldType.GetGenericArguments()[0] : field.FieldType;
            object v;
            if (type.IsEnum)
            {
                // The name must match an enum member exactly, as 'ValueAndGauge' or 'Vertical';
                // Enum.Parse throws otherwise.
                v = Enum.Parse(type, value);
            }
            else if (type.IsPrimitive)
            {
                // Numbers such as '99' or '3' are converted to the field's primitive type in the
                // invariant culture.
                v = Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                // Any other type is an object of the prefab named by its path, made blank by Part
                // where it is absent.
                var go = (prefab.Find(value) ?? Part(prefab, value)).gameObject;
                // A GameObject field takes the object itself; a component field takes a component
                // of that type already on the object, else one added to it.
                v = type == typeof(GameObject) ? (object)go : go.GetComponents<Component>().LastOrDefault(type.IsInstanceOfType) ?? go.AddComponent(type);
            }
            if (list != null)
            {
                list.Add(v);
            }
            else if (field.FieldType.IsArray)
            {
                // Arrays grow by one per row: the first row in this prefab starts from length 0
                // whatever the array held before, and each later row copies what is there.
                // BattleUIConditionCount's seven countImages rows give lengths 1 to 7, with
                // countImages 0 at index 0.
                var old = (Array)field.GetValue(component);
                // listsSet.Add(old) is true when no earlier row here made this array, which resets
                // the count to 0; an array made below is put into the set, so the next row sees it
                // and extends it.
                int n = old == null || listsSet.Add(old) ? 0 : old.Length;
                var array = Array.CreateInstance(type, n + 1);
                // With n = 0 nothing is copied; old ?? array only keeps a null source out of
                // Array.Copy.
                Array.Copy(old ?? array, array, n);
                array.SetValue(v, n);
                listsSet.Add(array);
                field.SetValue(component, array);
            }
            else
            {
                // The blank object that the engine made for the field is not in the prefab's asset, unless a part stands on it.
                var blank = field.GetValue(component) as Component;
                // The field takes the new value; what it held before stays in the hierarchy unless
                // the test below picks it for removal.
                field.SetValue(component, v);
                // The old object is removed only when it is named like the field, hangs directly
                // under the component's object, and is not the object now assigned. When the new
                // value is no component, v as Component is null, the test compares the old object
                // with itself, and nothing is removed.
                if (blank != null && blank.name == field.Name && blank.transform.parent == component.transform && blank.gameObject != (v as Component ?? blank).gameObject)
                {
                    UnityEngine.Object.DestroyImmediate(blank.gameObject);
                }
            }
        }

        /// <summary>An object of the prefab that no field of its code names: made under the prefab, as its asset holds it.</summary>
        static Transform Part(Transform prefab, string path)
        {
            // Walks the path one name at a time from the root, reusing each existing child and
            // making any absent one: for 'scrollView/scrollArea' with only scrollView present,
            // scrollArea is made under it. A second call with the same path finds what the first
            // made, so nothing is duplicated.
            var t = prefab;
            foreach (var name in path.Split('/'))
            {
                var child = t.Find(name);
                if (child == null)
                {
                    child = new GameObject(name).transform;
                    // False keeps the new object's local position at zero, so it sits at its
                    // parent's origin.
                    child.SetParent(t, false);
                }
                t = child;
            }
            return t;
        }

        /// <summary>The game's component nearest above the object (on it, then on its parents up to the prefab) with the method.</summary>
        static MonoBehaviour Target(Transform holder, string method)
        {
            // Climbs from the row's object through its parents to the top of the hierarchy,
            // checking each object's components in their order, so the nearest owner of the method
            // is the one called.
            for (var t = holder; t != null; t = t.parent)
            {
                // GetMethod without binding flags finds public methods only, so a non-public
                // handler leaves the row reported; only components of the game's assembly count,
                // so a toolkit component with a method of that name is passed over.
                var m = t.GetComponents<MonoBehaviour>().FirstOrDefault(c => c.GetType().Assembly == game && c.GetType().GetMethod(method) != null);
                if (m != null)
                {
                    return m;
                }
            }
            // No object up the chain has such a component; the caller reports the row.
            return null;
        }

        /// <summary>
        /// The Opening's hero trimming asset: a datum for each hero picture that HeroTrimming/Data.txt names, one a line,
        /// with blank rectangles, as the pictures are blank.
        /// </summary>
        static void FillHeroTrimming()
        {
            // Found among the loaded objects; with no HeroTrimming, or when its data field holds
            // no HeroTrimmingData, no file is read.
            var trimming = UnityEngine.Object.FindObjectOfType<HeroTrimming>();
            // The data field is read by reflection as an instance field, public or not.
            var data = trimming == null ? null : typeof(HeroTrimming).GetField("data", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(trimming) as HeroTrimmingData;
            if (data != null)
            {
                // Data.txt sits in a HeroTrimming folder beside the executable.
                var keys = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HeroTrimming", "Data.txt"));
                // Blank lines are dropped and each other line, untrimmed, becomes one datum keyed
                // by it, in file order; the datum's other members keep their defaults.
                data.Data = keys.Where(k => k.Length > 0).Select(k => new HeroTrimmingDatum { Key = k }).ToArray();
            }
        }

        static void RegisterScenes()
        {
            // Registers every member of SceneName, including those without a SceneTable entry,
            // which get only a camera.
            foreach (var name in Enum.GetNames(SceneType()))
            {
                // The scene's index is its enum value, looked up by name.
                int index = Convert.ToInt32(Enum.Parse(SceneType(), name));
                string[][] roots;
                if (!SceneTable.TryGetValue(name, out roots))
                {
                    roots = new string[0][];
                }
                var objects = new List<KeyValuePair<string, Type[]>>();
                foreach (var root in roots)
                {
                    var types = new List<Type>();
                    // A root whose last segment is 'Main Camera' gets a Camera ahead of its listed
                    // classes, so Battle's CameraRig/Main Camera carries Camera, then
                    // Battle.BattleCamera.
                    if (root[0].Split('/').Last() == "Main Camera")
                    {
                        types.Add(typeof(Camera));
                    }
                    foreach (var className in root.Skip(1))
                    {
                        // Class names in the table are full names, namespace included, as
                        // 'Home.HomeCtrl'; one not found is reported and the object is still made
                        // with the rest.
                        var t = FindComponentType(className);
                        if (t == null)
                        {
                            Report("scene " + name + ": class " + className + " is not built; the object " + root[0] + " goes without it");
                        }
                        else
                        {
                            types.Add(t);
                        }
                    }
                    objects.Add(new KeyValuePair<string, Type[]>(root[0], types.ToArray()));
                }
                // Every scene has its camera, tagged as the main one.
                if (!objects.Any(o => o.Key.Split('/').Last() == "Main Camera"))
                {
                    objects.Add(new KeyValuePair<string, Type[]>("Main Camera", new[] { typeof(Camera) }));
                }
                Dictionary<string, Vector3> rotations;
                // For a scene absent from SceneRotations, TryGetValue leaves rotations null, and
                // null is what gets registered.
                SceneRotations.TryGetValue(name, out rotations);
                Engine.RegisterScene(index, name, objects, rotations);
            }
        }

        /// <summary>Sets the fields that the scene just loaded gives its objects.</summary>
        static void SceneContent(string scene)
        {
            string[][] fields;
            // Only TestBattleSetting has rows; for any other scene nothing is set.
            if (SceneFields.TryGetValue(scene, out fields))
            {
                foreach (var f in fields)
                {
                    // The object is found by path among active objects, as commands find them, so
                    // it must be active when this runs; its component is found by the full class
                    // name.
                    var component = Find(f[0]).GetComponent(FindComponentType(f[1]));
                    // GetField with the default binding finds public fields only; each row gets a
                    // fresh set, so each treats a list field as new, and object paths in the value
                    // start at the component's own object.
                    SetField(component, component.GetType().GetField(f[2]), component.transform, f[3], new HashSet<object>());
                }
            }
        }

        static Type FindComponentType(string className)
        {
            // Tried by full name in the game's assembly, then in each assembly it references,
            // loaded one by one until one has the class: 'UnityEngine.Light' is found in a
            // referenced assembly.
            var t = game.GetType(className) ?? game.GetReferencedAssemblies().Select(a => Assembly.Load(a).GetType(className)).FirstOrDefault(c => c != null);
            // A class that isn't a component counts as not found, and callers report it like an
            // absent one.
            return t != null && typeof(Component).IsAssignableFrom(t) ? t : null;
        }

        static void Report(string message)
        {
            // The '! ' prefix sets reports apart from screen listings and other output; flushing
            // at once lets a reader on a pipe see each report as it happens.
            Console.WriteLine("! " + message);
            Console.Out.Flush();
        }

        /// <summary>Runs one command; true to quit.</summary>
        static bool Run(string line)
        {
            // Blank lines and lines starting with '#' are skipped without effect, so a command
            // file can hold remarks.
            if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal))
            {
                return false;
            }
            int space = line.IndexOf(' ');
            // The command is the text before the first space and the rest is trimmed: 'type UI
            // Root/Name hello' gives 'type' and 'UI Root/Name hello'.
            string command = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            // Commands must match exactly, case included, so 'Click' is reported as unknown.
            switch (command)
            {
                case "quit":
                    return true;
                case "click":
                    Click(rest);
                    break;
                case "key":
                    Key(rest);
                    break;
                case "type":
                    TypeText(rest);
                    break;
                case "wait":
                    int frames;
                    // A missing or negative count is reported and no wait is set; 'wait 0' is
                    // accepted and waits no frame.
                    if (int.TryParse(rest, out frames) && frames >= 0)
                    {
                        waitFrames = frames;
                    }
                    else
                    {
                        Report("wait needs a number of frames");
                    }
                    break;
                case "swipe":
                    Swipe(rest);
                    break;
                case "screen":
                    PrintScreen();
                    break;
                case "scene":
                    // The rest of the line, spaces included, is the scene's name.
                    Application.LoadLevel(rest);
                    break;
                case "add":
                    Add(rest);
                    break;
                default:
                    Report("unknown command: " + command);
                    break;
            }
            // Flushed after each command except quit, so its output is out before the next frame;
            // Main flushes once more at the end.
            Console.Out.Flush();
            return false;
        }

        /// <summary>
        /// The active object at a path of names from a root, such as "UI Root/Camera/Button"; a name also stands for the
        /// engine's copy of that name, which ends in "(Clone)".
        /// </summary>
        static GameObject Find(string path)
        {
            // Leading and trailing slashes are ignored, so '/UI Root/Button/' finds the same
            // object as 'UI Root/Button'. Each active root matching the first name is tried in
            // turn until one has the rest of the path below it.
            var parts = path.Trim('/').Split('/');
            foreach (var root in Engine.RootObjects())
            {
                if ((root.name == parts[0] || root.name == parts[0] + "(Clone)") && root.activeInHierarchy)
                {
                    var found = FindBelow(root.transform, parts, 1);
                    if (found != null)
                    {
                        return found.gameObject;
                    }
                }
            }
            // No active object lies at the path; callers report that.
            return null;
        }

        static Transform FindBelow(Transform t, string[] parts, int index)
        {
            // Past the last name, this object is the one sought.
            if (index == parts.Length)
            {
                return t;
            }
            // "name#k" is the k-th (from 0) active child of that name, where siblings share a name.
            string name = parts[index];
            int hash = name.LastIndexOf('#'), nth, seen = 0;
            // The suffix counts only after a name and when numeric: 'Cell#2' is the third matching
            // child, while '#2' and 'Cell#x' are searched as plain names.
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out nth))
            {
                name = name.Substring(0, hash);
            }
            else
            {
                nth = -1;
            }
            foreach (Transform child in t)
            {
                // seen grows only for active children of that name, since && stops at the first
                // false test; with a suffix, only that one child is descended. Without one, each
                // matching child is tried in turn until one holds the rest of the path, so a first
                // sibling lacking it doesn't end the search.
                if ((child.name == name || child.name == name + "(Clone)") && child.gameObject.activeInHierarchy && (nth < 0 || seen++ == nth))
                {
                    var found = FindBelow(child, parts, index + 1);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        static void Click(string path)
        {
            // Objects come first: GUI controls are pressed only when no active object lies at the
            // path, and a path that names neither is reported.
            var go = Find(path);
            if (go == null && Engine.PressGui(path))
            {
                return;
            }
            if (go == null)
            {
                Report("no active object or GUI control at " + path);
                return;
            }
            // The object is made the hovered and selected one, then the toolkit gets the messages
            // of a tap in order: press, release, click.
            UICamera.hoveredObject = go;
            UICamera.selectedObject = go;
            UICamera.Notify(go, "OnPress", true);
            UICamera.Notify(go, "OnPress", false);
            UICamera.Notify(go, "OnClick", null);
            // Engine.PressMouseButton follows the toolkit's messages; the whole click happens at
            // once, before the next frame, unlike a swipe's steps.
            Engine.PressMouseButton();
        }

        static void Key(string name)
        {
            KeyCode key;
            try
            {
                // Case is ignored, so 'escape' gives KeyCode.Escape; Enum.Parse also accepts a
                // number, so 'key 27' passes the KeyCode with value 27.
                key = (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
            }
            catch (ArgumentException)
            {
                Report("no key named " + name);
                return;
            }
            Engine.PressKey(key);
        }

        /// <summary>
        /// swipe &lt;x1&gt; &lt;y1&gt; &lt;x2&gt; &lt;y2&gt; [frames]: a finger goes down at the first screen point, rests there the
        /// frames given, moves to the second over some frames and lifts; the next command waits for it.
        /// </summary>
        static void Swipe(string rest)
        {
            const int Steps = 10;
            // A token that doesn't parse becomes NaN, so the check below rejects it together with
            // a wrong number of tokens.
            var n = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(v => { float f; return float.TryParse(v, out f) ? f : float.NaN; }).ToArray();
            if ((n.Length != 4 && n.Length != 5) || n.Any(float.IsNaN))
            {
                Report("swipe needs two screen points and the frames the finger rests: x1 y1 x2 y2 [frames]");
                return;
            }
            var from = new Vector2(n[0], n[1]);
            var to = new Vector2(n[2], n[3]);
            // Each step of the finger goes to the engine's input and to the UI toolkit, which hands it to the object under it.
            Action<Vector2?, TouchPhase> touch = (at, phase) => touches.Enqueue(() => { Engine.Touch(at, phase); UICamera.ProcessTouches(); });
            touch(from, TouchPhase.Began);
            // The rest count is compared as a float, so '2' adds two resting steps and '2.5' adds
            // three.
            for (int i = 0; n.Length == 5 && i < n[4]; i++)
            {
                touch(from, TouchPhase.Moved);
            }
            // Ten steps along the line, the last at the end point: from (100, 200) to (300, 200)
            // the finger passes x = 120, 140 and so on up to 300.
            for (int i = 1; i <= Steps; i++)
            {
                touch(from + (to - from) * (i / (float)Steps), TouchPhase.Moved);
            }
            touch(to, TouchPhase.Ended);
            // A final step with no point follows the lift at the end point.
            touch(null, TouchPhase.Ended);
            // The queue is empty when a swipe starts, since commands are read only after the
            // previous wait has run out; 'swipe 100 200 300 200 2' queues 1 + 2 + 10 + 2 = 15
            // steps, so fifteen frames run before the next command.
            waitFrames = touches.Count;
        }

        /// <summary>type &lt;path&gt; &lt;text&gt;: the path is the longest start of the line that names an active object.</summary>
        static void TypeText(string rest)
        {
            // Tries prefixes from the longest, stopping only at the whole line or at a space: 'UI
            // Root/Name Input hello world' tries all of it, then 'UI Root/Name Input hello', then
            // 'UI Root/Name Input', which, if it names an object, gets 'hello world'.
            for (int i = rest.Length; i > 0; i--)
            {
                if (i < rest.Length && rest[i] != ' ')
                {
                    continue;
                }
                var go = Find(rest.Substring(0, i));
                if (go == null)
                {
                    continue;
                }
                // The first object found ends the search: if it has no input it is reported, and
                // shorter prefixes are not tried.
                var input = go.GetComponents<UIInput>().FirstOrDefault();
                if (input == null)
                {
                    Report("no input at " + rest.Substring(0, i));
                    return;
                }
                // As a person does: select the input, type, submit and leave it.
                UICamera.selectedObject = go;
                // The text is everything after the path's space; when the whole line is the path,
                // the input gets an empty value.
                input.value = i < rest.Length ? rest.Substring(i + 1) : "";
                input.Submit();
                UICamera.selectedObject = null;
                return;
            }
            // No prefix of the line names an active object.
            Report("no active object at the start of: " + rest);
        }

        /// <summary>Prints the active hierarchy, one object a line, indented, with the text of each visible label.</summary>
        static void PrintScreen()
        {
            var text = new StringBuilder();
            foreach (var root in Engine.RootObjects())
            {
                if (Shown(root))
                {
                    Print(root.transform, 0, text);
                }
            }
            // '--' closes each listing so a reader knows where it ends.
            text.Append("--");
            Console.WriteLine(text.ToString());
        }

        /// <summary>Active, and not hidden from the hierarchy.</summary>
        static bool Shown(GameObject go)
        {
            // PrintScreen and Print check this on each object, so an inactive or hidden object
            // hides everything under it.
            return go.activeInHierarchy && (go.hideFlags & HideFlags.HideInHierarchy) == 0;
        }

        static void Print(Transform t, int depth, StringBuilder text)
        {
            // Two spaces of indent per level: a root's child starts with two spaces, its
            // grandchild with four.
            text.Append(' ', depth * 2).Append(t.name);
            var label = t.gameObject.GetComponents<UILabel>().FirstOrDefault();
            // Only an object's first label is printed, and only when enabled with a final alpha
            // above zero, so faded labels are left out; line breaks are written as \n so each
            // object stays on one line.
            if (label != null && label.enabled && label.finalAlpha > 0f)
            {
                text.Append(" \"").Append((label.text ?? "").Replace("\n", "\\n")).Append('"');
            }
            // The engine's GUI texts on the object follow, each in brackets, with line breaks
            // written the same way.
            foreach (var gui in Engine.GuiTexts(t.gameObject))
            {
                text.Append(" [").Append(gui.Replace("\n", "\\n")).Append(']');
            }
            text.Append('\n');
            foreach (Transform child in t)
            {
                if (Shown(child.gameObject))
                {
                    Print(child, depth + 1, text);
                }
            }
        }

        static void Add(string className)
        {
            // The class is found by full name, as in the scene tables; Engine.AddObject is given
            // its simple name with it, so 'Home.HomeCtrl' passes 'HomeCtrl'.
            var t = FindComponentType(className);
            if (t == null)
            {
                Report("no component class named " + className);
                return;
            }
            Engine.AddObject(t.Name, t);
        }
    }
}
