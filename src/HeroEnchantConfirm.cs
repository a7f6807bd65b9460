/*
 * Opens as a dialog through the scene manager, whose callback runs Setup to fill in the hero's
 * name and level, the four resource costs and one spawned cell per item. The OK button clears the
 * stored callback and removes the screen before running that callback. Cancel and the back key
 * remove the screen without running it. Unspawning clears and returns each spawned cell, so a
 * reused screen starts with an empty grid.
 */
using System;
using System.Collections.Generic;
using Daughters;
using DataModel;
using UnityEngine;
using ResourceSet = DataModel.ResourceSet;

/// <summary>
/// Asks the player to confirm an enchant: the hero, the items it uses up and the resources it
/// costs. Only the positive button goes on with the enchant; either button closes the dialog.
/// </summary>
public class HeroEnchantConfirm : UISceneNode
{
    private const string PrefabPath = "Prefabs/HeroEnchant/HeroEnchantConfirm";
    private const string ItemPrefabPath = "Prefabs/HeroEnchant/HeroEnchantItem";

    [SerializeField] private UILabel heroName;
    [SerializeField] private UILabel heroLevel;
    [SerializeField] private UILabel woodCost;
    [SerializeField] private UILabel foodCost;
    [SerializeField] private UILabel goldCost;
    [SerializeField] private UILabel stoneCost;
    [SerializeField] private UISmartGrid itemGrid;

    /// <summary>
    /// Set in Setup and cleared in Close, so an OK tap after the dialog has closed finds null and
    /// runs nothing.
    /// </summary>
    private Action onConfirm;
    /// <summary>
    /// Keeps the spawned cells so that OnUnspawn can give them back to the resource manager.
    /// </summary>
    private readonly List<HeroEnhantItemCtrl> itemCells = new List<HeroEnhantItemCtrl>();

    public override UISceneAttributes Attributes
    {
        get { return UISceneAttributes.StrongDialog; }
    }

    public static void Show(Action onConfirm, IHero hero, ResourceSet cost, IList<IMyItem> items, UIAtlas itemAtlas)
    {
        UISceneManager.Instance.AddScreen(PrefabPath, new TransitionDialog(), CategoryEnum.Compose, go =>
        {
            go.GetComponent<HeroEnchantConfirm>().Setup(onConfirm, hero, cost, items, itemAtlas);
        });
    }

    private void Setup(Action onConfirm, IHero hero, ResourceSet cost, IList<IMyItem> items, UIAtlas itemAtlas)
    {
        this.onConfirm = onConfirm;
        heroName.text = hero.Name;
        heroLevel.text = hero.Level.ToString();
        woodCost.text = cost.Wood.ToString();
        foodCost.text = cost.Food.ToString();
        goldCost.text = cost.Gold.ToString();
        stoneCost.text = cost.Stone.ToString();

        // The prefab is reserved if it is already held, else loaded synchronously, so the Spawn
        // calls below can find it.
        if (!ResourceManager.ReserveIfContains(ItemPrefabPath))
        {
            ResourceManager.AddLoadRequest(ItemPrefabPath, PriorityEnum.Synchronous, LifeTimeEnum.OnLevelChange);
        }
        // One cell for each item the enchant uses, as the selected slots of the enchant view show
        // them.
        for (int index = 0; index < items.Count; index++)
        {
            var cell = ResourceManager.Spawn(ItemPrefabPath, itemGrid.transform, CategoryEnum.Compose, true).GetComponent<HeroEnhantItemCtrl>();
            cell.Init(index, true, null);
            // Each cell shows a count of 1, so two items of the same kind get two cells.
            cell.Setup(items[index].ItemMID, 1, itemAtlas);
            itemCells.Add(cell);
        }
        itemGrid.Reposition();
    }

    public void OnOkClick()
    {
        // The callback is copied first because Close sets the field to null.
        Action confirm = onConfirm;
        Close();
        if (confirm != null)
        {
            confirm();
        }
    }

    public void OnCancelClick()
    {
        Close();
    }

    public override void OnBackKey()
    {
        OnCancelClick();
    }

    public override void OnUnspawn()
    {
        foreach (var cell in itemCells)
        {
            cell.Clear();
            ResourceManager.Unspawn(cell.gameObject);
        }
        itemCells.Clear();
        base.OnUnspawn();
    }

    private void Close()
    {
        onConfirm = null;
        UISceneManager.Instance.RemoveScreen(false);
    }
}
