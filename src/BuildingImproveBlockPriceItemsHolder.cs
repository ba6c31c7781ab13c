/*
 * Lays out one item-price widget per dictionary entry in a horizontal row. SetPrices must run
 * before RebuildItems, which clears every child and adds the widgets again. Widget clicks are
 * forwarded to OpenResource.
 */
using System.Collections.Generic;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class BuildingImproveBlockPriceItemsHolder : DynamicControl
{
    public EmptyHandler OpenResource;
    public bool ForAllianceCity;

    /// <summary>
    /// Keeps a reference to the caller's dictionary as given.
    /// </summary>
    protected Dictionary<int, long> _items;

    public BuildingImproveBlockPriceItemsHolder(string prefabName = "Blocks/ImprovePriceInfoHolder")
        : base(prefabName)
    {

        this._layoutType = LayoutType.Horizontal;
    }

    public void SetPrices(Dictionary<int, long> items)
    {
        this._items = items;
        this.RebuildItems();
    }

    protected virtual void RebuildItems()
    {
        this.CleanChilds();
        foreach (KeyValuePair<int, long> item in this._items)
        {
            this.AddPriceWidget(item.Key, item.Value);
        }
        this.Update();
    }
   
    protected void AddPriceWidget(int itemId, long value)
    {
        BuildingImproveBlockPriceItemWidget block = new BuildingImproveBlockPriceItemWidget(this.ForAllianceCity);
        block.OpenResourceHandler += this.OpenResourceHandler;
        block.SetValues(itemId, value);
        this.AddChild(block);
    }

    /// <summary>
    /// Nothing happens when no OpenResource handler is attached.
    /// </summary>
    public void OpenResourceHandler()
    {
        if (this.OpenResource != null)
        {
            this.OpenResource();
        }
    }
}
