/*
 * Shows a details dialog for a monster. MonsterDetailsPanel stacks a caption, then a modal
 * background that holds spacers around a MonsterDetailsBlock obtained through IoCSetup.Resolve
 * instead of being constructed directly. In CreateControls the block reads names, descriptions,
 * level, health and the hit reward list from its Data, sets bindable text and progress properties,
 * and adds up to five MonsterItem reward icons, each registered as a target of one shared
 * HintControl. Clicking an icon finds it by the hint target's id and fills the hint with a
 * color-tagged, localized description of the reward. Clean releases the hint, and SetupTexts and
 * SetMonsterName are virtual hooks.
 */
using System;
using System.Collections.Generic;
using EZData;
using Color = UnityEngine.Color;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;

public class MonsterDetailsBlock : DialogControl
{
	#region Skins
	private int _skinItemsScroll;
	/// <summary>
	/// Maps each hint target's Id to the reward icon registered for it. It is filled in
	/// CreateControls and read by ItemClickHandler.
	/// </summary>
	Dictionary<int, MonsterItem> _items;
	/// <summary>
	/// Created in CreateControls, then cleaned and nulled in Clean. ItemClickHandler does nothing
	/// once it is null.
	/// </summary>
	HintControl _hint;
	private readonly Collection<MonsterItem> _privateSkins = new Collection<MonsterItem>(false);
	#endregion 

	#region Properties
	private readonly Property<string> _privateMonsterNameProperty = new Property<string>();
	private readonly Property<string> _privateHealthTextProperty = new Property<string>();
	private readonly Property<float> _privateProgressValueProperty = new Property<float>();
	private readonly Property<string> _privateProgressStringProperty = new Property<string>();
	private readonly Property<string> _privateMonsterDetailsProperty = new Property<string>();
	private readonly Property<string> _privateMonsterInfoTitleProperty = new Property<string>();
	private readonly Property<string> _privateMonsterInfoText1Property = new Property<string>();
	private readonly Property<string> _privateMonsterInfoText2Property = new Property<string>();
	private readonly Property<string> _privateMonsterInfoText3Property = new Property<string>();
	private readonly Property<string> _privateMaterialListTitleProperty = new Property<string>();
	private readonly Property<string> _privateBackButtonTextProperty = new Property<string>();

	public Collection<MonsterItem> Skins
	{
		get { return _privateSkins; }
	}

	public Property<string> MonsterNameProperty
	{
		get { return _privateMonsterNameProperty; }
	}

	public string MonsterName
	{
		get { return this.MonsterNameProperty.GetValue(); }
		set { this.MonsterNameProperty.SetValue(value); }
	}

	public Property<string> HealthTextProperty
	{
		get { return _privateHealthTextProperty; }
	}

	public string HealthText
	{
		get { return this.HealthTextProperty.GetValue(); }
		set { this.HealthTextProperty.SetValue(value); }
	}

	public Property<float> ProgressValueProperty
	{
		get { return _privateProgressValueProperty; }
	}

	public float ProgressValue
	{
		get { return this.ProgressValueProperty.GetValue(); }
		set { this.ProgressValueProperty.SetValue(value); }
	}

	public Property<string> ProgressStringProperty
	{
		get { return _privateProgressStringProperty; }
	}

	public string ProgressString
	{
		get { return this.ProgressStringProperty.GetValue(); }
		set { this.ProgressStringProperty.SetValue(value); }
	}

	public Property<string> MonsterDetailsProperty
	{
		get { return _privateMonsterDetailsProperty; }
	}

	public string MonsterDetails
	{
		get { return this.MonsterDetailsProperty.GetValue(); }
		set { this.MonsterDetailsProperty.SetValue(value); }
	}

	public Property<string> MonsterInfoTitleProperty
	{
		get { return _privateMonsterInfoTitleProperty; }
	}

	public string MonsterInfoTitle
	{
		get { return this.MonsterInfoTitleProperty.GetValue(); }
		set { this.MonsterInfoTitleProperty.SetValue(value); }
	}

