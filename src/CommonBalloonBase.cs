/*
 * Spawns a pooled speech-balloon popup made of two prefabs: a shared frame and a content prefab
 * chosen by balloon type. A static Show method spawns the frame at the parent's world position.
 * SetUp then spawns the content inside it, sizes the frame to match, and calls SetPosition to
 * choose the arrow and offset. The caller gets the content component, already Initialize'd with
 * the frame widget and parent, and each Show method then passes it its data through Setup.
 * prefabMaps is the shared registry, and any balloon type missing from it throws
 * NotImplementedException.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Daughters;

public class CommonBalloonBase : MonoBehaviour
{
    /// <summary>
    /// Top variants select the up-arrow sprite and a Top pivot, and Bottom variants select the
    /// down-arrow sprite and a Bottom pivot. The Left and Right variants place the arrow near one
    /// edge and shift the frame sideways to compensate.
    /// </summary>
    public enum ArrowDirection
    {
        Top,
        TopLeft,
        TopRight,

        Bottom,
        BottomLeft,
        BottomRight
    }

    private const string ArrowUpSpriteName = "bg-balloon-arrow-up";
    private const string ArrowDownSpriteName = "bg-balloon-arrow-down";

    [SerializeField]
    private UIWidget wrapperWidget;

    [SerializeField]
    private UIWidget fixPosWidget;

    [SerializeField]
    private UIWidget contentWidget;

    [SerializeField]
    private UIWidget arrowWidget;

    /// <summary>
    /// Margin kept between the content and the screen edge when GetDiffPositionX pushes the content
    /// back on screen.
    /// </summary>
    private readonly float paddingX = 16f;

    public UIWidget Widget
    {
        get { return this.wrapperWidget; }
    }

    /// <summary>
    /// Maps each supported balloon component type to its content prefab path. SetUp and
    /// GetPartsPrefabPathList both check it, so a new balloon type has to be registered here before
    /// it can be shown.
    /// </summary>
    private static IDictionary<System.Type, string> prefabMaps = new Dictionary<System.Type, string>()
    {
        { typeof(ItemBalloon), "Prefabs/Balloon/ItemBalloon" },
        { typeof(HeroSkillBalloon), "Prefabs/Balloon/HeroSkillBalloon" },
        { typeof(BattleUnitNameBalloon), "Prefabs/Balloon/UnitNameBalloon" },
        { typeof(BattleSkillBalloon), "Prefabs/Balloon/BattleSkillBalloon" }
    };

    /// <summary>
    /// Returns both resources that showing T spawns, in order: the shared frame prefab first, then
    /// T's content prefab.
    /// </summary>
    public static IList<string> GetPartsPrefabPathList<T>() where T : BalloonBase
    {
        var balloonType = typeof(T);
        if (!prefabMaps.ContainsKey(balloonType))
        {
            throw new System.NotImplementedException("this type balloon is not implement.");
        }
        return new List<string>(2)
        {
            "Prefabs/Balloon/CommonBalloonBase",
            prefabMaps[balloonType]
        };
    }

    /// <summary>
    /// Returns only the content prefab paths, not the shared frame path. Their order follows the
    /// dictionary's value enumeration.
    /// </summary>
    public static IList<string> GetAllPartsPrefabPathList()
    {
        var paths = new string[prefabMaps.Values.Count];
        prefabMaps.Values.CopyTo(paths, 0);
        return new List<string>(paths);
    }

    /// <summary>
    /// Throws before anything is spawned if T is unmapped. Otherwise it spawns the content prefab,
    /// positions the frame and returns the content's T component, which is null if that prefab
    /// lacks one.
    /// </summary>
    public T SetUp<T>(ArrowDirection direction, Vector3 offset, bool resetAnchor = true) where T : BalloonBase
    {
        var balloonType = typeof(T);
        if (!prefabMaps.ContainsKey(balloonType))
        {
            throw new System.NotImplementedException("this type balloon is not implement.");
        }
        var balloonContent = ResourceManager.Spawn(prefabMaps[balloonType], contentWidget.transform, Daughters.CategoryEnum.Common, true);
        var widget = balloonContent.GetComponent<UIWidget>();
        // The frame takes the content's size here, before SetPosition runs, because the arrow
        // shift and the screen-edge check both read wrapperWidget.width.
        this.wrapperWidget.width = widget.width;
        this.wrapperWidget.height = widget.height;
        // With resetAnchor, all four content edges anchor to contentWidget at zero offset, so the
        // content follows the sideways shift applied at the end of SetPosition. The unit-name and
        // battle-skill balloons pass false and keep the prefab's own anchors.
        if (resetAnchor)
        {
            var anchorList = new List<NGUIToolsAOE.AnchorSetting>()
            {
                new NGUIToolsAOE.AnchorSetting(contentWidget.transform, NGUIToolsAOE.AnchorSlot.Top, NGUIToolsAOE.AnchorValue.Top, 0),
                new NGUIToolsAOE.AnchorSetting(contentWidget.transform, NGUIToolsAOE.AnchorSlot.Bottom, NGUIToolsAOE.AnchorValue.Bottom, 0),
                new NGUIToolsAOE.AnchorSetting(contentWidget.transform, NGUIToolsAOE.AnchorSlot.Right, NGUIToolsAOE.AnchorValue.Right, 0),
                new NGUIToolsAOE.AnchorSetting(contentWidget.transform, NGUIToolsAOE.AnchorSlot.Left, NGUIToolsAOE.AnchorValue.Left, 0)
            };
            NGUIToolsAOE.SetAnchors(balloonContent.GetComponent<UIWidget>(), anchorList);
        }

        SetPosition(direction, offset);
        return balloonContent.GetComponent<T>();

    }

    private void SetPosition(
        ArrowDirection direction,
        Vector3 offset
    )
    {
        Vector3 adjustVector = Vector3.zero;
        var spriteName = string.Empty;
        List<NGUIToolsAOE.AnchorSetting> anchorList = null;
        // The starting position is captured first, so the caller's offset and the arrow shift are
        // each applied once, relative to where the frame was placed.
        Vector3 initVContentctor3 = wrapperWidget.transform.localPosition;

        switch (direction)
        {
            // The arrow is 24 units wide, from 12 left to 12 right of fixPosWidget's center. It is
            // 24 tall, from 11 below to 13 above fixPosWidget's top edge.
            case ArrowDirection.Top:
                wrapperWidget.pivot = UIWidget.Pivot.Top;
                spriteName = ArrowUpSpriteName;
                anchorList = new List<NGUIToolsAOE.AnchorSetting>()
                {
                    new NGUIToolsAOE.AnchorSetting(fixPosWidget.transform, NGUIToolsAOE.AnchorSlot.Top, NGUIToolsAOE.AnchorValue.Top, 13),
                    new NGUIToolsAOE.AnchorSetting(fixPosWidget.transform, NGUIToolsAOE.AnchorSlot.Bottom, NGUIToolsAOE.AnchorValue.Top, -11),
                    new NGUIToolsAOE.AnchorSetting(fixPosWidget.transform, NGUIToolsAOE.AnchorSlot.Right, NGUIToolsAOE.AnchorValue.Center, 12),
                    new NGUIToolsAOE.AnchorSetting(fixPosWidget.transform, NGUIToolsAOE.AnchorSlot.Left, NGUIToolsAOE.AnchorValue.Center, -12)
                };
                break;
            // The arrow spans 50 to 74 in from fixPosWidget's left edge, so its center is 62 in.
            // With a Top pivot the frame is centered on x, and the shift moves it right by half
            // its width minus 62. For a width of 300 the shift is 150 - 62 = 88, which moves the
            // left edge from 150 to 62 left of the start.
            case ArrowDirection.TopLeft:
                wrapperWidget.pivot = UIWidget.Pivot.Top;
                spriteName = ArrowUpSpriteName;
                anchorList = new List<NGUIToolsAOE.AnchorSetting>()
                {
                    new NGUIToolsAOE.AnchorSetting(fixPosWidget.transform, NGUIToolsAOE.AnchorSlot.Top, NGUIToolsAOE.AnchorValue.Top, 13),
                    new NGUIToolsAOE.AnchorSetting(fixPosWidget.transform, NGUIToolsAOE.AnchorSlot.Bottom, NGUIToolsAOE.AnchorValue.Top, -11),
                    new NGUIToolsAOE.AnchorSetting(fixPosWidget.transform, NGUIToolsAOE.AnchorSlot.Right, NGUIToolsAOE.AnchorValue.Left, 74),
                    new NGUIToolsAOE.AnchorSetting(fixPosWidget.transform, NGUIToolsAOE.AnchorSlot.Left, NGUIToolsAOE.AnchorValue.Left, 50)
                };
                adjustVector.x = ((float)(wrapperWidget.width) / 2f) - 62f;
                break;
            // Mirror of TopLeft: the arrow sits 50 to 74 in from the right edge. A width of 300
            // gives a shift of -88, moving the frame left.
            case ArrowDirection.TopRight:
                wrapperWidget.pivot = UIWidget.Pivot.Top;
                spriteName = ArrowUpSpriteName;
                anchorList = new List<NGUIToolsAOE.AnchorSetting>()
                {
                    new NGUIToolsAOE.AnchorSetting(fixPosWidget.transform, NGUIToolsAOE.AnchorSlot.Top, NGUIToolsAOE.AnchorValue.Top, 13),
                    new NGUIToolsAOE.AnchorSetting(fixPosWidget.transform, NGUIToolsAOE.AnchorSlot.Bottom, NGUIToolsAOE.AnchorValue.Top, -11),
                    new NGUIToolsAOE.AnchorSetting(fixPosWidget.transform, NGUIToolsAOE.AnchorSlot.Right, NGUIToolsAOE.AnchorValue.Right, -50),
                    new NGUIToolsAOE.AnchorSetting(fixPosWidget.transform, NGUIToolsAOE.AnchorSlot.Left, NGUIToolsAOE.AnchorValue.Right, -74)
                };
                adjustVector.x = -(float)(wrapperWidget.width) / 2f + 62f;
                break;
            // The down arrow is anchored around fixPosWidget's bottom edge, from 9 below it to 15
            // above it, and is horizontally centered as in Top.
            case ArrowDirection.Bottom:
                wrapperWidget.pivot = UIWidget.Pivot.Bottom;
                spriteName = ArrowDownSpriteName;
                anchorList = new List<NGUIToolsAOE.AnchorSetting>()
                {
                    new NGUIToolsAOE.AnchorSetting(fixPosWidget.transform, NGUIToolsAOE.AnchorSlot.Top, NGUIToolsAOE.AnchorValue.Bottom, 15),
                    new NGUIToolsAOE.AnchorSetting(fixPosWidget.transform, NGUIToolsAOE.AnchorSlot.Bottom, NGUIToolsAOE.AnchorValue.Bottom, -9),
                    new NGUIToolsAOE.AnchorSetting(fixPosWidget.transform, NGUIToolsAOE.AnchorSlot.Right, NGUIToolsAOE.AnchorValue.Center, 12),
                    new NGUIToolsAOE.AnchorSetting(fixPosWidget.transform, NGUIToolsAOE.AnchorSlot.Left, NGUIToolsAOE.AnchorValue.Center, -12)
                };
                break;
            // Same horizontal arrow placement and shift as TopLeft, but on the bottom edge.
            case ArrowDirection.BottomLeft:
                wrapperWidget.pivot = UIWidget.Pivot.Bottom;
                spriteName = ArrowDownSpriteName;
                anchorList = new List<NGUIToolsAOE.AnchorSetting>()
                {
                    new NGUIToolsAOE.AnchorSetting(fixPosWidget.transform, NGUIToolsAOE.AnchorSlot.Top, NGUIToolsAOE.AnchorValue.Bottom, 15),
                    new NGUIToolsAOE.AnchorSetting(fixPosWidget.transform, NGUIToolsAOE.AnchorSlot.Bottom, NGUIToolsAOE.AnchorValue.Bottom, -9),
                    new NGUIToolsAOE.AnchorSetting(fixPosWidget.transform, NGUIToolsAOE.AnchorSlot.Right, NGUIToolsAOE.AnchorValue.Left, 74),
                    new NGUIToolsAOE.AnchorSetting(fixPosWidget.transform, NGUIToolsAOE.AnchorSlot.Left, NGUIToolsAOE.AnchorValue.Left, 50)
                };
                adjustVector.x = ((float)(wrapperWidget.width) / 2f) - 62f;
                break;
            // Same horizontal arrow placement and shift as TopRight, but on the bottom edge.
            case ArrowDirection.BottomRight:
                wrapperWidget.pivot = UIWidget.Pivot.Bottom;
                spriteName = ArrowDownSpriteName;
                anchorList = new List<NGUIToolsAOE.AnchorSetting>()
                {
                    new NGUIToolsAOE.AnchorSetting(fixPosWidget.transform, NGUIToolsAOE.AnchorSlot.Top, NGUIToolsAOE.AnchorValue.Bottom, 15),
                    new NGUIToolsAOE.AnchorSetting(fixPosWidget.transform, NGUIToolsAOE.AnchorSlot.Bottom, NGUIToolsAOE.AnchorValue.Bottom, -9),
                    new NGUIToolsAOE.AnchorSetting(fixPosWidget.transform, NGUIToolsAOE.AnchorSlot.Right, NGUIToolsAOE.AnchorValue.Right, -50),
                    new NGUIToolsAOE.AnchorSetting(fixPosWidget.transform, NGUIToolsAOE.AnchorSlot.Left, NGUIToolsAOE.AnchorValue.Right, -74)
                };
                adjustVector.x = -(float)(wrapperWidget.width) / 2f + 62f;
                break;
        }

        arrowWidget.GetComponent<UISprite>().spriteName = spriteName;
        NGUIToolsAOE.SetAnchors(this.arrowWidget, anchorList);

        // Final frame position is the start, plus the caller's offset, plus the arrow shift.
        wrapperWidget.transform.localPosition = initVContentctor3 + offset + adjustVector;

        // 中身がはみ出さないように調整
        var vectorX = this.GetDiffPositionX();

        // The same value goes on both horizontal anchors, so the content slides sideways without
        // changing width. A positive value moves it right, and the cast to int drops any fraction.
        contentWidget.rightAnchor.absolute = (int)vectorX;
        contentWidget.leftAnchor.absolute = (int)vectorX;
    }

    /// <summary>
    /// Converts the frame's world position into UIRoot space and finds the frame's left and right
    /// edges by its half width. It compares them against a screen-sized box centered on the origin
    /// and scaled by pixelSizeAdjustment. Only x is tested, and the left edge is checked first, so
    /// if both edges overflow only the left one is corrected. For example, with screen width 1280
    /// at adjustment 1, the box runs from -640 to 640. A left edge at -700 gives (-640 + 700) + 16
    /// = 76, a right edge at 700 gives (640 - 700) - 16 = -76, and an edge that fits gives 0.
    /// </summary>
    private float GetDiffPositionX()
    {
        var root = NGUIToolsAOE.GetUIRoot().GetComponent<UIRoot>();
        var root_position = root.transform.InverseTransformPoint(transform.position);

        var width = this.wrapperWidget.width;
        var halfWidth = width / 2f;

        var left_position_x = root_position.x - halfWidth;
        var right_position_x = root_position.x + halfWidth;

        var pixelSizeAdjustment = root.pixelSizeAdjustment;
        var screen = new Vector2((float)Screen.width * pixelSizeAdjustment, (float)Screen.height * pixelSizeAdjustment);
        var bounds = new Bounds(Vector3.zero, screen);

        var result = 0f;

        if (!bounds.Contains(new Vector3(left_position_x, 0, 0)))
        {
            result = (bounds.min.x - left_position_x) + paddingX;
        }
        else if (!bounds.Contains(new Vector3(right_position_x, 0, 0)))
        {
            result = (bounds.max.x - right_position_x) - paddingX;
        }

        return result;
    }

    /// <summary>
    /// Spawns the frame under the UI root rather than under parent, so it only copies parent's
    /// position once and does not follow it afterwards. SetUp must run before Initialize, and the
    /// callers apply their data afterwards.
    /// </summary>
    private static T ShowBase<T>(Transform parent, ArrowDirection direction, Vector3 offset, bool resetAnchor = true) where T : BalloonBase
    {
        var balloonBasePoolObject = ResourceManager.Spawn("Prefabs/Balloon/CommonBalloonBase", NGUIToolsAOE.GetUIRoot().transform, Daughters.CategoryEnum.Common, true);

        balloonBasePoolObject.transform.position = parent.position;

        var balloonBase = balloonBasePoolObject.GetComponent<CommonBalloonBase>();
        var result = balloonBase.SetUp<T>(direction, offset, resetAnchor);
        result.Initialize(balloonBase.Widget, parent);
        return result;
    }

    /// <summary>
    /// Same as ShowBase, except the frame is spawned as a child of parent, so it stays in parent's
    /// hierarchy and moves with it.
    /// </summary>
    private static T ShowBaseOnParent<T>(Transform parent, ArrowDirection direction, Vector3 offset, bool resetAnchor = true) where T : BalloonBase
    {
        var balloonBasePoolObject = ResourceManager.Spawn("Prefabs/Balloon/CommonBalloonBase", parent.transform, Daughters.CategoryEnum.Common, true);

        balloonBasePoolObject.transform.position = parent.position;

        var balloonBase = balloonBasePoolObject.GetComponent<CommonBalloonBase>();
        var result = balloonBase.SetUp<T>(direction, offset, resetAnchor);
        result.Initialize(balloonBase.Widget, parent);
        return result;
    }

    /// <summary>
    /// Shows an item balloon with name, description and icon, using the content anchors reset by
    /// SetUp.
    /// </summary>
    public static ItemBalloon ShowItem(string name, string description, UIAtlas atlas, string spriteName, Transform parent, ArrowDirection direction, Vector3 offset)
    {
        var result = ShowBase<ItemBalloon>(parent, direction, offset);
        result.Setup(name, description, atlas, spriteName);
        return result;
    }

    /// <summary>
    /// Shows the skill balloon under the UI root.
    /// </summary>
    public static HeroSkillBalloon ShowHeroSkill(DataModel.Skill skill, Transform parent, ArrowDirection direction, Vector3 offset)
    {
        var result = ShowBase<HeroSkillBalloon>(parent, direction, offset);
        result.Setup(skill);
        return result;
    }

    /// <summary>
    /// Shows the skill balloon attached under parent instead of the UI root.
    /// </summary>
    public static HeroSkillBalloon ShowHeroSkillOnParent(DataModel.Skill skill, Transform parent, ArrowDirection direction, Vector3 offset)
    {
        var result = ShowBaseOnParent<HeroSkillBalloon>(parent, direction, offset);
        result.Setup(skill);
        return result;
    }

    /// <summary>
    /// Passes resetAnchor as false, so the unit-name content keeps its own prefab anchors.
    /// </summary>
    public static BattleUnitNameBalloon ShowUnitName(string unitName, Transform parent, ArrowDirection direction, Vector3 offset)
    {
        var result = ShowBase<BattleUnitNameBalloon>(parent, direction, offset, false);
        result.Setup(unitName);
        return result;
    }

    /// <summary>
    /// Also skips the anchor reset, and hands parent and offset on to Setup along with the hero
    /// model.
    /// </summary>
    public static BattleSkillBalloon ShowBattleSkill(BattleModel.BattleHeroModel heroModel, Transform parent, ArrowDirection direction, Vector3 offset)
    {
        var result = ShowBase<BattleSkillBalloon>(parent, direction, offset, false);
        result.Setup(heroModel, parent, offset);
        return result;
    }
}
