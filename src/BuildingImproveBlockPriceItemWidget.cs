/*
 * Shows one item requirement: the item's dictionary icon, an "x" count and the item name.
 * SetValues stores the item and amount and refreshes at once. The count turns to the shortage
 * colour when the user holds fewer of the item than required. The properties are the bindable
 * values the prefab reads.
 */
using EZData;
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

/// <summary>
/// Виджет вывода стоимости предмета
/// </summary>
public class BuildingImproveBlockPriceItemWidget : DynamicControl
{
    public EmptyHandler OpenResourceHandler;

    private bool _forAllianceCity;

    private int _itemId;
    private long _value;

    /// <summary>
    /// Property wrappers hold the bound values, and the plain properties below read and write
    /// through them.
    /// </summary>
    private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
    private readonly Property<string> _privateValueTextProperty = new Property<string>();
    private readonly Property<string> _privateCaptionTextProperty = new Property<string>();

    public BuildingImproveBlockPriceItemWidget(bool forAllianceCity = false)
        : base("Blocks/ImprovePriceItemInfoValue")
    {
        this._forAllianceCity = forAllianceCity;
    }

    public Property<Texture2D> ImageProperty
    {
        get { return this._privateImageProperty; }
    }

    public Texture2D Image
    {
        get { return this.ImageProperty.GetValue(); }
        set { this.ImageProperty.SetValue(value); }
    }

    public Property<string> ValueTextProperty
    {
        get { return this._privateValueTextProperty; }
    }

    public string ValueText
    {
        get { return this.ValueTextProperty.GetValue(); }
        set { this.ValueTextProperty.SetValue(value); }
    }

    public Property<string> CaptionTextProperty
    {
        get { return this._privateCaptionTextProperty; }
    }

    public string CaptionText
    {
        get { return this.CaptionTextProperty.GetValue(); }
        set { this.CaptionTextProperty.SetValue(value); }
    }

    /// <summary>
    /// Обработка нажатия на виджет
    /// </summary>
    public void OnClick()
    {
        
    }

    private void UpdateValue()
    {
        // The icon comes from the game dictionary entry for the item id, so the id must exist
        // there.
        this.SetImage(this.ImageProperty, CoreBase.Game.Dictionary.Items[this._itemId].IconURL);
        // A user who does not hold the item counts as holding 0.
        int itemCount = 0;
        if (DataHelper.GetUserItem(this._itemId) != null)
        {
            itemCount = DataHelper.GetUserItem(this._itemId).Count;
        }
        // For example, 5 required with 3 held shows "x5" in 960000; 3 held against 3 required
        // shows it in 6b3005. The caption always uses 6b3005.
        this.ValueText = string.Format("[{1}]{0}[-]", "x" + Helper.ConvertIntNumberToString(this._value), (this._value > itemCount) ? "960000" : "6b3005");
        this.CaptionText = string.Format("[{1}]{0}[-]", Language.Items.Name[this._itemId], "6b3005");
    }

    /// <summary>
    /// Задать параметры отображения виджета
    /// </summary>
    /// <param name="itemId">Id предмета</param>
    /// <param name="value">Количество ресурса</param>
    public void SetValues(int itemId,long value)
    {
        // Both fields must be set before UpdateValue reads them, so the widget renders correctly
        // as soon as this returns.
        this._itemId = itemId;
        this._value = value;
        this.UpdateValue();
    }

    public override void Clean()
    {
        base.Clean();
    }
}