	public Property<string> MonsterInfoText1Property
	{
		get { return _privateMonsterInfoText1Property; }
	}

	public string MonsterInfoText1
	{
		get { return this.MonsterInfoText1Property.GetValue(); }
		set { this.MonsterInfoText1Property.SetValue(value); }
	}

	public Property<string> MonsterInfoText2Property
	{
		get { return _privateMonsterInfoText2Property; }
	}

	public string MonsterInfoText2
	{
		get { return this.MonsterInfoText2Property.GetValue(); }
		set { this.MonsterInfoText2Property.SetValue(value); }
	}

	public Property<string> MonsterInfoText3Property
	{
		get { return _privateMonsterInfoText3Property; }
	}

	public string MonsterInfoText3
	{
		get { return this.MonsterInfoText3Property.GetValue(); }
		set { this.MonsterInfoText3Property.SetValue(value); }
	}

	public Property<string> MaterialListTitleProperty
	{
		get { return _privateMaterialListTitleProperty; }
	}

	public string MaterialListTitle
	{
		get { return this.MaterialListTitleProperty.GetValue(); }
		set { this.MaterialListTitleProperty.SetValue(value); }
	}

	public Property<string> BackButtonTextProperty
	{
		get { return _privateBackButtonTextProperty; }
	}

	public string BackButtonText
	{
		get { return this.BackButtonTextProperty.GetValue(); }
		set { this.BackButtonTextProperty.SetValue(value); }
	}
	#endregion

