/// <summary>
/// Shows the current city hero's spell power as a bar fraction and a text value, with a title and
/// an info line that states the maximum taken from the common constants. CreateControls fills the
/// texts, calls UpdateData once and subscribes to HeroManager.HeroSpellPowerChanged, which reruns
/// UpdateData on each change. Clean removes that subscription. Each value lives in an EZData
/// property, exposed both as the property object and as a plain get/set wrapper over GetValue and
/// SetValue.
/// </summary>
public class HeroSpellPowerBarControl : DynamicControl
{
    public HeroSpellPowerBarControl(string prefabName = "Hero/HeroSpellPowerBarControl") : base(prefabName)
    {
    }

    private readonly EZData.Property<string> _privateCaptionProperty = new EZData.Property<string>();
    public EZData.Property<string> CaptionProperty { get { return _privateCaptionProperty; } }
    public string Caption { get { return CaptionProperty.GetValue(); } set { CaptionProperty.SetValue(value); } }

    private readonly EZData.Property<string> _privateProgressValueProperty = new EZData.Property<string>();
    public EZData.Property<string> ProgressValueProperty { get { return _privateProgressValueProperty; } }
    public string ProgressValue { get { return ProgressValueProperty.GetValue(); } set { ProgressValueProperty.SetValue(value); } }

    private readonly EZData.Property<float> _privateScrollValueProperty = new EZData.Property<float>();
    public EZData.Property<float> ScrollValueProperty { get { return _privateScrollValueProperty; } }
    public float ScrollValue { get { return ScrollValueProperty.GetValue(); } set { ScrollValueProperty.SetValue(value); } }

    private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();
    public EZData.Property<string> TitleProperty { get { return _privateTitleProperty; } }
    public string Title { get { return TitleProperty.GetValue(); } set { TitleProperty.SetValue(value); } }

    private readonly EZData.Property<string> _privateInfoTextProperty = new EZData.Property<string>();
    public EZData.Property<string> InfoTextProperty { get { return _privateInfoTextProperty; } }
    public string InfoText { get { return InfoTextProperty.GetValue(); } set { InfoTextProperty.SetValue(value); } }

    public override void Clean()
    {
        base.Clean();
        // Unsubscribing balances the += in CreateControls; without it the manager would keep
        // calling UpdateData on a cleaned control.
        CoreBase.Game.HeroManager.HeroSpellPowerChanged -= HeroSpellPowerChanged;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        Title = Language.PalaceWarrior_Dialog.EnergyOfHero;
        // The maximum is formatted with a comma separator and wrapped in bold and colour tags
        // before it is placed into the localized message.
        InfoText = string.Format(Language.Message.EnergyLevelIncreasedUnitsMeansArticlesTheEnergyHero, "[b][6B3005]" + Helper.FormatNumberWithSeparator(CoreBase.Game.Dictionary.Commons[Braredex.Vikings.Server.API.Dictionary.CommonConstants.MaxHeroSpellPower].Value, ",") + "[-][/b]");
        UpdateData();
        CoreBase.Game.HeroManager.HeroSpellPowerChanged += HeroSpellPowerChanged;
    }

    protected virtual void UpdateData()
    {
        var data = CoreBase.Game.User.CurrentCity.Hero;
        // The float cast avoids integer division: 300 of 1000 gives 0.3 rather than 0.
        ScrollValue = data.SpellPower/(float) data.SpellPowerMax;
        // Below the maximum the text reads current/max, e.g. 300/1000; once current reaches or
        // passes the maximum only the current number is shown.
        ProgressValue = data.SpellPower >= data.SpellPowerMax ? Helper.FormatNumberWithSeparator(data.SpellPower) : string.Format("{0}/{1}", Helper.FormatNumberWithSeparator(data.SpellPower), Helper.FormatNumberWithSeparator(data.SpellPowerMax));
    }

    private void HeroSpellPowerChanged()
    {
        UpdateData();
    }
}
