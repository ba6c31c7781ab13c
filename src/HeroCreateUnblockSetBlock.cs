/*
 * Shows the state of one hero set slot and offers create/save or unblock actions for it.
 * UpdateData picks one of three states. If the hero owns the set, it is an available slot; if the
 * slot lies beyond the next one to open, the previous slot must be opened first. Otherwise the
 * slot is next in line, and the text states how many memory points are still needed. UpdateData
 * runs once in CreateControls and again on each hero level or hero change, and Clean removes those
 * handlers.
 */
using System.Linq;
using Data;
using DictionaryInfo;
using EZData;

public class HeroCreateUnblockSetBlock : DynamicControl
{
	/// <summary>
	/// The slot this block describes; its SetId is compared against the owned sets and passed to
	/// both button actions.
	/// </summary>
	private readonly HeroSet _heroSet;
	public HeroCreateUnblockSetBlock(HeroSet heroSet)
		: base("Hero/HeroSets/HeroCreateUnblockSetBlock")
	{
		_heroSet = heroSet;
	}
	private readonly Property<string> _privateTitleProperty = new Property<string>();
	public Property<string> TitleProperty
	{
		get { return this._privateTitleProperty; }
	}
	public string Title
	{
		get { return this.TitleProperty.GetValue(); }
		set { this.TitleProperty.SetValue(value); }
	}
	private readonly Property<string> _privateDescriptionProperty = new Property<string>();
	public Property<string> DescriptionProperty
	{
		get { return this._privateDescriptionProperty; }
	}
	public string Description
	{
		get { return this.DescriptionProperty.GetValue(); }
		set { this.DescriptionProperty.SetValue(value); }
	}
	private readonly Property<bool> _privateCanCreateSaveProperty = new Property<bool>();
	public Property<bool> CanCreateSaveProperty
	{
		get { return this._privateCanCreateSaveProperty; }
	}
	public bool CanCreateSave
	{
		get { return this.CanCreateSaveProperty.GetValue(); }
		set { this.CanCreateSaveProperty.SetValue(value); }
	}
	private readonly Property<bool> _privateUnblockIsActiveProperty = new Property<bool>();
	public Property<bool> UnblockIsActiveProperty
	{
		get { return this._privateUnblockIsActiveProperty; }
	}
	public bool UnblockIsActive
	{
		get { return this.UnblockIsActiveProperty.GetValue(); }
		set { this.UnblockIsActiveProperty.SetValue(value); }
	}
	/// <summary>
	/// Opens the create/change set dialog, passing this slot's id under the "setId" key.
	/// </summary>
	public void CreateSetBtnClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");

		PanelData data = new PanelData();
		data.Set("setId", _heroSet.SetId);
		PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<CreateChangeHeroSetDialog>(), data, -1);
	}
	/// <summary>
	/// Opens the add-points panel for this slot.
	/// </summary>
	public void UnblockBtnClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");

		PanelManager.ShowHeroSetsAddPointsPanel(_heroSet.SetId);
	}

	public override void Clean()
    {
        base.Clean();
        CoreBase.Game.HeroManager.HeroLevelChanged -= HeroUpdateHandler;
        CoreBase.Game.HeroManager.HeroChanged -= HeroUpdateHandler;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

    	UpdateData();

        CoreBase.Game.HeroManager.HeroLevelChanged += HeroUpdateHandler;
        CoreBase.Game.HeroManager.HeroChanged += HeroUpdateHandler;
    }

    private void UpdateData()
    {
    	var hero = CoreBase.Game.User.CurrentCity.Hero;
		// hSets holds the owned sets in enumeration order, and hSetsDict holds every set
		// definition from the game dictionary, both as key/value pairs.
		var hSets = hero.Sets.ToList();
		var hSetsDict = CoreBase.Game.Dictionary.HeroSets.ToList();
		// Takes the SetId of the last owned set in enumeration order, or one less than the first
		// dictionary set's id when none are owned. For example, with no sets owned and a first
		// dictionary id of 1 this gives 0, so slot 1 counts as next. The dictionary needs at least
		// one entry, or index 0 throws.
		int lastCreatedSetId = hSets.Count > 0 ? hSets[hSets.Count - 1].Value.SetId : hSetsDict[0].Value.SetId - 1;

		CanCreateSave = false;
		foreach (var hSet in hero.Sets)
		{
			// CanCreateSave is recomputed on every update, so a slot is available only while owned.
			if (hSet.Value.SetId == _heroSet.SetId)
			{
				CanCreateSave = true;
				break;
			}
		}
		if (CanCreateSave)
		{
			Title = Language.SetHero.AvailableSlot;
			Description = Language.SetHero.ToSaveCurrentSetHeroSlotPress;
			UnblockIsActive = true;
		}
		else
		{
			// Any slot other than the first dictionary slot is locked behind its predecessor when
			// its id is more than one past lastCreatedSetId. For example, with the last created
			// set at 2, slot 4 is blocked because 4 > 3, while slot 3 falls through to the points
			// branch.
			if (_heroSet.SetId != hSetsDict[0].Value.SetId && _heroSet.SetId > lastCreatedSetId + 1)
			{
				Title = Language.SetHero.InaccessibleSlot;
				Description = Language.SetHero.YouNeedOpenPreviousSlot;

				UnblockIsActive = false;
			}
			else
			{
				Title = Language.SetHero.InaccessibleSlot;
				// Points still missing, clamped at zero: 500 required with 320 earned shows 180,
				// and 600 earned shows 0.
				float availableMemoryPointsCount = _heroSet.RequeredPoints - hero.SetsPoints;
				if (availableMemoryPointsCount < 0)
					availableMemoryPointsCount = 0;
				Description = string.Format(Language.SetHero.InsufficientMemoryPoints, Helper.FormatNumberWithSeparator(availableMemoryPointsCount));

				UnblockIsActive = true;
			}
		}
    }

    private void HeroUpdateHandler(int hallId)
    {
        UpdateData();
    }
}
