using System;
using System.Collections.Generic;
using Daughters;
using DataModel;
using Sisters;
using UnityEngine;

/// <summary>
/// The tree of one technology category: lays the category's grid out as cells, keeps the camera
/// over them and shows the dialog of the technology whose cell is tapped.
/// </summary>
public class TechnologyTreeCtrl : MonoBehaviour
{
    [SerializeField]
    private TechnologyTreeCameraCtrl cameraCtrl;

    [SerializeField]
    private Transform cellParent;

    private readonly List<TechnologyTreeCellBase> cells = new List<TechnologyTreeCellBase>();

    private UIEffectLoader effectLoader;
    private TechnologyTileMeshCategory category;
    private Transform dialogParent;
    private Action onUnlockableChanged;
    private TechnologyTreeCell selectedCell;
    private TechnologyTreeDialogBase dialog;

    private float? savedScale;
    private Vector3? savedPosition;

    public bool IsCategoryChangeAnimation { get; private set; }

    public bool IsUnlockAnimation { get; private set; }

    /// <summary>
    /// Builds the cells of the category's grid; with initCamera the camera is set over them at the
    /// saved view, if one was saved.
    /// </summary>
    public void Setup(UIEffectLoader loader, TechnologyTileMeshCategory category, Transform dialogParent, Action onUnlockableChanged, bool initCamera)
    {
        ClearCells();
        effectLoader = loader;
        this.category = category;
        this.dialogParent = dialogParent;
        this.onUnlockableChanged = onUnlockableChanged;

        ITechnologyGrid grid = Model.Instance.D.City.TechnologyTree.GetGrid(category);
        Vector2 offset = TechnologyTreeCellBase.CellOffset;
        foreach (var row in grid.Tiles)
        {
            foreach (var tile in row.Value)
            {
                string path = GetCellPrefab(tile.Value);
                if (path == null)
                {
                    continue;
                }
                TechnologyTreeCellBase cell = ResourceManager.Spawn(path, cellParent, CategoryEnum.Technology, true).GetComponent<TechnologyTreeCellBase>();
                cell.transform.localPosition = new Vector3(tile.Key * offset.x, -row.Key * offset.y, 0f);
                cell.Setup(tile.Value);
                TechnologyTreeCell techCell = cell as TechnologyTreeCell;
                if (techCell != null)
                {
                    techCell.OnClickAction = OnClickCell;
                }
                cells.Add(cell);
            }
        }

        if (initCamera)
        {
            Vector3 size = new Vector3(grid.Width * offset.x, grid.Heigth * offset.y, 0f);
            Vector3 center = new Vector3((size.x - offset.x) / 2f, -(size.y - offset.y) / 2f, 0f);
            cameraCtrl.SetUp(size, center, savedScale, savedPosition);
            savedScale = null;
            savedPosition = null;
        }
        onUnlockableChanged?.Invoke();
        UISceneManager.StopIndicator();
    }

    public void ChangeCategory(TechnologyTileMeshCategory category)
    {
        if (category == this.category)
        {
            return;
        }
        SetChangeCategoryAnim(unlockAnim: false, delegate
        {
            Setup(effectLoader, category, dialogParent, onUnlockableChanged, true);
        });
    }

    /// <summary>
    /// Runs the category change; while it runs the screen takes no tab or button presses.
    /// </summary>
    public void SetChangeCategoryAnim(bool unlockAnim, Action onChanged)
    {
        IsCategoryChangeAnimation = true;
        IsUnlockAnimation = unlockAnim;
        CloseDialog();
        onChanged?.Invoke();
        IsCategoryChangeAnimation = false;
        IsUnlockAnimation = false;
    }

    public void SaveCameraSettings()
    {
        savedScale = cameraCtrl.scale;
        savedPosition = cameraCtrl.position;
    }

    /// <summary>Puts the camera back at the saved view, or at the start view if none was saved.</summary>
    public void ResetCameraSettings()
    {
        cameraCtrl.InitCamera(savedScale, savedPosition);
    }

