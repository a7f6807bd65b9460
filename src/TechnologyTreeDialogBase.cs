using DataModel;
using UnityEngine;

/// <summary>
/// A dialog of the technology tree, shown beside the icon of the technology it tells of.
/// </summary>
public class TechnologyTreeDialogBase : MonoBehaviour
{
    [SerializeField]
    protected UILabel nameLabel;
    [SerializeField]
    protected UILabel pointLabel;
    [SerializeField]
    protected UISprite lockedIcon;

    /// <summary>The technology's name followed by its level.</summary>
    public static string GetFullName(ITechnology tech)
    {
        return string.Format("{0} {1}", tech.Name, tech.Level);
    }

    /// <summary>
    /// Shows the technology's name, its civilization points and, while it can't be unlocked, the lock of its cell, and
    /// puts the dialog at its icon, yOffset higher.
    /// </summary>
    public virtual void SetDialogData(Transform techIconTransform, int yOffset, ITechnology tech)
    {
        if (nameLabel != null)
        {
            nameLabel.text = GetFullName(tech);
        }
        if (pointLabel != null)
        {
            pointLabel.text = tech.CivilizationPointToUnlock.ToString();
        }
        if (lockedIcon != null)
        {
            lockedIcon.spriteName = "img-tech-locked";
            lockedIcon.gameObject.SetActive(!tech.IsUnlocked && tech.UnlockStatus != TechnologyUnlockStatus.AVAILABLE);
        }
        transform.position = techIconTransform.position;
        transform.localPosition += new Vector3(0f, yOffset, 0f);
    }
}
