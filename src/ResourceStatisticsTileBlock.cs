/*
 * A clickable tile showing one resource's icon, title and hourly gain, which reports clicks
 * together with the resource type it was built for. CreateControls fills the title and icon,
 * subscribes UpdateCount to the city manager's resource-change event and runs it once, so the
 * count appears before any event fires. Clean removes that subscription before the base cleanup.
 * PressStart and PressEnd switch the bound click-effect flag on and off.
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

public class ResourceStatisticsTileBlock : DynamicControl
{
    private readonly EZData.Property<string> _privateImageProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateTitleLabelProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateCountProperty = new EZData.Property<string>();

    private readonly EZData.Property<bool> _privateClickEffectEnableProperty = new EZData.Property<bool>();

    /// <summary>
    /// Set once in the constructor. It selects the title, the icon and the city resource entry that
    /// UpdateCount reads, and it is the argument passed to Clicked.
    /// </summary>
    private readonly Braredex.Vikings.Server.API.Dictionary.ResourceType _resourceType;

    public event ParameterHandler<Braredex.Vikings.Server.API.Dictionary.ResourceType> Clicked;

    public EZData.Property<string> ImageProperty { get { return _privateImageProperty; } }

    public string Image { get { return ImageProperty.GetValue(); } set { ImageProperty.SetValue(value); } }

    public EZData.Property<string> TitleLabelProperty { get { return _privateTitleLabelProperty; } }

    public string TitleLabel { get { return TitleLabelProperty.GetValue(); } set { TitleLabelProperty.SetValue(value); } }

    public EZData.Property<string> CountProperty { get { return _privateCountProperty; } }

    public string Count { get { return CountProperty.GetValue(); } set { CountProperty.SetValue(value); } }

    public EZData.Property<bool> ClickEffectEnableProperty { get { return _privateClickEffectEnableProperty; } }

    public bool ClickEffectEnable { get { return ClickEffectEnableProperty.GetValue(); } set { ClickEffectEnableProperty.SetValue(value); } }

    public ResourceStatisticsTileBlock(Braredex.Vikings.Server.API.Dictionary.ResourceType resourceType) : base("BuildingsPanel/Castle/StatisticItems/Economy/ResourceStatisticsTile")
    {
        _resourceType = resourceType;
    }

    public void Click()
    {
        SoundManager.Instance.PlaySoundByName("click_base", string.Empty);
        // Clicked is raised only when it has subscribers. The click sound plays either way.
        if (Clicked != null)
        {
            Clicked(_resourceType);
        }
    }

    public void PressStart()
    {
        ClickEffectEnable = true;
    }

    public void PressEnd()
    {
        ClickEffectEnable = false;
    }

    public override void Clean()
    {
        CoreBase.Game.CityManager.ResourcesChanged -= UpdateCount;
        base.Clean();
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        TitleLabel = ResourcesHelper.GetTitleText(_resourceType);
        Image = ResourcesHelper.GetIcon(_resourceType);

        CoreBase.Game.CityManager.ResourcesChanged += UpdateCount;
        UpdateCount();
    }

    private void UpdateCount()
    {
        int perHour = CoreBase.Game.User.CurrentCity.Resources[_resourceType].GainHour;
        // The formatted hourly gain is wrapped in a color tag chosen by its sign. A negative gain
        // such as -120 gets the first color, while zero or more gets the second. The closing [-]
        // ends the tag.
        Count = string.Format("[{0}]{1}[-]", perHour < 0 ? "b91d08" : "461e1a", string.Format(Language.Stronghold_Dialog.NumberPerHour, Helper.FormatNumberWithSeparator(perHour, ",", false)));
    }

}
