using System;
using UnityEngine;

/// <summary>
/// Asks whether to draw new rivals on the world map; the decide button closes the dialog and runs
/// the callback, the close button and the back key only close it.
/// </summary>
public class WorldMapRevivalChangeComfirm : UISceneNode
{
    public override UISceneAttributes Attributes { get { return UISceneAttributes.StrongDialog | UISceneAttributes.ButtonClose; } }

    private Action onDecide;

    public static void Show(Action onDecide)
    {
        UISceneManager.Instance.AddScreen(
            ResType.WORLD_MAP_REVIVAL_CHANGE_COMFIRM_DIALOG_PREFAB,
            new TransitionDialog(),
            Daughters.CategoryEnum.PreBattle,
            (GameObject go) => {
                go.GetComponent<WorldMapRevivalChangeComfirm>().onDecide = onDecide;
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
        if (callback != null)
        {
            callback();
        }
    }
}
