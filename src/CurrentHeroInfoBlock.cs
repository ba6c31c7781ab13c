/*
 * Shows the current hero's name heading, level, free basic and invader skill points, and a
 * reset-skills button, all through bindable Property fields. CreateControls sets the fixed texts,
 * fills the data once through UpdateData, and then subscribes to the hero manager's level-changed
 * and hero-changed events. Clean removes those same subscriptions, so each build must be paired
 * with a Clean or the handlers keep firing on a discarded block. UpdateData reads the current
 * city's hero, swaps the portrait texture only when its path changes, and dims a points widget to
 * half opacity when its count is zero.
 */
using EZData;
using UnityEngine;

public class CurrentHeroInfoBlock : DynamicControl
{
    /// <summary>
    /// Path of the icon last requested from the texture bundle. UpdateData compares against it so
    /// the same icon is not loaded twice, and releases that asset before loading a new one; it
    /// starts as null, so the first update always loads.
    /// </summary>
    private string _prevIconPath;

	public CurrentHeroInfoBlock()
		: base("Hero/HeroSets/CurrentHeroInfoBlock")
	{
	}
	/// <summary>
	/// Each Property field here backs a public accessor used for binding, plus a plain get/set
	/// wrapper that reads and writes through that Property.
	/// </summary>
	private readonly Property<string> _privateHeroNameProperty = new Property<string>();
	public Property<string> HeroNameProperty
	{
		get { return this._privateHeroNameProperty; }
	}
	public string HeroName
	{
		get { return this.HeroNameProperty.GetValue(); }
		set { this.HeroNameProperty.SetValue(value); }
	}
	private readonly Property<Texture2D> _privateIconProperty = new Property<Texture2D>();
	public Property<Texture2D> IconProperty
	{
		get { return this._privateIconProperty; }
	}
	public Texture2D Icon
	{
		get { return this.IconProperty.GetValue(); }
		set { this.IconProperty.SetValue(value); }
	}
	private readonly Property<int> _privateHeroLevelProperty = new Property<int>();
	public Property<int> HeroLevelProperty
	{
		get { return this._privateHeroLevelProperty; }
	}
	public int HeroLevel
	{
		get { return this.HeroLevelProperty.GetValue(); }
		set { this.HeroLevelProperty.SetValue(value); }
	}
	private readonly Property<int> _privatePrimaryPointsCountProperty = new Property<int>();
	public Property<int> PrimaryPointsCountProperty
	{
		get { return this._privatePrimaryPointsCountProperty; }
	}
	public int PrimaryPointsCount
	{
		get { return this.PrimaryPointsCountProperty.GetValue(); }
		set { this.PrimaryPointsCountProperty.SetValue(value); }
	}
	private readonly Property<string> _privatePrimaryPointsDescriptionProperty = new Property<string>();
	public Property<string> PrimaryPointsDescriptionProperty
	{
		get { return this._privatePrimaryPointsDescriptionProperty; }
	}
	public string PrimaryPointsDescription
	{
		get { return this.PrimaryPointsDescriptionProperty.GetValue(); }
		set { this.PrimaryPointsDescriptionProperty.SetValue(value); }
	}
	private readonly Property<int> _privateMonsterPointsCountProperty = new Property<int>();
	public Property<int> MonsterPointsCountProperty
	{
		get { return this._privateMonsterPointsCountProperty; }
	}
	public int MonsterPointsCount
	{
		get { return this.MonsterPointsCountProperty.GetValue(); }
		set { this.MonsterPointsCountProperty.SetValue(value); }
	}
	private readonly Property<string> _privateMonsterPointsDescriptionProperty = new Property<string>();
	public Property<string> MonsterPointsDescriptionProperty
	{
		get { return this._privateMonsterPointsDescriptionProperty; }
	}
	public string MonsterPointsDescription
	{
		get { return this.MonsterPointsDescriptionProperty.GetValue(); }
		set { this.MonsterPointsDescriptionProperty.SetValue(value); }
	}
	private readonly Property<string> _privateResetButtonTextProperty = new Property<string>();
	public Property<string> ResetButtonTextProperty
	{
		get { return this._privateResetButtonTextProperty; }
	}
	public string ResetButtonText
	{
		get { return this.ResetButtonTextProperty.GetValue(); }
		set { this.ResetButtonTextProperty.SetValue(value); }
	}

