using System;
using DataModel;
using UnityEngine;

/// <summary>
/// List cell for one owned item: its picture, name and amount; a click asks for the item's detail.
/// </summary>
public class ItemCell : JITContentCell
{
    [SerializeField]
    private UISprite thumbnail;

    [SerializeField]
    private UILabel nameLabel;

    [SerializeField]
    private UILabel amountLabel;

    private IMyItemBase item;

    public event Action<IMyItemBase> OnDetailCallback;

    public override int Index { get; set; }

    public void Setup(IMyItemBase item, UIAtlas atlas)
    {
        this.item = item;
        thumbnail.atlas = atlas;
        thumbnail.spriteName = item.Graphic;
        nameLabel.text = item.Name;
        amountLabel.text = string.Format("{0} / {1}", item.Amount, item.AmountLimit);
    }

    public void OnClick()
    {
        if (OnDetailCallback != null)
        {
            OnDetailCallback(item);
        }
    }
}
