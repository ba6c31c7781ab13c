/*
 * Defines an abstract upgrade panel, loaded from "Blocks/Improve" unless a subclass passes another
 * prefab. Everything the view shows is exposed as a bindable Property: improvement text, one price
 * string per resource, time, button texts, the donate price and icon, the CanImprove flag and the
 * competition bonus time. The three click methods are empty virtual hooks that subclasses can
 * override. ContentTransform resolves to the instance's "Table" child. GetPriceValue formats a
 * resource cost for the price strings and adds a color tag when the city cannot cover it.
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API;
using UnityEngine;

public abstract class ImproveBlock : BaseBlock
{
    /// <summary>
    /// The optional path lets a subclass reuse this property set with a different prefab.
    /// </summary>
    protected ImproveBlock(string prefabPath="Blocks/Improve"):
        base(prefabPath)
    {
            
    }

    private readonly Property<string> _privateImproveTextProperty = new Property<string>();
    public Property<string> ImproveTextProperty
    {
        get { return _privateImproveTextProperty;}
    }
    public string ImproveText
    {
        get { return ImproveTextProperty.GetValue(); }
        set { ImproveTextProperty.SetValue(value); }
    }
    
    /// <summary>
    /// Prices are stored as strings that are already formatted, such as those GetPriceValue
    /// returns, not as numbers.
    /// </summary>
    private readonly Property<string> _privateFoodPriceProperty = new Property<string>();
    public Property<string> FoodPriceProperty
    {
        get { return _privateFoodPriceProperty;}
    }
    public string FoodPrice
    {
        get { return FoodPriceProperty.GetValue(); }
        set { FoodPriceProperty.SetValue(value); }
    }
    
    private readonly Property<string> _privateWoodPriceProperty = new Property<string>();
    public Property<string> WoodPriceProperty
    {
        get { return _privateWoodPriceProperty;}
    }
    public string WoodPrice
    {
        get { return WoodPriceProperty.GetValue(); }
        set { WoodPriceProperty.SetValue(value); }
    }
    
    private readonly Property<string> _privateMetalPriceProperty = new Property<string>();
    public Property<string> MetalPriceProperty
    {
        get { return _privateMetalPriceProperty;}
    }
    public string MetalPrice
    {
        get { return MetalPriceProperty.GetValue(); }
        set { MetalPriceProperty.SetValue(value); }
    }
    
    private readonly Property<string> _privateStonePriceProperty = new Property<string>();
    public Property<string> StonePriceProperty
    {
        get { return _privateStonePriceProperty;}
    }
    public string StonePrice
    {
        get { return StonePriceProperty.GetValue(); }
        set { StonePriceProperty.SetValue(value); }
    }
    
    private readonly Property<string> _privateSilverPriceProperty = new Property<string>();
    public Property<string> SilverPriceProperty
    {
        get { return _privateSilverPriceProperty; }
    }
    public string SilverPrice
    {
        get { return SilverPriceProperty.GetValue(); }
        set { SilverPriceProperty.SetValue(value); }
    }
    
    private readonly Property<string> _privateLeftTextProperty = new Property<string>();
    public Property<string> LeftTextProperty
    {
        get { return _privateLeftTextProperty; }
    }
    public string LeftText
    {
        get { return LeftTextProperty.GetValue(); }
        set { LeftTextProperty.SetValue(value); }
    }

    private readonly Property<string> _privateImproveTimeProperty = new Property<string>();
    public Property<string> ImproveTimeProperty
    {
        get { return _privateImproveTimeProperty; }
    }
    public string ImproveTime
    {
        get { return ImproveTimeProperty.GetValue(); }
        set { ImproveTimeProperty.SetValue(value); }
    }
    
    private readonly Property<string> _privateImproveButtonTextProperty = new Property<string>();
    public Property<string> ImproveButtonTextProperty
    {
        get { return _privateImproveButtonTextProperty; }
    }
    public string ImproveButtonText
    {
        get { return ImproveButtonTextProperty.GetValue(); }
        set { ImproveButtonTextProperty.SetValue(value); }
    }
    
    private readonly Property<string> _privateRightTextProperty = new Property<string>();
    public Property<string> RightTextProperty
    {
        get { return _privateRightTextProperty; }
    }
    public string RightText
    {
        get { return RightTextProperty.GetValue(); }
        set { RightTextProperty.SetValue(value); }
    }
    
    private readonly Property<Texture2D> _privateDonateIconImageProperty = new Property<Texture2D>();
    public Property<Texture2D> DonateIconImageProperty
    {
        get { return _privateDonateIconImageProperty;}
    }
    public Texture2D DonateIconImage
    {
        get { return DonateIconImageProperty.GetValue(); }
        set { DonateIconImageProperty.SetValue(value); }
    }

    private readonly Property<string> _privateDonatePriceProperty = new Property<string>();
    public Property<string> DonatePriceProperty
    {
        get { return _privateDonatePriceProperty; }
    }
    public string DonatePrice
    {
        get { return DonatePriceProperty.GetValue(); }
        set { DonatePriceProperty.SetValue(value); }
    }
    
    private readonly Property<string> _privateDonateImproveButtonTextProperty = new Property<string>();
    public Property<string> DonateImproveButtonTextProperty
    {
        get { return _privateDonateImproveButtonTextProperty; }
    }
    public string DonateImproveButtonText
    {
        get { return DonateImproveButtonTextProperty.GetValue(); }
        set { DonateImproveButtonTextProperty.SetValue(value); }
    }
    
    /// <summary>
    /// Nothing in this class computes CanImprove; it is set from outside.
    /// </summary>
    private readonly Property<bool> _privateCanImproveProperty = new Property<bool>();
    public Property<bool> CanImproveProperty
    {
        get { return _privateCanImproveProperty; }
    }
    public bool CanImprove
    {
        get { return CanImproveProperty.GetValue(); }
        set { CanImproveProperty.SetValue(value); }
    }

    /// <summary>
    /// Holds a GameObject rather than a value, so code can reach the improve button's scene object
    /// through the same binding mechanism.
    /// </summary>
    private readonly Property<GameObject> _privateImproveButtonGameObjectProperty = new Property<GameObject>();
    public Property<GameObject> ImproveButtonGameObjectProperty
    {
        get { return _privateImproveButtonGameObjectProperty;}
    }
    public GameObject ImproveButtonGameObject
    {
        get { return ImproveButtonGameObjectProperty.GetValue(); }
        set { ImproveButtonGameObjectProperty.SetValue(value); }
    }
    
    /// <summary>
    /// This bool and the string in CompetitionBonusTimeValue are separate properties. Each one is
    /// set independently.
    /// </summary>
    private readonly Property<bool> _privateCompetitionBonusTimeProperty = new Property<bool>();
    public Property<bool> CompetitionBonusTimeProperty
    {
        get { return _privateCompetitionBonusTimeProperty;}
    }
    public bool CompetitionBonusTime
    {
        get { return CompetitionBonusTimeProperty.GetValue(); }
        set { CompetitionBonusTimeProperty.SetValue(value); }
    }
    
    private readonly Property<string> _privateCompetitionBonusTimeValueProperty = new Property<string>();
    public Property<string> CompetitionBonusTimeValueProperty
    {
        get { return _privateCompetitionBonusTimeValueProperty;}
    }
    public string CompetitionBonusTimeValue
    {
        get { return CompetitionBonusTimeValueProperty.GetValue(); }
        set { CompetitionBonusTimeValueProperty.SetValue(value); }
    }

    /// <summary>
    /// All three handlers are empty here, so the buttons do nothing unless a subclass overrides
    /// them.
    /// </summary>
    public virtual void ImproveClick() { }
    public virtual void PriceHolderClick() { }
    public virtual void DonateImproveClick() { }

    public override Transform ContentTransform
    {
        // The child is looked up by name on every access. Transform.Find returns null when the
        // instance has no child named "Table".
        get { return Instance.transform.Find("Table"); }
    }

    /// <summary>
    /// Formats a resource amount and colors it when the city holds less than that amount. Example:
    /// a count of 500 with 300 available returns the formatted 500 wrapped in [FF0000] and [-].
    /// With exactly 500 available it stays plain, because only a strictly larger count is marked.
    /// </summary>
    protected string GetPriceValue(Braredex.Vikings.Server.API.Dictionary.ResourceType type, long count, CityData city = null)
    {
        // Callers that price for the user's current city can leave the city out.
        if (city == null)
            city = CoreBase.Game.User.CurrentCity;

        // Negative counts are clamped to zero before formatting and comparison, so -5 is shown as
        // 0.
        if (count < 0)
            count = 0;

        var sResult = Helper.ConvertIntNumberToString(count);

        // Availability is looked up by resource type and city Id on every call.
        if (count > DataHelper.GetResourceCount(type, city.Id))
            sResult = string.Format("[FF0000]{0}[-]", sResult);

        return sResult;
    }
}
