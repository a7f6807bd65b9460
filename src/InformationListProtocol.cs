/*
 * Supplies cells for a list that builds rows on demand. Len reports the list size, CellAt spawns a
 * pooled InformationCell under listRoot and sets it up for that index and tab with the click
 * callback, and Retire returns the cell to the pool.
 */
using UnityEngine;
using System.Collections.Generic;
using Sisters;
using System;

public class InformationListProtocol : JITContentProtocol
{
    private GameObject listRoot;

    /// <summary>
    /// Held by reference, so changes to the caller's list change Len and what CellAt returns.
    /// </summary>
    private List<Information> informationList;

    private InformationTab.Type selectedTab;

    private Action<Information> callback;
    
    public InformationListProtocol(List<Information> informationList, InformationTab.Type selectedTab, GameObject listRoot, Action<Information> callback)
    {
        this.informationList = informationList;
        this.selectedTab = selectedTab;
        this.listRoot = listRoot;
        this.callback = callback;
    }
    
    public override int Len
    {
        get
        {
            return informationList.Count;
        }
    }
    
    public override UIWidget CellAt(int index)
    {
        // An index outside the list returns null instead of throwing.
        if(index < 0 || index >= informationList.Count)
        {
            return null;
        }
        
        GameObject cell = Daughters.ResourceManager.Spawn("Prefabs/Information/InformationCell", listRoot.transform, Daughters.CategoryEnum.Information, true);
        
        InformationCell cellComponent = cell.GetComponent<InformationCell>();
        cellComponent.Setup(informationList[index], selectedTab);
        cellComponent.OnCellClicked = callback;
        
        // The UIWidget is taken from the cell's root object, so the prefab needs one there.
        return cell.GetComponent<UIWidget>();
    }
    
    public override void Retire(UIWidget cell)
    {
        Daughters.ResourceManager.Unspawn(cell.gameObject);
    }
}
