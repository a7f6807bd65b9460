/*
 * Opens as a strong dialog over battle preparation. Once the prefab is spawned, Show's callback
 * runs Setup with the loot set from BattleRobService. Setup hooks the close button and writes the
 * four resource amounts. The close button and the back key both remove the top screen.
 */
using DataModel;
using UnityEngine;

/// <summary>
/// The raid's loot forecast, opened over the battle preparation screen: the resources that the
/// current raid target holds for the taking.
/// </summary>
public class BattleRobExpectUI : UISceneNode
{
    [SerializeField] private UILabel foodLabel;
    [SerializeField] private UILabel woodLabel;
    [SerializeField] private UILabel stoneLabel;
    [SerializeField] private UILabel goldLabel;
    [SerializeField] private UIButtonAOE closeButton;

    public override string Name { get { return "BattleRobExpectUI"; } }

    public override UISceneAttributes Attributes { get { return UISceneAttributes.StrongDialog; } }

    public static void Show()
    {
        UISceneManager.Instance.AddScreen(ResType.BATTLE_ROB_EXPECT_PREFAB, new TransitionDialog(), Daughters.CategoryEnum.PreBattle, go =>
        {
            go.GetComponent<BattleRobExpectUI>().Setup(Model.Instance.D.BattleRobService.GetLootResourceSet());
        });
    }

    public void OnClickClose()
    {
        UISceneManager.Instance.RemoveScreen();
    }

    public override void OnBackKey()
    {
        OnClickClose();
    }

    private void Setup(ResourceSet loot)
    {
        // The click handler is added in Setup, which runs once per spawned dialog from Show's
        // callback.
        EventDelegate.Add(closeButton.buttonEvent.onClick, OnClickClose);
        foodLabel.text = loot.Food.ToString();
        woodLabel.text = loot.Wood.ToString();
        stoneLabel.text = loot.Stone.ToString();
        goldLabel.text = loot.Gold.ToString();
    }
}
