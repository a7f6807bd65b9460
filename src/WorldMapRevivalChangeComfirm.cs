using System;
using UnityEngine;

/// <summary>
/// Asks whether to draw new rivals on the world map and shows what it costs of each resource; the
/// decide button closes the dialog and runs the callback, or, when the change can't be paid, offers
/// the missing resources and runs it once they are bought. The close button and the back key only
/// close it.
/// </summary>
public class WorldMapRevivalChangeComfirm : UISceneNode
{
    public override UISceneAttributes Attributes { get { return UISceneAttributes.StrongDialog | UISceneAttributes.ButtonClose; } }

    [SerializeField]
    private UILabel costLabel;

    private Action onDecide;

    public static void Show(Action onDecide)
    {
        UISceneManager.Instance.AddScreen(
            ResType.WORLD_MAP_REVIVAL_CHANGE_COMFIRM_DIALOG_PREFAB,
            new TransitionDialog(),
            Daughters.CategoryEnum.PreBattle,
            (GameObject go) => {
                var dialog = go.GetComponent<WorldMapRevivalChangeComfirm>();
                dialog.onDecide = onDecide;
                dialog.costLabel.text = Model.Instance.D.BattleService.Cost.ToString();
            });
    }

    public void OnDecideClick()
    {
        if (Status != BasicUIState.Active)
        {
            return;
        }
        UISceneManager.Instance.RemoveScreen(false);
        var callback = onDecide;
        onDecide = null;
        if (callback == null)
        {
            return;
        }
        var battleService = Model.Instance.D.BattleService;
        int cost = battleService.Cost;
        if (!battleService.HaveEnoughChangeCost())
        {
            SimpleBuyingDialog.ShowResource(Home.Util.GetInsufficientResource(new DataModel.ResourceSet(cost, cost, cost, cost)), callback);
            return;
        }
        callback();
    }
}
