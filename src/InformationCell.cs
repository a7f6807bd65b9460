/*
 * Shows one row of the information list. Setup fills the description and new badge, shows the
 * title only on the Management tab, and fills an elapsed-time label if one is assigned. A click
 * hides the badge and passes the stored entry to OnCellClicked. SetClickable toggles the button
 * taken from the same object in Awake.
 */
using UnityEngine;
using System;
using Sisters;
using Daughters;

public class InformationCell : MonoBehaviour
{
    [SerializeField]
    private UILabel titleLabel;

    [SerializeField]
    private UILabel timeLabel;

    [SerializeField]
    private GameObject timeIcon;

    [SerializeField]
    private UILabel descriptionLabel;

    [SerializeField]
    private GameObject newIcon;

    public Action<Information> OnCellClicked;

    private UIButtonAOE cellButton;

    private Information info;

    private void Awake()
    {
        cellButton = GetComponent<UIButtonAOE>();
    }
    
    public void Setup(Information info, InformationTab.Type viewingTab)
    {
        this.info = info;

        if(viewingTab == InformationTab.Type.Management)
        {
            titleLabel.text = info.title;
        }
        else
        {
            titleLabel.text = string.Empty;
        }

        descriptionLabel.text = info.details;
        newIcon.SetActive(info.is_new);

        if(timeLabel != null)
        {
            // Clamped to 0, so a creation time later than the clock yields 0 rather than a
            // negative span.
            long diff = System.Math.Max(DataModelImplements.G.Clock.Now - info.created_at, 0);
            timeLabel.text = TimeFormat.BeforeTime(diff);
        }
    }

    public void OnClickCell()
    {
        // Only the badge is hidden here; the entry's is_new value is left as it is.
        newIcon.SetActive(false);

        if(OnCellClicked != null)
        {
            OnCellClicked(info);
        }
    }

    public void SetClickable(bool active)
    {
        if(cellButton != null)
        {
            cellButton.isEnabled = active;
        }
    }
}
