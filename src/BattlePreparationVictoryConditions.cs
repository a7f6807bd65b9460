using System.Collections.Generic;
using DataModel;
using UnityEngine;

/// <summary>
/// The win and lose conditions of a campaign level on the battle preparation screen, one label
/// each; labels with no condition are hidden.
/// </summary>
public class BattlePreparationVictoryConditions : MonoBehaviour
{
    [SerializeField] private BattleConditionLabel[] winConditionLabels;

    [SerializeField] private BattleConditionLabel[] loseConditionLabels;

    public void Setup(IList<ICampaignCondition> winConditions, IList<ICampaignCondition> loseConditions)
    {
        SetupLabels(winConditionLabels, winConditions);
        SetupLabels(loseConditionLabels, loseConditions);
    }

    private static void SetupLabels(BattleConditionLabel[] labels, IList<ICampaignCondition> conditions)
    {
        if (labels == null)
        {
            return;
        }
        for (int i = 0; i < labels.Length; i++)
        {
            bool has = conditions != null && i < conditions.Count;
            labels[i].Setup(has ? conditions[i].Description : string.Empty);
        }
    }
}
