/*
 * Shows the hero's level progress bar with the current level, the next level and an experience
 * fraction, taken from the current city's hero and the hero level table. CreateControls subscribes
 * to the hero manager's experience and level events, and both handlers rerun UpdateData. Clean
 * removes those subscriptions. The max-level flag feeds the preferable size, so a change of that
 * flag asks the parent panel to update.
 */
using Assets.Scripts;
using Data;
using EZData;

/// <summary>
/// Контрол, отображающий прогрессбар уровня героя
/// </summary>
public class HeroStatisticExpBarControl : HeroSpellPowerBarControl
{
    public HeroStatisticExpBarControl() : base("BuildingsPanel/Castle/StatisticItems/Hero/HeroStatisticExpBarControl")
    {

    }

    private readonly EZData.Property<bool> _privateIsMaxLevelProperty = new EZData.Property<bool>();

    public EZData.Property<bool> IsMaxLevelProperty { get { return _privateIsMaxLevelProperty; } }

    public bool IsMaxLevel {
        get {
            return IsMaxLevelProperty.GetValue();
        }
        set {
            // Returning early when the flag is unchanged keeps repeated data updates from touching
            // the parent panel. Only a real change calls ParentPanel.Update, because the
            // preferable size depends on this flag.
            if (value == IsMaxLevel) return;
            IsMaxLevelProperty.SetValue(value);
            if (ParentPanel != null) ParentPanel.Update();
        }
    }

    private readonly EZData.Property<int> _privateCurrentLevelValueProperty = new EZData.Property<int>();

    public EZData.Property<int> CurrentLevelValueProperty { get { return _privateCurrentLevelValueProperty; } }

    public int CurrentLevelValue {
        get {
            return CurrentLevelValueProperty.GetValue();
        }
        set {
            CurrentLevelValueProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<int> _privateNextLevelValueProperty = new EZData.Property<int>();

    public EZData.Property<int> NextLevelValueProperty { get { return _privateNextLevelValueProperty; } }

    public int NextLevelValue {
        get {
            return NextLevelValueProperty.GetValue();
        }
        set {
            NextLevelValueProperty.SetValue(value);
        }
    }

    public override Point PreferableSize {
        get {
            // The flag has to be pushed into the size controller before the base getter computes
            // the size. Otherwise the size would be computed from the previous flag value.
            _preferableSizeController.SetParameter("isMaxLevel", IsMaxLevel);
            return base.PreferableSize;
        }
    }

    #region Overrides of DynamicControl

    public override void Clean()
    {
        base.Clean();
        // Removes the handlers added in CreateControls. Without this, the hero manager would keep
        // calling UpdateData on a control that has already been cleaned.
        CoreBase.Game.HeroManager.HeroXpChanged -= HeroXpChangedHandler;
        CoreBase.Game.HeroManager.HeroLevelChanged -= HeroLevelChangedHandler;
    }

    #endregion

    protected override void CreateControls()
    {
        base.CreateControls();
        Title = Language.Stronghold_Statistics_AnyResourse_Screen.Level;

        CoreBase.Game.HeroManager.HeroXpChanged += HeroXpChangedHandler;
        CoreBase.Game.HeroManager.HeroLevelChanged += HeroLevelChangedHandler;
    }

    protected override void UpdateData()
    {
        Data.HeroData heroData = CoreBase.Game.User.CurrentCity.Hero;
        var heroDictionary = CoreBase.Game.Dictionary.HeroLevels;
        // The hero counts as maxed once its level reaches the number of entries in the level
        // table, for example level 30 with 30 entries.
        IsMaxLevel = heroData.Level >= heroDictionary.Count;
        CurrentLevelValue = heroData.Level;
        NextLevelValue = heroData.Level + 1;
        DictionaryInfo.HeroLevel level;
        // The target experience comes from the table entry for the next level. When no such entry
        // exists, the progress text is cleared and ScrollValue keeps whatever it held before.
        if (CoreBase.Game.Dictionary.HeroLevels.TryGetValue(heroData.Level + 1, out level))
        {
            ScrollValue = heroData.Xp / level.Xp;
            ProgressValue = string.Format("{0}/{1}", Helper.FormatNumberWithSeparator(heroData.Xp, ",", false), Helper.FormatNumberWithSeparator(level.Xp, ",", false));
        }
        else
        {
            ProgressValue = string.Empty;
        }
    }

    private void HeroXpChangedHandler()
    {
        UpdateData();
    }

    private void HeroLevelChangedHandler(int v)
    {
        UpdateData();
    }


}