    /// <summary>Closes the open dialog; false if there was none.</summary>
    public bool OnBackKey()
    {
        return CloseDialog();
    }

    /// <summary>The technology whose cell is selected, or null.</summary>
    public object GetTarget()
    {
        return selectedCell != null && selectedCell.TechInfo != null ? selectedCell.TechInfo.Technology : null;
    }

    public void Dispose()
    {
        ClearCells();
        effectLoader = null;
        onUnlockableChanged = null;
    }

    private static string GetCellPrefab(ITechnologyGridTile tile)
    {
        ITechnology tech = tile.Technology;
        if (tech == null)
        {
            if (tile.Mesh == TechnologyTileMesh.EMPTY)
            {
                return null;
            }
            return tile.Mesh >= TechnologyTileMesh.I_ROOT_VERTICAL ? ResType.TECHNOLOGY_TREE_CELL_ROOT_PREFAB : ResType.TECHNOLOGY_TREE_CELL_BASE_PREFAB;
        }
        if (tech.IsAgeUnlockTechnology || tech.IsCampaignTechnology)
        {
            return ResType.TECHNOLOGY_TREE_CELL_AUTO_UNLOCK_PREFAB;
        }
        return tech.IsStrengthenTech ? ResType.TECHNOLOGY_TREE_CELL_STRENGTHEN_PREFAB : ResType.TECHNOLOGY_TREE_CELL_UPGRADE_PREFAB;
    }

    /// <summary>
    /// A tap selects the cell and shows its dialog (the unlocked dialog for a technology already had); a second tap on
    /// the selected cell of an unlockable technology unlocks it.
    /// </summary>
    private void OnClickCell(TechnologyTreeCell cell, Transform center, ITechnology tech)
    {
        TechnologyTreeCellClickUnlock unlockCell = cell as TechnologyTreeCellClickUnlock;
        if (cell == selectedCell && unlockCell != null && tech.UnlockStatus == TechnologyUnlockStatus.AVAILABLE)
        {
            UnlockCell(unlockCell, tech);
            return;
        }
        CloseDialog();
        selectedCell = cell;
        cell.Selected();
        string path = tech.IsUnlocked ? ResType.TECHNOLOGY_TREE_UNLOCK_DIALOG_PREFAB : ResType.TECHNOLOGY_TREE_DIALOG_PREFAB;
        dialog = ResourceManager.Spawn(path, dialogParent, CategoryEnum.Technology, true).GetComponent<TechnologyTreeDialogBase>();
        dialog.SetDialogData(center, (int)(TechnologyTreeCellBase.CellOffset.y / 2f), tech);
    }

    /// <summary>
    /// Unlocks the technology for its points and plays the cell's unlock; the tree is drawn again once it ends.
    /// </summary>
    private void UnlockCell(TechnologyTreeCellClickUnlock cell, ITechnology tech)
    {
        CloseDialog();
        tech.Unlock();
        GameObject header = UISceneManager.Instance.ResourcesUI.GetReplacementHeader();
        if (header != null)
        {
            header.GetComponent<TechnologyPointBar>().Show(category);
        }
        IsUnlockAnimation = true;
        cell.Unlock(effectLoader.GetResource(TechnologyTreeScreen.EfPaths[0]), delegate
        {
            IsUnlockAnimation = false;
            Setup(effectLoader, category, dialogParent, onUnlockableChanged, false);
        });
    }

    private bool CloseDialog()
    {
        if (selectedCell != null)
        {
            selectedCell.Unselected();
            selectedCell = null;
        }
        if (dialog == null)
        {
            return false;
        }
        ResourceManager.Unspawn(dialog.gameObject);
        dialog = null;
        return true;
    }

    private void ClearCells()
    {
        CloseDialog();
        foreach (TechnologyTreeCellBase cell in cells)
        {
            cell.Dispose();
            ResourceManager.Unspawn(cell.gameObject);
        }
        cells.Clear();
    }
}
