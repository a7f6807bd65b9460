using Daughters;
using UnityEngine;

/// <summary>
/// The content of an alliance list screen: its title key, the prefab of its cells, and the message shown when
/// it is empty. Cells are spawned under the root when the list asks for them, filled by the subclass, and
/// given back when the list retires them.
/// </summary>
public abstract class AllianceContentProvide : JITContentProtocol
{
    private const string EmptyListNotificationPath = "Prefabs/Common/UI/EmptyListNotification";

    /// <summary>The index the list shows first.</summary>
    protected int startIndex;

    private readonly Transform root;
    private EmptyListNotification emptyNotification;

    protected AllianceContentProvide(Transform root, UIJITContent listView)
    {
        this.root = root;
        ListView = listView;
    }

    protected UIJITContent ListView { get; private set; }

    /// <summary>The dictionary key of the screen's title.</summary>
    public abstract string Name { get; }

    public abstract string CellPrefabPath { get; }

    /// <summary>The dictionary key of the message shown when the list is empty.</summary>
    protected abstract string ListEmptyKey { get; }

    /// <summary>Fills the cell for the index.</summary>
    protected abstract void CellAt(int index, GameObject cell);

    public override UIWidget CellAt(int index)
    {
        if (index < 0 || index >= Len)
        {
            return null;
        }
        GameObject cell = ResourceManager.Spawn(CellPrefabPath, root, CategoryEnum.Alliance, true);
        CellAt(index, cell);
        return cell.GetComponent<UIWidget>();
    }

    public override void Retire(UIWidget cell)
    {
        ResourceManager.Unspawn(cell.gameObject);
    }

    /// <summary>Shows the list from the start index, or the empty message when there is nothing in it.</summary>
    public void SetupListView()
    {
        ListView.proto = this;
        ListView.Populate(startIndex);
        bool empty = Len == 0;
        if (empty && emptyNotification == null)
        {
            emptyNotification = ResourceManager.Spawn(EmptyListNotificationPath, root, CategoryEnum.Alliance, false).GetComponent<EmptyListNotification>();
        }
        if (emptyNotification != null)
        {
            emptyNotification.gameObject.SetActive(empty);
            UIWidget rootWidget = root.GetComponentInParent<UIWidget>();
            if (empty && rootWidget != null)
            {
                emptyNotification.AdjustPositionAndDepth(rootWidget, ListEmptyKey);
            }
        }
    }
}
