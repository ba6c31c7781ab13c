/*
 * Defines an abstract description panel for buildings and research entries. It loads from a
 * caller-supplied prefab, or from "Blocks/Description" when none is given. The constructor only
 * records whether the panel is for research. CreateControls then sets the layout: description
 * position, the building and unit flags, RoundVisible and the icon size. The remaining values are
 * bindable Property objects that subclasses or bindings fill with images, texts, and lock and
 * visibility state.
 */
using EZData;
using Veltelix;
using UnityEngine;

public abstract class DescriptionBlock : BaseBlock
{
    /// <summary>
    /// Set once by the constructor and read in CreateControls. It decides both RoundVisible and
    /// which icon size constant applies.
    /// </summary>
    private bool _isResearch;

    protected DescriptionBlock(string prefab = null, bool isResearch = false)
        : base(!string.IsNullOrEmpty(prefab) ? prefab : "Blocks/Description")
    {
        _isResearch = isResearch;
    }
    
    /// <summary>
    /// Calls the base first and then assigns the layout values, so these assignments override
    /// whatever the base leaves in them.
    /// </summary>
    protected override void CreateControls()
    {

        base.CreateControls();
        // The constant is cast explicitly because DescriptionPosProperty stores a Vector3.
        DescriptionPos = (Vector3) Veltelix.DescriptionBlockConst.DescriptionPos;

        // Every instance starts marked as a building and not a unit. A subclass that shows
        // something else has to change these flags after calling this method.
        IsBuilding = true;
        IsUnit = false;

        RoundVisible = _isResearch;

        // Research panels use ResearchIconSize and all other panels use IconSize. In both cases X
        // feeds IconWidth and Y feeds IconHeight.
        if (_isResearch)
        {
            IconHeight = Veltelix.DescriptionBlockConst.ResearchIconSize.Y;
            IconWidth = Veltelix.DescriptionBlockConst.ResearchIconSize.X;
        }
        else
        {
            IconHeight = Veltelix.DescriptionBlockConst.IconSize.Y;
            IconWidth = Veltelix.DescriptionBlockConst.IconSize.X;
        }
    }
    
    /// <summary>
    /// These Property fields are created by field initializers, which C# runs before any
    /// constructor body or base constructor. CreateControls and subclasses can therefore assign
    /// values through them right away.
    /// </summary>
    private readonly Property<bool> _privateRoundVisibleProperty = new Property<bool>();
    public Property<bool> RoundVisibleProperty
    {
        get { return _privateRoundVisibleProperty;}
    }
    public bool RoundVisible
    {
        get { return RoundVisibleProperty.GetValue(); }
        set { RoundVisibleProperty.SetValue(value); }
    }
    
    private readonly Property<Texture2D> _privateBuildingImageProperty = new Property<Texture2D>();
    public Property<Texture2D> BuildingImageProperty
    {
        get { return _privateBuildingImageProperty;}
    }
    public Texture2D BuildingImage
    {
        get { return BuildingImageProperty.GetValue(); }
        set { BuildingImageProperty.SetValue(value); }
    }
    
    private readonly Property<string> _privateDescriptionProperty = new Property<string>();
    public Property<string> DescriptionProperty
    {
        get { return _privateDescriptionProperty;}
    }
    public string Description
    {
        get { return DescriptionProperty.GetValue(); }
        set { DescriptionProperty.SetValue(value); }
    }
    
    private readonly Property<string> _privateAdditionalInfoProperty = new Property<string>();
    public Property<string> AdditionalInfoProperty
    {
        get { return _privateAdditionalInfoProperty;}
    }
    public string AdditionalInfo
    {
        get { return AdditionalInfoProperty.GetValue(); }
        set { AdditionalInfoProperty.SetValue(value); }
    }
    
    private readonly Property<bool> _privateIsLockProperty = new Property<bool>();
    public Property<bool> IsLockProperty
    {
        get { return _privateIsLockProperty;}
    }
    public bool IsLock
    {
        get { return IsLockProperty.GetValue(); }
        set { IsLockProperty.SetValue(value); }
    }
    
    private readonly Property<bool> _privateIsBottomDecorVisibleProperty = new Property<bool>();
    public Property<bool> IsBottomDecorVisibleProperty
    {
        get { return _privateIsBottomDecorVisibleProperty; }
    }
    /// <summary>
    /// The plain property is named IsDecorVisible but wraps IsBottomDecorVisibleProperty. Bindings
    /// have to use the longer name.
    /// </summary>
    public bool IsDecorVisible
    {
        get { return IsBottomDecorVisibleProperty.GetValue(); }
        set { IsBottomDecorVisibleProperty.SetValue(value); }
    }
    
    private readonly Property<bool> _privateIsBuildingProperty = new Property<bool>();
    public Property<bool> IsBuildingProperty
    {
        get { return _privateIsBuildingProperty;}
    }
    public bool IsBuilding
    {
        get { return IsBuildingProperty.GetValue(); }
        set { IsBuildingProperty.SetValue(value); }
    }
    
    private readonly Property<bool> _privateIsUnitProperty = new Property<bool>();
    public Property<bool> IsUnitProperty
    {
        get { return _privateIsUnitProperty;}
    }
    public bool IsUnit
    {
        get { return IsUnitProperty.GetValue(); }
        set { IsUnitProperty.SetValue(value); }
    }
    
    private readonly Property<bool> _privateIsResearchProperty = new Property<bool>();
    public Property<bool> IsResearchProperty
    {
        get { return _privateIsResearchProperty;}
    }
    public bool IsResearch
    {
        get { return IsResearchProperty.GetValue(); }
        set { IsResearchProperty.SetValue(value); }
    }
    
    private readonly Property<bool> _privateAdditionalInfoVisibilityProperty = new Property<bool>();
    public Property<bool> AdditionalInfoVisibilityProperty
    {
        get { return _privateAdditionalInfoVisibilityProperty;}
    }
    public bool AdditionalInfoVisibility
    {
        get { return AdditionalInfoVisibilityProperty.GetValue(); }
        set { AdditionalInfoVisibilityProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateCircleVisibleProperty = new Property<bool>();
    public Property<bool> CircleVisibleProperty
    {
        get { return _privateCircleVisibleProperty; }
    }
    public bool CircleVisible
    {
        get { return CircleVisibleProperty.GetValue(); }
        set { CircleVisibleProperty.SetValue(value); }
    }

    /// <summary>
    /// The icon dimensions are integers copied from the size constants in CreateControls.
    /// </summary>
    private readonly Property<int> _privateIconWidthProperty = new Property<int>();
    public Property<int> IconWidthProperty
    {
        get { return _privateIconWidthProperty; }
    }
    public int IconWidth
    {
        get { return IconWidthProperty.GetValue(); }
        set { IconWidthProperty.SetValue(value); }
    }

    private readonly Property<int> _privateIconHeightProperty = new Property<int>();
    public Property<int> IconHeightProperty
    {
        get { return _privateIconHeightProperty; }
    }
    public int IconHeight
    {
        get { return IconHeightProperty.GetValue(); }
        set { IconHeightProperty.SetValue(value); }
    }

    private readonly Property<Vector3> _privateDescriptionPosProperty=new Property<Vector3>();
    public Property<Vector3> DescriptionPosProperty
    {
        get { return _privateDescriptionPosProperty; }
    }
    public Vector3 DescriptionPos
    {
        get { return DescriptionPosProperty.GetValue(); }
        set { DescriptionPosProperty.SetValue(value); }
    }
}
