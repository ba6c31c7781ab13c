/*
 * Builds an info dialog about a monster den location. InfoMonsterDenPanel stacks a caption, then a
 * modal background that holds spacers around an InfoMonsterDenBlock. The block fills its bindable
 * text properties in CreateControls from the "locationData" entry of its Data, and puts the
 * location's name for the current language into two of the localized strings. Its PreferableSize
 * getter measures three laid-out label widgets and passes their summed height to the size
 * controller before the base getter returns, so the size follows the text already set.
 */
using UnityEngine;

/// <summary>
/// Content block whose five text fields are each exposed twice: as an EZData property for binding,
/// and as a string wrapper that gets and sets through that property.
/// </summary>
internal class InfoMonsterDenBlock : DynamicControl
{
    public void CloseClick()
    {
        PanelManager.Back();
    }

    public InfoMonsterDenBlock()
        : base("World/MonsterDen/TextMonsterDenInfoBlock")
    {

    }

    #region Properties
    /// <summary>
    /// Every text field follows the same pattern: a readonly Property created once, a getter that
    /// returns it, and a string wrapper. The instance is never replaced, so anything holding the
    /// Property object keeps seeing later values.
    /// </summary>
    private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();
    public EZData.Property<string> TitleProperty
    {
        get { return _privateTitleProperty; }
    }

    public string Title
    {
        get { return TitleProperty.GetValue(); }
        set { TitleProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateTitleMaterialsProperty = new EZData.Property<string>();
    public EZData.Property<string> TitleMaterialsProperty
    {
        get { return _privateTitleMaterialsProperty; }
    }

    public string TitleMaterials
    {
        get { return TitleMaterialsProperty.GetValue(); }
        set { TitleMaterialsProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateDescriptionMaterialsProperty = new EZData.Property<string>();
    public EZData.Property<string> DescriptionMaterialsProperty
    {
        get { return _privateDescriptionMaterialsProperty; }
    }

    public string DescriptionMaterials
    {
        get { return DescriptionMaterialsProperty.GetValue(); }
        set { DescriptionMaterialsProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateDescriptionGoldProperty = new EZData.Property<string>();
    public EZData.Property<string> DescriptionGoldProperty
    {
        get { return _privateDescriptionGoldProperty; }
    }

    public string DescriptionGold
    {
        get { return DescriptionGoldProperty.GetValue(); }
        set { DescriptionGoldProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateTitleGoldProperty = new EZData.Property<string>();
    public EZData.Property<string> TitleGoldProperty
    {
        get { return _privateTitleGoldProperty; }
    }

    public string TitleGold
    {
        get { return TitleGoldProperty.GetValue(); }
        set { TitleGoldProperty.SetValue(value); }
    }

    #endregion

    protected override void CreateControls()
    {
        base.CreateControls();

        // Requires "locationData" in the control's Data. The name is read with the indexer for
        // LanguageInitializer.currentLang, with no presence check before it.
        var locationData = Data.Get<Data.LocationData>("locationData");
        var name = locationData.MonsterLocationNames[LanguageInitializer.currentLang];

        // Only Title and DescriptionGold go through string.Format, so only their templates take
        // the location name in a {0} slot. The three caption and description strings are assigned
        // unchanged.
        this.Title = string.Format(Language.Locations_Dialog.Invaders_Text_Part1, name);
        this.TitleMaterials = Language.Locations_Dialog.Invaders_Text_Caption1;
        this.DescriptionMaterials = Language.Locations_Dialog.Invaders_Text_Part2;
        this.TitleGold = Language.Locations_Dialog.Invaders_Text_Caption2;
        this.DescriptionGold = string.Format(Language.Locations_Dialog.Invaders_Text_Part3, name);
    }

    #region Sizing

    /// <summary>
    /// The height comes from content. For example, label heights of 40, 120.4 and 90.3 sum to
    /// 250.7, which is rounded to 251 and set as "height" before base.PreferableSize is returned.
    /// </summary>
    public override Point PreferableSize
    {
        get
        {
            var containerTransform = this.ContentTransform;

            // Children are looked up by name under ContentTransform, so renaming MonsterTitle,
            // Description1 or Description2 in the prefab breaks the measurement.
            var titleTransform = containerTransform.Find("MonsterTitle");
            var description1Transform = containerTransform.Find("Description1");
            var description2Transform = containerTransform.Find("Description2");

            // Bounds are computed relative to the container, and only their y size is used. Widths
            // and positions play no part in the result.
            var titleBounds = NGUIMath.CalculateRelativeWidgetBounds(containerTransform, titleTransform);
            var descriptionBounds1 = NGUIMath.CalculateRelativeWidgetBounds(containerTransform, description1Transform);
            var descriptionBounds2 = NGUIMath.CalculateRelativeWidgetBounds(containerTransform, description2Transform);

            this._preferableSizeController.SetParameter(
                "height",
                Mathf.RoundToInt(titleBounds.size.y + descriptionBounds1.size.y + descriptionBounds2.size.y));

            return base.PreferableSize;
        }
    }

    #endregion
}

/// <summary>
/// Dialog shell on the "EmptyDialogWithShading" template. Its pieces are registered one after
/// another through AddCompactControl.
/// </summary>
internal class InfoMonsterDenPanel : CompactDialog
{
    public InfoMonsterDenPanel()
        : base("EmptyDialogWithShading")
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // The caption is registered before the modal background, and the order of the
        // AddCompactControl calls is the order the pieces are added.
        AddCaptionControl();

        var modalBackground = this.AddChild(new ModalBackground());
        // Spacers of 17 before and 6 after frame the info block inside the modal background.
        AddCompactControl(modalBackground.AddChild(new VBorderSpacingControl(17)));
        AddCompactControl(modalBackground.AddChild(new InfoMonsterDenBlock()));
        AddCompactControl(modalBackground.AddChild(new VBorderSpacingControl(6)));
    }

    /// <summary>
    /// Virtual, so a subclass can register a different caption. The default uses the localized
    /// Attention message.
    /// </summary>
    protected virtual void AddCaptionControl()
    {
        AddCompactControl(this.AddChild(new DialogCaptionControl(Language.Message.Attention)));
    }
}
