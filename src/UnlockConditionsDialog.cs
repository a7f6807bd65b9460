/*
 * Dialog listing a civilization's unlock conditions. Init stores the civilization and fills the
 * labels, and OK or the back key closes the dialog.
 */
using DataModel;
using System.Collections.Generic;
using UnityEngine;

public class UnlockConditionsDialog : UISceneNode
{
    [SerializeField] private List<UILabel> conditionLabels;
    private ICivilization civilization;

    public override UISceneAttributes Attributes
    {
        get
        {
            return UISceneAttributes.StrongDialog;
        }
    }

    public void Init(ICivilization civilization)
    {
        this.civilization = civilization;
        SetDisplayData();
    }

    public void OnOkButtonClicked()
    {
        UISceneManager.Instance.RemoveScreen(false);
    }

    public override void OnBackKey()
    {
        OnOkButtonClicked();
    }

    /// <summary>
    /// All labels are disabled first, then one label per condition is enabled in order and its text
    /// cleared. The list must hold at least as many labels as there are conditions, or the indexing
    /// throws.
    /// </summary>
    private void SetDisplayData()
    {
        foreach (UILabel label in conditionLabels)
        {
            label.enabled = false;
        }
        IList<IConditionCivilizationUnlock> conditions = civilization.ConditionsToUnock;
        for (int i = 0; i < conditions.Count; i++)
        {
            conditionLabels[i].enabled = true;
            conditionLabels[i].text = string.Empty;
        }
    }
}
