using System;
using System.Collections.Generic;
using DataModel;
using Sisters;

/// <summary>
/// Dialog of the alliance board where a member picks the resource to ask the others for; the
/// request is posted to the board and the new posts go to AfterResourceRequested.
/// </summary>
public class AllianceResourceRequestCtrl : UISceneNode
{
    public override UISceneAttributes Attributes { get { return UISceneAttributes.StrongDialog | UISceneAttributes.ButtonClose; } }

    /// <summary>Receives the board's posts once the request is on it.</summary>
    public Action<IList<AllianceBbs>> AfterResourceRequested;

    public void OnFoodClick() { Request(GameElementType.food); }

    public void OnWoodClick() { Request(GameElementType.wood); }

    public void OnStoneClick() { Request(GameElementType.stone); }

    public void OnGoldClick() { Request(GameElementType.gold); }

    private void Request(GameElementType resource)
    {
        if (Status != BasicUIState.Active)
        {
            return;
        }
        UISceneManager.StartIndicator();
        Model.Instance.D.AllianceService.SendBbsMessage(
            string.Empty,
            AllianceActivity.assist_request,
            resource,
            (bbsList) => {
                UISceneManager.StopIndicator();
                UISceneManager.Instance.RemoveScreen(false);
                if (AfterResourceRequested != null)
                {
                    AfterResourceRequested(bbsList);
                }
            },
            () => {
                UISceneManager.StopIndicator();
                UICommonDialog.Show(
                    string.Format(DMUtility.GetDicMappedString("ALLIANCE_ERROR_DIALOG_RESOURCE_REQUEST_AGAIN_DES"), TimeFormat.RemainTime(Model.Instance.D.AllianceService.GetAssistRequestCoolingDown())),
                    UICommonDialog.ButtonType.Positive,
                    (type) => {});
            },
            () => {
                UISceneManager.StopIndicator();
                AllianceProfileCtrl.OnNotInAlliance();
            },
            null, null, null);
    }
}
