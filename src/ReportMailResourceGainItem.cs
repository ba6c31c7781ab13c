/*
 * Builds one row of a mail report's resource-gain block. The constructor stores a resource type
 * and an amount string; when the control creates its children, InitResourceInfo fills the bindable
 * properties with an icon, a localized name and the amount. Food, Wood, Iron, Stone and Silver
 * each load a texture into Image. Any other type goes to the virtual UndefinedResourceHandler,
 * which switches the row to a named sprite path flagged by NotURLImage. Subclasses can override
 * either virtual method to change this mapping.
 */
using EZData;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;

public class ReportMailResourceGainItem : DynamicControl
{
    protected readonly ResourceType _resourceType;
    /// <summary>
    /// The amount is kept as a string and copied into Value unchanged, so no number formatting
    /// happens in this class.
    /// </summary>
    protected readonly string _value;

    /// <summary>
    /// Each Property field backs a public pair below. The plain property reads and writes through
    /// GetValue and SetValue on the same Property object, so both routes see the same value.
    /// </summary>
    private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
    private readonly Property<string> _privateNameProperty = new Property<string>();
    private readonly Property<string> _privateValueProperty = new Property<string>();
    private readonly Property<bool> _privateNotURLImageProperty = new Property<bool>();
    private readonly Property<string> _privateNotURLImagePathProperty = new Property<string>();

    public ReportMailResourceGainItem(ResourceType resourceType, string value) : base("Mail/Report/Block/ResourceGainItem")
    {
        _resourceType = resourceType;
        _value = value;
    }

    public Property<Texture2D> ImageProperty { get { return _privateImageProperty; } }
    public Texture2D Image
    {
        get { return ImageProperty.GetValue(); }
        set { ImageProperty.SetValue(value); }
    }

    public Property<string> NameProperty { get { return _privateNameProperty; } }
    public string Name
    {
        get { return NameProperty.GetValue(); }
        set { NameProperty.SetValue(value); }
    }

    public Property<string> ValueProperty { get { return _privateValueProperty; } }
    public string Value
    {
        get { return ValueProperty.GetValue(); }
        set { ValueProperty.SetValue(value); }
    }

    public Property<bool> NotURLImageProperty { get { return _privateNotURLImageProperty; } }
    public bool NotURLImage
    {
        get { return NotURLImageProperty.GetValue(); }
        set { NotURLImageProperty.SetValue(value); }
    }

    public Property<string> NotURLImagePathProperty { get { return _privateNotURLImagePathProperty; } }
    public string NotURLImagePath
    {
        get { return NotURLImagePathProperty.GetValue(); }
        set { NotURLImagePathProperty.SetValue(value); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // InitResourceInfo runs only after the base has created its controls, so an override can
        // rely on that setup being done.
        InitResourceInfo();
    }

    protected virtual void InitResourceInfo()
    {
        IsFlexibleWidth = true;

        // This is reset to false before the switch and only the default branch sets it true, so a
        // texture-based row never flags the sprite path.
        NotURLImage = false;
        switch (_resourceType)
        {
            case ResourceType.Food:
                SetImageFromResource(ImageProperty, "market/market_food");
                Name = Language.Common.Food;
                break;

            case ResourceType.Wood:
                SetImageFromResource(ImageProperty, "market/market_wood");
                Name = Language.Common.Wood;
                break;

            case ResourceType.Iron:
                SetImageFromResource(ImageProperty, "market/market_metal");
                Name = Language.Common.Metal;
                break;

            case ResourceType.Stone:
                SetImageFromResource(ImageProperty, "market/market_stone");
                Name = Language.Common.Stone;
                break;

            case ResourceType.Silver:
                SetImageFromResource(ImageProperty, "market/market_silver");
                Name = Language.Common.Silver;
                break;

            // Every resource type not listed above lands here, so the row shows the handler's
            // output unless a subclass overrides it.
            default:
                UndefinedResourceHandler(_resourceType);
                break;
        }

        // Value is assigned after the switch on every path, so an overridden handler still gets
        // the amount shown.
        Value = _value;
    }

    /// <summary>
    /// The default handler ignores its argument and never sets Image. It labels the row as gold and
    /// points NotURLImagePath at the "resource_gold" sprite.
    /// </summary>
    protected virtual void UndefinedResourceHandler(ResourceType resourceType)
    {
        NotURLImage = true;
        NotURLImagePath = "resource_gold";
        Name = Language.Common.Gold;
    }
}
