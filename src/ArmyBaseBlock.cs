/*
 * Abstract UI block that shows one army: a hero area on top and the army's units below in centred
 * rows of up to five, plus a formatted total. Subclasses supply the data through the abstract
 * properties, and CreateControls reads them through UpdateHero and UpdateUnits, pushing the
 * results into the bindable Property fields. Clicking the block plays a sound. For the player's
 * own march it opens the palace building panel; for anyone else it requests that user's statistics
 * and opens the enemy player panel on the hero tab when the answer arrives. Clean detaches the
 * statistics handler, so an answer that arrives after cleanup opens nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EZData;
using UnityEngine;
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using Math = System.Math;

public abstract class ArmyBaseBlock : DynamicControl
{
    /// <summary>
    /// Counter style passed to every ArmyUnit built in UpdateUnits. This class never assigns it, so
    /// it stays Default unless a subclass sets it.
    /// </summary>
    protected ArmyUnit.UnitCounterType _counterType;

    /// <summary>
    /// Resolved again on every PreferableSize read. When resolution gives null, the base size is
    /// used instead.
    /// </summary>
    private IArmyBaseBlockHelper _helper;

    private readonly Property<int> _privateHeroBlockHeightProperty = new Property<int>();
    public Property<int> HeroBlockHeightProperty
    {
        get { return _privateHeroBlockHeightProperty; }
    }


    public int HeroBlockHeight
    {
        get { return HeroBlockHeightProperty.GetValue(); }
        set { HeroBlockHeightProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateHeroVisibleProperty = new Property<bool>();
    public Property<bool> HeroVisibleProperty
    {
        get { return _privateHeroVisibleProperty; }
    }
    /// <summary>
    /// Setting this also sets HeroBlockHeight to 301 with a hero and 154 without. HeroBlockVisible
    /// recomputes the height as well, so whichever setter runs last decides it. UpdateHero sets
    /// HeroVisible first, so its final height comes from HeroBlockVisible.
    /// </summary>
    public bool HeroVisible
    {
        get { return HeroVisibleProperty.GetValue(); }
        set
        {
            HeroVisibleProperty.SetValue(value);
            HeroBlockHeight = value ? 301 : 154;
        }
    }

    private readonly Property<bool> _privatemarchWithHeroProperty = new Property<bool>();
    public Property<bool> marchWithHeroProperty
    {
        get { return _privatemarchWithHeroProperty; }
    }
    /// <summary>
    /// Backed by marchWithHeroProperty. Setting false collapses the hero area to height 0. Setting
    /// true restores the height HeroVisible gives, for example 301 when HeroVisible is true.
    /// </summary>
    public bool HeroBlockVisible
    {
        get { return marchWithHeroProperty.GetValue(); }
        set
        {
            marchWithHeroProperty.SetValue(value);
            HeroBlockHeight = value ? (HeroVisible ? 301 : 154) : 0;
        }
    }

	private readonly Property<string> _privateNoHeroTextProperty = new Property<string>();
	public Property<string> NoHeroTextProperty
	{
		get { return _privateNoHeroTextProperty; }
	}
	public string NoHeroText
	{
		get { return NoHeroTextProperty.GetValue(); }
		set { NoHeroTextProperty.SetValue(value); }
	}

	private readonly Property<string> _privateHeroNameProperty = new Property<string>();
	public Property<string> HeroNameProperty
    {
        get { return _privateHeroNameProperty; }
    }
    public string HeroName
    {
        get { return HeroNameProperty.GetValue(); }
        set { HeroNameProperty.SetValue(value); }
    }

    private readonly Property<int> _privateHeroLevelProperty = new Property<int>();
    public Property<int> HeroLevelProperty
    {
        get { return _privateHeroLevelProperty; }
    }
    public int HeroLevel
    {
        get { return HeroLevelProperty.GetValue(); }
        set { HeroLevelProperty.SetValue(value); }
    }

    private readonly Property<Texture2D> _privateHeroImageProperty = new Property<Texture2D>();
    public Property<Texture2D> HeroImageProperty
    {
        get { return _privateHeroImageProperty; }
    }
    public Texture2D HeroImage
    {
        get { return HeroImageProperty.GetValue(); }
        set { HeroImageProperty.SetValue(value); }
    }

    private readonly Property<string> _privateUnitCountProperty = new Property<string>();
    public Property<string> UnitCountProperty
    {
        get { return _privateUnitCountProperty; }
    }
    public string UnitCount
    {
        get { return UnitCountProperty.GetValue(); }
        set { UnitCountProperty.SetValue(value); }
    }

    private readonly Property<string> _privateArmyTitleTextProperty = new Property<string>();
    public Property<string> ArmyTitleTextProperty
    {
        get { return _privateArmyTitleTextProperty; }
    }
    public string ArmyTitleText
    {
        get { return ArmyTitleTextProperty.GetValue(); }
        set { ArmyTitleTextProperty.SetValue(value); }
    }

    private readonly Property<string> _privateArmyCountTextProperty = new Property<string>();
    public Property<string> ArmyCountTextProperty
    {
        get { return _privateArmyCountTextProperty; }
    }
    public string ArmyCountText
    {
        get { return ArmyCountTextProperty.GetValue(); }
        set { ArmyCountTextProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();
    public Property<bool> ClickEffectEnableProperty
    {
        get { return _privateClickEffectEnableProperty; }
    }
    public bool ClickEffectEnable
    {
        get { return ClickEffectEnableProperty.GetValue(); }
        set { ClickEffectEnableProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateFantomVisibleProperty = new Property<bool>();
    public Property<bool> FantomVisibleProperty
    {
        get { return _privateFantomVisibleProperty; }
    }
    public bool FantomVisible
    {
        get { return FantomVisibleProperty.GetValue(); }
        set { FantomVisibleProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateHeroIconVisibleProperty = new Property<bool>();
    public Property<bool> HeroIconVisibleProperty
    {
        get { return _privateHeroIconVisibleProperty; }
    }
    public bool HeroIconVisible
    {
        get { return HeroIconVisibleProperty.GetValue(); }
        set { HeroIconVisibleProperty.SetValue(value); }
    }


    /// <summary>
    /// A null or empty prefab falls back to the common ArmyBaseBlock prefab.
    /// </summary>
    protected ArmyBaseBlock(string prefab = "")
        : base(string.IsNullOrEmpty(prefab) ? "Common/ArmyBaseBlock" : prefab)
    {
    }

    public void PressStart()
    {
       ClickEffectEnable = true;
    }

    public void PressEnd()
    {
       ClickEffectEnable = false;
    }

    /// <summary>
    /// Own marches go to the palace panel. For other users only a statistics request is sent here;
    /// the panel opens later, in EnemyManager_StatisticReceived.
    /// </summary>
    public void Click()
    {
        SoundManager.Instance.PlaySoundByName("click_base");

        if (IsMyMarch)
        {
            ShowMyHero();
        }
        else
        {
            ShowUserHero(UserId);
        }
    }

    public override Transform ContentTransform
    {
        get { return Instance.transform.Find("units/content"); }
    }

    /// <summary>
    /// Written into Data under "fraction" by CreateControls; 0 unless a subclass overrides it.
    /// </summary>
    protected virtual int Fraction
    {
        get { return 0; }
    }

    public override Point PreferableSize
    {
        get
        {
            _helper = IoCSetup.Resolve<IArmyBaseBlockHelper>();
            if (_helper == null) return base.PreferableSize;

            return _helper.GetPreferableSize(this);
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        
        // The fraction is stored before the hero and units are built.
        Data.Set("fraction", Fraction);

        UpdateHero();
        UpdateUnits();

        // The titles are always the reinforcement texts, so a subclass that wants other titles has
        // to set them after this base call.
        ArmyTitleText = Language.Embassy_Dialog.MembersOfReinforcement;
        ArmyCountText = Language.Embassy_Dialog.ForcesInReinforcements;
    }

    protected abstract bool CanShowHero { get; }
    protected abstract HeroData Hero { get; }
    protected abstract BaseData ArmyData { get; }
	protected abstract int FantomId { get; }
    protected abstract int UnitsCount { get; }
    protected abstract List<UnitData> Units { get; }
    protected abstract bool IsMyMarch { get; }
    protected abstract int UserId { get; }

    /// <summary>
    /// True when the block's UserId is the logged-in user, even if IsMyMarch is false. UpdateHero
    /// uses it to allow the phantom check for the user's own reinforcements.
    /// </summary>
    protected bool IsMyWonderReinforce
    {
        get { return CoreBase.Game.User.Id == UserId; }
    }

    protected void UpdateHero()
    {
        // The hero shows only when it is allowed and present. HeroBlockVisible = true then settles
        // the height at 301 or 154.
        HeroVisible = CanShowHero && Hero != null;
        HeroBlockVisible = true;

	    // The no-hero text is set even when a hero exists.
	    NoHeroText = GetNoHeroText();

        // Without a hero, the name, level, image and phantom flags keep whatever values they held
        // before.
        if (Hero == null) return;
        
        if (IsMyMarch || IsMyWonderReinforce)
        {

            // Phantom flags change only for own armies with the phantom boost; otherwise
            // FantomVisible and HeroIconVisible are left as they were. With the boost, FantomId 0
            // shows the hero icon, and any positive id shows the phantom instead.
            if (CoreBase.Game.User.Boosts.ContainsKey(BoostType.FunctionalityPhantom))
            {
                FantomVisible = FantomId > 0;
                HeroIconVisible = !FantomVisible;
            }
        }

        HeroName = Hero.Name;
        HeroLevel = Hero.Level;

        UpdateHeroImage();

    }

    protected virtual void UpdateHeroImage()
    {
	    SetImage(HeroImageProperty, DataHelper.GetHeroSkinIcon(Hero), false);
    }

	protected virtual string GetNoHeroText()
	{
		// CanShowHero false means the hero's presence is unknown. The text then asks to improve
		// the watch tower rather than saying the hero is missing.
		return CanShowHero ? Language.CommandCenter_ForcesInLocations_Screen.HeroIsMissing : Language.CommandCenter_MarchMoreDetailed_Screen.ImproveBuildingWatchTowerToGetInformationAboutPresenceOfHeroInTroopOfEnemyThatIsAttackingYou;
	}

    protected virtual void UpdateUnits()
    {
        // Rebuilds every child from Units between LockUpdate(true) and LockUpdate(false).
        // CleanChilds drops the old rows first, so repeated calls do not duplicate units.
        LockUpdate(true);
        CleanChilds();

        DynamicControl group = null;

        foreach (UnitData unit in Units)
        {
            // Entries with zero or negative count are skipped and take no slot in a row.
            if (unit.Count <= 0) continue;

            if (ArmyData == null) continue;

            // isReEnforce depends on the concrete type of ArmyData and is the same for every unit.
            // ForeignMarchData is tested last, so it wins if an object matches more than one of
            // the types.
            var isReEnforce = false;
            if ((ArmyData as MarchData) != null)
                isReEnforce = true;
            if ((ArmyData as ReinforceData) != null)
                isReEnforce = true;

            if ((ArmyData as ForeignMarchData) != null)
                isReEnforce = false;
            
            // A row holds five units, and a 10-wide spacer goes between rows. Example: 12 shown
            // units give rows of 5, 5 and 2 with two spacers.
            if (group == null || group.ChildCount == 5)
            {
                if (group != null)
                {
                    AddChild(new SpacingControl(width: 10));
                }

                group = new HorizontalLayout(HorizontalAnchor.Center);
                AddChild(group);
            }

            // The arguments follow ArmyUnit's constructor order: unit, counter type, showDetails =
            // true, isMyUnit = isReEnforce.
            group.AddChild(IoCSetup.Resolve<ArmyUnit>(unit, _counterType, true, isReEnforce));
        }

        // The total comes from UnitsCount, not from summing Units, so skipped entries do not
        // change it.
        UnitCount = Helper.FormatNumberWithSeparator(UnitsCount);

        LockUpdate(false);
    }

    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.EnemyManager.StatisticReceived -= EnemyManager_StatisticReceived;
    }

    private void ShowMyHero()
    {
        SoundManager.Instance.PlaySoundByName("click_base");

        // If the current city has no palace-warrior building, an alert with a Back button is
        // shown. Otherwise the first building found is opened.
        var buildings = DataHelper.GetBuildingsByType(DictionaryInfo.BuildingType.PalaceWarrior, CoreBase.Game.User.CurrentCityId);

        if (buildings.Count == 0)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, string.Format(Language.BuildingInfo.BuildingNIsntConstructedYet, DataHelper.GetBuildingName(16)), PanelManager.Back, Language.Common.Back);
        }
        else
        {
            var building = buildings[0];
            PanelManager.OpenBuildingPanel(building, 1, 0);
        }
    }

    private void ShowUserHero(int userId)
    {
        // The handler removes itself on the first answer; it is removed before adding, so clicking
        // several times before then keeps a single handler.
        CoreBase.Game.EnemyManager.StatisticReceived -= EnemyManager_StatisticReceived;
        CoreBase.Game.EnemyManager.StatisticReceived += EnemyManager_StatisticReceived;

        CoreBase.Game.EnemyManager.RequestStatistic(userId);
    }

    private void EnemyManager_StatisticReceived(UserStatistic v)
    {
        // Unsubscribes before opening the panel, so each answer opens at most one panel.
        CoreBase.Game.EnemyManager.StatisticReceived -= EnemyManager_StatisticReceived;

        PanelManager.ShowEnemyPlayerPanel(v, EnemyPlayerPanel.EnemyPlayerPanelTab.Hero);
    }

    /// <summary>
    /// Plain pair of unit id and count fed to ArmyUnit. Count may be zero or negative; UpdateUnits
    /// skips those entries.
    /// </summary>
    public class UnitData
    {
        public UnitId Id;
        public int Count;
    }
}
