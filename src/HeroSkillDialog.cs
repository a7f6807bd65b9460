/*
 * Pops up a skill detail panel beside a tapped button. Show spawns the prefab under the UI root;
 * the layout step then reparents it to the button, enables the one arrow that points back at it
 * and offsets the panel, and the label step fills in the skill's numbers. The screen widget is
 * stretched over the whole UI root, and OnScreenClick unspawns the panel.
 */
using UnityEngine;
using DataModel;
using Daughters;

public class HeroSkillDialog : MonoBehaviour {
    /// <summary>
    /// Where the panel sits relative to the button; None shows no arrow and leaves the panel at the
    /// button's origin.
    /// </summary>
    public enum Position
    {
        None,
        TopLeft,
        Top,
        TopRight,
        BottomLeft,
        Bottom,
        BottomRight
    }

    [SerializeField] private UIWidget   screen;
    [SerializeField] private UISprite   frame;
    [SerializeField] private UISprite   arrowTopLeft;
    [SerializeField] private UISprite   arrowTop;
    [SerializeField] private UISprite   arrowTopRight;
    [SerializeField] private UISprite   arrowBottomLeft;
    [SerializeField] private UISprite   arrowBottom;
    [SerializeField] private UISprite   arrowBottomRight;
    [SerializeField] private UILabel    descriptLabel;
    [SerializeField] private UILabel    durationLabel;
    [SerializeField] private UILabel    chargesLabel;
    [SerializeField] private UILabel    cooldownLabel;

    public static void Show(Transform skillDetailBtn, Position pos, Skill skill)
    {
        GameObject go = ResourceManager.Spawn("Prefabs/Deck/SkillDetailPanel", NGUIToolsAOE.GetUIRoot().transform, CategoryEnum.Default, true);
        HeroSkillDialog dialog = go.GetComponent<HeroSkillDialog>();
        dialog.SetUpDialog(skillDetailBtn, pos, skill);
    }

    private void SetUpDialog(Transform parent, Position pos, Skill skill)
    {
        SetUpDialogLayout(parent, pos);
        SetupLabel(skill);
    }

    private void SetUpDialogLayout(Transform parent, Position pos)
    {
        // Each arrow sits on the side opposite the panel position, so a panel placed BottomRight
        // shows its top-left arrow toward the button.
        arrowTopLeft.enabled = (pos == Position.BottomRight);
        arrowTop.enabled = (pos == Position.Bottom);
        arrowTopRight.enabled = (pos == Position.BottomLeft);
        arrowBottomLeft.enabled = (pos == Position.TopRight);
        arrowBottom.enabled = (pos == Position.Top);
        arrowBottomRight.enabled = (pos == Position.TopLeft);
        SetPosition(parent, pos);
        screen.SetAnchor(NGUIToolsAOE.GetUIRoot(), 0, 0, 0, 0);
    }

    private void SetPosition(Transform parent, Position pos)
    {
        // Reparenting to the button makes the position set below relative to it; scale is reset to
        // one after the move.
        transform.parent = parent;
        transform.localScale = Vector3.one;

        // Stays 0 when the button has no UIWidget, so the panel is then placed by the arrow
        // offsets alone.
        int height = 0;
        UIWidget widget = parent.GetComponent<UIWidget>();
        if (widget != null)
        {
            height = widget.height;
        }
        // 適当に補正している
        float x = 0;
        // Corner positions shift the panel by the negated x of the visible arrow, e.g. an arrow at
        // x = -120 gives x = 120, bringing that arrow over the button's x origin; Top, Bottom and
        // None keep x at 0.
        switch (pos)
        {
            case Position.TopRight:
                x = -arrowBottomLeft.transform.localPosition.x;
                break;
            case Position.TopLeft:
                x = -arrowBottomRight.transform.localPosition.x;
                break;
            case Position.BottomRight:
                x = -arrowTopLeft.transform.localPosition.x;
                break;
            case Position.BottomLeft:
                x = -arrowTopRight.transform.localPosition.x;
                break;
        }
        float y = 0;
        switch (pos)
        {
            case Position.TopLeft:
            case Position.Top:
            case Position.TopRight:
                // Integer half of the button height is added, e.g. arrow y 80 and height 60 give y
                // = 110.
                y = arrowTop.transform.localPosition.y + (height / 2);
                break;
            case Position.BottomLeft:
            case Position.Bottom:
            case Position.BottomRight:
                y = arrowBottom.transform.localPosition.y + (- height / 2);
                break;
        }
        transform.localPosition = new Vector3(x, y, 0);
    }

    private void SetupLabel(Skill skill)
    {
        descriptLabel.text = skill.Description;
        // Times are rounded with Math.Round's default banker's rounding, so 2.5 shows as 2 and 3.5
        // as 4.
        durationLabel.text = string.Format(DMUtility.GetDicMappedString("HERO_DETAIL_SKILL_TIME"), (int)System.Math.Round(skill.SkillTime));
        chargesLabel.text = string.Format("{0}", skill.SkillCountLimit);
        cooldownLabel.text = string.Format(DMUtility.GetDicMappedString("HERO_DETAIL_SKILL_TIME"), (int)System.Math.Round(skill.SkillChargeTime));
        // Passive skills overwrite all three values set above.
        if(skill.SkillType == Sisters.HeroSkillType.passive)
        {
            durationLabel.text = DMUtility.GetDicMappedString("HERO_DETAIL_SKILL_TIME_CONSTANT");
            chargesLabel.text = "----";
            cooldownLabel.text = "----";
        }
    }

    public void OnScreenClick()
    {
        ResourceManager.Unspawn(gameObject);
    }
}