	/// <summary>
	/// If the user's items contain key 4, the reset is confirmed in an alert dialog; otherwise the
	/// separate reset-skills dialog panel opens instead.
	/// </summary>
	public void ResetClick()
	{
		if (CoreBase.Game.User.Items.ContainsKey(4))
		{
			PanelManager.OpenAlertDialog(
				Language.Message.Attention,
				Language.Message.YouSureYouWantToResetHeroSkills,
				delegate
				{
					// On Yes, sends the reset for the current city with false as the second
					// argument, then closes the alert with Back. On No, the alert just closes.
					CoreBase.Server.Hero.ResetSkills(CoreBase.Game.User.CurrentCityId, false);
					PanelManager.Back();
				},
				Language.Common.Yes,
				PanelManager.Back,
				Language.Common.Noo);
		}
		else
		{
			PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<HeroSetResetSkillsDialog>(), null, -1);
		}
	}

    public override void Clean()
    {
        base.Clean();
        // Removes the same handler that CreateControls added to both events; in C#, removing a
        // handler that was never added has no effect.
        CoreBase.Game.HeroManager.HeroLevelChanged -= HeroUpdateHandler;
        CoreBase.Game.HeroManager.HeroChanged -= HeroUpdateHandler;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        HeroName = Language.SetHero.CurrentSetHero;
        PrimaryPointsDescription = Language.SetHero.BasicSkills;
        MonsterPointsDescription = Language.PalaceWarrior_HeroSkills_Screen.TabInvadersSkills;
        ResetButtonText = Language.SetHero.ResetSkillsBtn;

        // Data is filled before subscribing, so the block shows current values even if no change
        // event ever fires.
        UpdateData();

        CoreBase.Game.HeroManager.HeroLevelChanged += HeroUpdateHandler;
        CoreBase.Game.HeroManager.HeroChanged += HeroUpdateHandler;
    }

    private void UpdateData()
    {
        // With no hero in the current city the method returns early, leaving the icon, counts and
        // opacity exactly as they were set before.
        var hero = CoreBase.Game.User.CurrentCity.Hero;
        if (hero == null)
            return;

        string iconPath = DataHelper.GetHeroSkinIcon(hero, 0);
        // If the skin icon path is unchanged between updates, nothing is unloaded or loaded. On a
        // new path, the old asset is released with NormalSkipUnload first, and the field then
        // takes the new path for the next comparison.
        if (_prevIconPath != iconPath)
        {
            Bundles.Textures.UnloadAsset(_prevIconPath, UnloadType.NormalSkipUnload);

            _prevIconPath = iconPath;
            // The load completes later; Icon is assigned only when the callback delivers the
            // texture, so the previous image can stay visible until then.
            Bundles.Textures.Load(
                new LoadWaiter<Texture2D> { Preload = false,
                                           	sender = this,
                                           	Callback = delegate(Texture2D texture)
                                           	{
                                           		Icon = texture;
                                           	} },
                _prevIconPath);
        }

        HeroLevel = hero.Level;
        PrimaryPointsCount = hero.FreePoints;
        MonsterPointsCount = hero.FreePointsMonster;

        // Both widgets are found by child path under the instantiated prefab; if a child or its
        // UIWidget is missing, that dimming step is skipped without error.
        var opacityT = Instance.transform.Find("PointsBlock/PrimaryPoints");
        if (opacityT != null)
        {
            var opacity = opacityT.GetComponent<UIWidget>();
            if (opacity != null)
            {
                // Zero free points gives alpha 0.5 and any other count gives 1; for example,
                // FreePoints 3 shows at full opacity.
                opacity.alpha = (hero.FreePoints == 0 ? 0.5f : 1f);
            }
        }

        opacityT = Instance.transform.Find("PointsBlock/MonsterPoints");
        if (opacityT != null)
        {
            var opacity = opacityT.GetComponent<UIWidget>();
            if (opacity != null)
            {
                opacity.alpha = (hero.FreePointsMonster == 0 ? 0.5f : 1f);
            }
        }
    }

    /// <summary>
    /// The hall id passed by both events is ignored; any change triggers a full refresh.
    /// </summary>
    private void HeroUpdateHandler(int hallId)
    {
        UpdateData();
    }
}