    public void BackClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base", string.Empty);
        PanelManager.Back();
    }

	/// <summary>
	/// Content goes into the child named Container, not into the instance root itself.
	/// </summary>
	public override Transform ContentTransform
	{
		get 
		{
			var containerTransform = Instance.transform.Find(@"Container");
			return containerTransform;
		}
	}

	#region Sizing

	/// <summary>
	/// Unlike ContentTransform, this measures relative to the instance root. The heights of
	/// Description, MonsterDescription1 and MonsterDescription2 are summed and rounded: 60.2 + 80 +
	/// 45.6 = 185.8 gives 186.
	/// </summary>
	public override Point PreferableSize
	{
		get
		{
            var containerTransform = Instance.transform;

			var descriptionTransform = containerTransform.Find(@"Description");
			var description1Transform = containerTransform.Find(@"MonsterDescription1");
			var description2Transform = containerTransform.Find(@"MonsterDescription2");

			var descriptionBounds = NGUIMath.CalculateRelativeWidgetBounds(containerTransform, descriptionTransform);
			var description1Bounds = NGUIMath.CalculateRelativeWidgetBounds(containerTransform, description1Transform);
			var description2Bounds = NGUIMath.CalculateRelativeWidgetBounds(containerTransform, description2Transform);

			this._preferableSizeController.SetParameter("height", Mathf.RoundToInt(descriptionBounds.size.y + description1Bounds.size.y + description2Bounds.size.y));

			return base.PreferableSize;
		}
	}
	#endregion

    public MonsterDetailsBlock() : base("Monsters/InfoControlWithoutClanText")
	{

	}

	/// <summary>
	/// Base cleanup runs first. The hint is then cleaned once and nulled, so a repeated Clean skips
	/// it.
	/// </summary>
	public override void Clean()
	{
		base.Clean();
		if (_hint != null)
		{
			_hint.Clean();
			_hint = null;
		}
	}


	protected override void CreateControls()
	{
		base.CreateControls();
		// Horizontal layout is set right after base.CreateControls and before the reward icons are
		// added as children.
		this._layoutType = LayoutType.Horizontal;

        // Every value comes from Data by key. names and descriptions are dictionaries keyed by the
        // current language value, and the two health values drive the progress bar and its percent
        // text.
        var names = Data.Get<Dictionary<string, string>>("names");
        var descriptions = Data.Get<Dictionary<string, string>>("descriptions");
        var level = Data.Get<int>("level");
        var health = Data.Get<double>("MonsterHealth");
        var fullHealth = Data.Get<double>("MaxHealth");
        var presents = Data.Get<Data.ArrayData<Data.PresentData>>("HitPresents");

		// The hint and the id map are rebuilt on each CreateControls call, so stale targets are
		// not kept.
		_hint = new HintControl(this.Instance, 50);
        _items = new Dictionary<int, MonsterItem>();
		
        // A null HitPresents entry leaves the block without reward icons.
        if (presents != null)
        {
            for (var i = 0; i < presents.Count; i++)
            {
                var item = new MonsterItem(presents[i]);
                this.AddChild(item);
                _hint.RegisterTarget(item.Instance, item.Instance, this, ItemClickHandler);
                // The id is read from the last element of _hint.Targets right after
                // RegisterTarget. A repeated id would make Dictionary.Add throw.
                _items.Add(_hint.Targets[_hint.Targets.Count - 1].Id, item);
                // The check comes after the add, so at most five icons are created, for indexes 0
                // through 4.
                if (i >= 4) break;
            }
        }

        this.MonsterName = SetMonsterName(names, level);
        this.HealthText = Language.InvadersReport_Dialog.Life;
        // 3500 of 5000 gives 0.7 for the bar and Math.Round(70.0, 2) = 70 as the percent string;
        // 1234 of 3000 gives 41.13. A MaxHealth of 0 makes the double division yield infinity or
        // NaN rather than throw.
        this.ProgressValue = (float) (health/fullHealth);
        this.ProgressString = Helper.FormatPercent(Math.Round(health/fullHealth*100, 2).ToString());
        // A missing translation falls back to an empty description instead of failing.
        this.MonsterDetails = descriptions.ContainsKey(LanguageInitializer.currentLang) ? descriptions[LanguageInitializer.currentLang] : string.Empty;
        this.MonsterInfoText2 = Language.InvadersReport_Dialog.ClanPunchFinalGetReward;
        // MonsterInfoText3 is cleared. SetupTexts runs last, so an override sees every other text
        // already set and can overwrite any of them.
        this.MonsterInfoText3 = string.Empty;
        this.MaterialListTitle = Language.InvadersReport_Dialog.CanGetSpecialMaterial;
        this.BackButtonText = Language.InvadersReport_Dialog.Return_Btn;

        SetupTexts();
    }

    /// <summary>
    /// Virtual hook for the info title and first info line, called at the end of CreateControls.
    /// </summary>
    protected virtual void SetupTexts()
    {
        this.MonsterInfoTitle = Language.InvadersReport_Dialog.InvadersInfo;
        this.MonsterInfoText1 = Language.InvadersReport_Dialog.AttackInvadersCanOnlyClans;
    }

    /// <summary>
    /// Formats the localized name and the level through UnitNameAndLevel. If no translation exists,
    /// the name part is empty but the level still appears.
    /// </summary>
    protected virtual string SetMonsterName(Dictionary<string, string> names, int level)
    {
        return string.Format(Language.InvadersReport_Dialog.UnitNameAndLevel,
            names.ContainsKey(LanguageInitializer.currentLang) ? names[LanguageInitializer.currentLang] : string.Empty,
            level);
    }

    /// <summary>
    /// Resolves the clicked icon by the hint's ActiveTarget id, then passes the hint a PanelData
    /// whose "text" entry is the description wrapped in an NGUI color tag and closed with [-].
    /// </summary>
    private void ItemClickHandler()
    {
        if (_hint == null) return;
        var item = _items[_hint.ActiveTarget.Id];
        var data = new PanelData();
        data.Set("text", "[C1C1BF]" + GetPresentDescription(item.PresentData) + "[-]");
        _hint.SetData(data);
    }

    /// <summary>
    /// Turns a reward into display text: fixed localized strings for scalar reward types, names
    /// looked up by id for items and units, and for materials the name followed by the localized
    /// class in parentheses.
    /// </summary>
    private string GetPresentDescription(Data.PresentData present)
    {
        switch (present.Type)
        {
            case PresentType.experience: return Language.Common.Experience;
            case PresentType.gold: return Language.Common.Gold;
            case PresentType.item: return Language.Items.Name[present.ItemId];
            case PresentType.material:
                switch (present.MaterialClassType)
                {
                    // Each class uses its own color tag. The leading [-] closes the color opened
                    // in ItemClickHandler, the class label in parentheses takes the class color,
                    // and the [-] appended there closes it. Material_Types is indexed by the
                    // enum's integer value.
                    case MaterialClassType.Legendary:
                        return Language.Materials.Name[present.MaterialId] +
                               "[-] [efba00](" + Language.Forge_Dialog.Material_Types[(int)present.MaterialClassType]+ ")";
                    case MaterialClassType.Epic:
                        return Language.Materials.Name[present.MaterialId] + "[-] [84268f](" + Language.Forge_Dialog.Material_Types[(int)present.MaterialClassType] + ")";
                    case MaterialClassType.Magic:
                        return Language.Materials.Name[present.MaterialId] + "[-] [1860aa](" + Language.Forge_Dialog.Material_Types[(int)present.MaterialClassType] + ")";
                    case MaterialClassType.Unusual:
                        return Language.Materials.Name[present.MaterialId] + "[-] [46870d](" + Language.Forge_Dialog.Material_Types[(int)present.MaterialClassType] + ")";
                    case MaterialClassType.Usual:
                        return Language.Materials.Name[present.MaterialId] + "[-] [ffffff](" + Language.Forge_Dialog.Material_Types[(int)present.MaterialClassType] + ")";
                    case MaterialClassType.Simple:
                        return Language.Materials.Name[present.MaterialId] + "[-] [7d7d7d](" + Language.Forge_Dialog.Material_Types[(int)present.MaterialClassType] + ")";
                    // Any other material class yields an empty string, so the hint holds only the
                    // surrounding tags.
                    default:
                        return string.Empty;
                }
            case PresentType.unit:
                {
                    // The unit name is looked up by UnitId; when it is empty, the name comes
                    // from the dictionary by UnitId.
                    var unitName = DataHelper.GetUnitName(present.UnitId, 0);
                    if (string.IsNullOrEmpty(unitName))
                    {
                        unitName = CoreBase.Game.Dictionary.Units[present.UnitId].Name;
                    }
                    return unitName;
                }
            case PresentType.vip_score: return Language.Bank_Dialog.VipPoints;
            case PresentType.resource:
                // Resource words are not matched by enum name: rock shows the Stone text and stone
                // shows the Metal text.
                switch (present.Resource)
                {
                    case ResourceType.wood: return Language.Common.Wood;
                    case ResourceType.rock: return Language.Common.Stone;
                    case ResourceType.stone: return Language.Common.Metal;
                    case ResourceType.bread: return Language.Common.Food;
                    case ResourceType.silver: return Language.Common.Silver;
                    default: return string.Empty;
                }
            case PresentType.loyalty: return Language.Common.PointsOfLoyalty;
            case PresentType.valuestar: return Language.Common.PointsOfValour;
            // Unlisted types show their raw enum name through ToString.
            default:
                return present.Type.ToString();
        }
    }
}

/// <summary>
/// Dialog on the shading template with a More Info caption. The block comes from IoCSetup.Resolve,
/// so the type registered for MonsterDetailsBlock is the one shown.
/// </summary>
internal class MonsterDetailsPanel : CompactDialog
{
    public MonsterDetailsPanel()
        : base("EmptyDialogWithShading")
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        AddCompactControl(this.AddChild(new DialogCaptionControl(Language.Common.MoreInfo)));

        var modalBackground = this.AddChild(new ModalBackground());
        // Spacers of 17 before and 2 after frame the block.
        AddCompactControl(modalBackground.AddChild(new VBorderSpacingControl(17)));
        AddCompactControl(modalBackground.AddChild(IoCSetup.Resolve<MonsterDetailsBlock>()));
        AddCompactControl(modalBackground.AddChild(new VBorderSpacingControl(2)));
    }
}
