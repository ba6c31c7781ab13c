/*
 * Shows the current city's hero in a UI block: level, name, experience and spell-power bars, free
 * points, six worn-equipment slots and a fantom countdown, each held in an EZData property.
 * CreateControls subscribes to six HeroManager events and Clean removes them. Every one of those
 * events triggers a full UpdateControls rebuild from Game.User.CurrentCity, while FrameUpdate
 * refreshes only the fantom time text. Click handlers play a sound and open PanelManager screens.
 * Slot numbers 1 to 6 are shared by ShowInventory, UpdateControls and GetWearedArmor, and are
 * matched against ArmorData.SlotId.
 */
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using System;
using System.Collections.Generic;
using UnityEngine;

// ReSharper disable once CheckNamespace

public class HeroEquipmentBlock : DynamicControl
{
	/// <summary>
	/// Each field is one bindable value of the block. It is exposed twice below: once as the
	/// EZData.Property object itself, and once as a plain value property that reads and writes
	/// through GetValue and SetValue.
	/// </summary>
	private readonly EZData.Property<Sprite> _privateHeroModelProperty = new EZData.Property<Sprite>();
	private readonly EZData.Property<int> _privateLevelProperty = new EZData.Property<int>();
	private readonly EZData.Property<String> _privateNameProperty = new EZData.Property<String>();
	private readonly EZData.Property<float> _privateExpSliderValueProperty = new EZData.Property<float>();
	private readonly EZData.Property<bool> _privateExpVisibleProperty = new EZData.Property<bool>();
	private readonly EZData.Property<float> _privateSpellPowerSliderValueProperty = new EZData.Property<float>();
	/// <summary>
	/// ExpText, ExpMaxText and Slash are shown together as current, separator and needed
	/// experience. SetHeroLevel blanks the last two once no next level exists, leaving only
	/// ExpText.
	/// </summary>
	private readonly EZData.Property<String> _privateExpTextProperty = new EZData.Property<String>();
	private readonly EZData.Property<String> _privateExpMaxTextProperty = new EZData.Property<String>();
	private readonly EZData.Property<String> _privateSlashProperty = new EZData.Property<String>();
	/// <summary>
	/// Filled by UpdateControls from the hero's current and maximum spell power. PowerMaxText may
	/// hold the localized Max word instead of a number.
	/// </summary>
	private readonly EZData.Property<String> _privatePowerTextProperty = new EZData.Property<String>();
	private readonly EZData.Property<String> _privatePowerMaxTextProperty = new EZData.Property<String>();
	/// <summary>
	/// Copied unchanged from the hero's FreePoints and FreePointsMonster on every UpdateControls.
	/// </summary>
	private readonly EZData.Property<int> _privateFreePointsProperty = new EZData.Property<int>();
	private readonly EZData.Property<int> _privateFreePointsMonsterProperty = new EZData.Property<int>();
	/// <summary>
	/// Set from the icon URLs of dictionary items 11 and 13. Each is set only when that item
	/// exists, otherwise it keeps its previous value.
	/// </summary>
	private readonly EZData.Property<Texture2D> _privateChangeNameIconProperty = new EZData.Property<Texture2D>();
	private readonly EZData.Property<Texture2D> _privateChangeSkinIconProperty = new EZData.Property<Texture2D>();
	/// <summary>
	/// Each worn slot has three values: the item image, a flag for the empty-slot background, and a
	/// class-type background texture. UpdateControls sets them per slot from GetWearedArmor.
	/// </summary>
	private readonly EZData.Property<Texture2D> _privateWearedHeadImageProperty = new EZData.Property<Texture2D>();
	private readonly EZData.Property<bool> _privateWearedHeadBackVisibleProperty = new EZData.Property<bool>();
	private readonly EZData.Property<Texture2D> _privateWearedHeadClassTypeProperty = new EZData.Property<Texture2D>();
	private readonly EZData.Property<Texture2D> _privateWearedArmorImageProperty = new EZData.Property<Texture2D>();
	private readonly EZData.Property<bool> _privateWearedArmorBackVisibleProperty = new EZData.Property<bool>();
	private readonly EZData.Property<Texture2D> _privateWearedArmorClassTypeProperty = new EZData.Property<Texture2D>();
	private readonly EZData.Property<Texture2D> _privateWearedBootsImageProperty = new EZData.Property<Texture2D>();
	private readonly EZData.Property<bool> _privateWearedBootsBackVisibleProperty = new EZData.Property<bool>();
	private readonly EZData.Property<Texture2D> _privateWearedBootsClassTypeProperty = new EZData.Property<Texture2D>();
	private readonly EZData.Property<Texture2D> _privateWearedWeaponImageProperty = new EZData.Property<Texture2D>();
	private readonly EZData.Property<bool> _privateWearedWeaponBackVisibleProperty = new EZData.Property<bool>();
	private readonly EZData.Property<Texture2D> _privateWearedWeaponClassTypeProperty = new EZData.Property<Texture2D>();
	private readonly EZData.Property<Texture2D> _privateWearedAccessoriesLeftImageProperty = new EZData.Property<Texture2D>();
	private readonly EZData.Property<bool> _privateWearedAccessoriesLeftBackVisibleProperty = new EZData.Property<bool>();
	private readonly EZData.Property<Texture2D> _privateWearedAccessoriesLeftClassTypeProperty = new EZData.Property<Texture2D>();
	private readonly EZData.Property<Texture2D> _privateWearedAccessoriesRightImageProperty = new EZData.Property<Texture2D>();
	private readonly EZData.Property<bool> _privateWearedAccessoriesRightBackVisibleProperty = new EZData.Property<bool>();
	private readonly EZData.Property<Texture2D> _privateWearedAccessoriesRightClassTypeProperty = new EZData.Property<Texture2D>();
	/// <summary>
	/// HeroFantomVisible follows hero.FantomId, and FantomTimeLabel is rewritten each frame while a
	/// fantom state is active.
	/// </summary>
	private readonly EZData.Property<bool> _privateHeroFantomVisibleProperty = new EZData.Property<bool>();
	private readonly EZData.Property<String> _privateFantomTimeLabelProperty = new EZData.Property<String>();

	/// <summary>
	/// C# runs field initializers before the base constructor, so every property above already
	/// exists while DynamicControl's constructor runs with this fixed string.
	/// </summary>
	public HeroEquipmentBlock() : base("Hero/EquipmentBlock2") {}

	/// <summary>
	/// Returns the same field instance on every call, so bindings and SetImage calls that take the
	/// property object act on the value that HeroModel reads.
	/// </summary>
	public EZData.Property<Sprite> HeroModelProperty
	{
		get { return _privateHeroModelProperty; }
	}

	public Sprite HeroModel
	{
		get { return HeroModelProperty.GetValue(); }
		set { HeroModelProperty.SetValue(value); }
	}

	public EZData.Property<int> LevelProperty
	{
		get { return _privateLevelProperty; }
	}

	public int Level
	{
		get { return LevelProperty.GetValue(); }
		set { LevelProperty.SetValue(value); }
	}

	public EZData.Property<String> NameProperty
	{
		get { return _privateNameProperty; }
	}

	public String Name
	{
		get { return NameProperty.GetValue(); }
		set { NameProperty.SetValue(value); }
	}

	public EZData.Property<float> ExpSliderValueProperty
	{
		get { return _privateExpSliderValueProperty; }
	}

	public float ExpSliderValue
	{
		get { return ExpSliderValueProperty.GetValue(); }
		set { ExpSliderValueProperty.SetValue(value); }
	}

	public EZData.Property<bool> ExpVisibleProperty
	{
		get { return _privateExpVisibleProperty; }
	}

	public bool ExpVisible
	{
		get { return ExpVisibleProperty.GetValue(); }
		set { ExpVisibleProperty.SetValue(value); }
	}

	public EZData.Property<float> SpellPowerSliderValueProperty
	{
		get { return _privateSpellPowerSliderValueProperty; }
	}

	public float SpellPowerSliderValue
	{
		get { return SpellPowerSliderValueProperty.GetValue(); }
		set { SpellPowerSliderValueProperty.SetValue(value); }
	}

	public EZData.Property<String> ExpTextProperty
	{
		get { return _privateExpTextProperty; }
	}

	public String ExpText
	{
		get { return ExpTextProperty.GetValue(); }
		set { ExpTextProperty.SetValue(value); }
	}

	public EZData.Property<String> ExpMaxTextProperty
	{
		get { return _privateExpMaxTextProperty; }
	}

	public String ExpMaxText
	{
		get { return ExpMaxTextProperty.GetValue(); }
		set { ExpMaxTextProperty.SetValue(value); }
	}

	public EZData.Property<String> SlashProperty
	{
		get { return _privateSlashProperty; }
	}

	public String Slash
	{
		get { return SlashProperty.GetValue(); }
		set { SlashProperty.SetValue(value); }
	}

	public EZData.Property<String> PowerTextProperty
	{
		get { return _privatePowerTextProperty; }
	}

	public String PowerText
	{
		get { return PowerTextProperty.GetValue(); }
		set { PowerTextProperty.SetValue(value); }
	}

	public EZData.Property<String> PowerMaxTextProperty
	{
		get { return _privatePowerMaxTextProperty; }
	}

	public String PowerMaxText
	{
		get { return PowerMaxTextProperty.GetValue(); }
		set { PowerMaxTextProperty.SetValue(value); }
	}

	public EZData.Property<int> FreePointsProperty
	{
		get { return _privateFreePointsProperty; }
	}

	public int FreePoints
	{
		get { return FreePointsProperty.GetValue(); }
		set { FreePointsProperty.SetValue(value); }
	}

	public EZData.Property<int> FreePointsMonsterProperty
	{
		get { return _privateFreePointsMonsterProperty; }
	}

	public int FreePointsMonster
	{
		get { return FreePointsMonsterProperty.GetValue(); }
		set { FreePointsMonsterProperty.SetValue(value); }
	}

	public EZData.Property<Texture2D> ChangeNameIconProperty
	{
		get { return _privateChangeNameIconProperty; }
	}

	public Texture2D ChangeNameIcon
	{
		get { return ChangeNameIconProperty.GetValue(); }
		set { ChangeNameIconProperty.SetValue(value); }
	}

	public EZData.Property<Texture2D> ChangeSkinIconProperty
	{
		get { return _privateChangeSkinIconProperty; }
	}

	public Texture2D ChangeSkinIcon
	{
		get { return ChangeSkinIconProperty.GetValue(); }
		set { ChangeSkinIconProperty.SetValue(value); }
	}

	/// <summary>
	/// SetImage fills this from the dictionary icon URL of the armor worn in slot 1, or with null
	/// when that slot is empty.
	/// </summary>
	public EZData.Property<Texture2D> WearedHeadImageProperty
	{
		get { return _privateWearedHeadImageProperty; }
	}

	public Texture2D WearedHeadImage
	{
		get { return WearedHeadImageProperty.GetValue(); }
		set { WearedHeadImageProperty.SetValue(value); }
	}

	/// <summary>
	/// True only while slot 1 holds no armor. It is the inverse of the image being set.
	/// </summary>
	public EZData.Property<bool> WearedHeadBackVisibleProperty
	{
		get { return _privateWearedHeadBackVisibleProperty; }
	}

	public bool WearedHeadBackVisible
	{
		get { return WearedHeadBackVisibleProperty.GetValue(); }
		set { WearedHeadBackVisibleProperty.SetValue(value); }
	}

	/// <summary>
	/// Loaded from resources by UpdateControls using the worn item's ClassType. It is not reset
	/// when the slot empties.
	/// </summary>
	public EZData.Property<Texture2D> WearedHeadClassTypeProperty
	{
		get { return _privateWearedHeadClassTypeProperty; }
	}

	public Texture2D WearedHeadClassType
	{
		get { return WearedHeadClassTypeProperty.GetValue(); }
		set { WearedHeadClassTypeProperty.SetValue(value); }
	}

	public EZData.Property<Texture2D> WearedArmorImageProperty
	{
		get { return _privateWearedArmorImageProperty; }
	}

	public Texture2D WearedArmorImage
	{
		get { return WearedArmorImageProperty.GetValue(); }
		set { WearedArmorImageProperty.SetValue(value); }
	}

	public EZData.Property<bool> WearedArmorBackVisibleProperty
	{
		get { return _privateWearedArmorBackVisibleProperty; }
	}

	public bool WearedArmorBackVisible
	{
		get { return WearedArmorBackVisibleProperty.GetValue(); }
		set { WearedArmorBackVisibleProperty.SetValue(value); }
	}

	public EZData.Property<Texture2D> WearedArmorClassTypeProperty
	{
		get { return _privateWearedArmorClassTypeProperty; }
	}

	public Texture2D WearedArmorClassType
	{
		get { return WearedArmorClassTypeProperty.GetValue(); }
		set { WearedArmorClassTypeProperty.SetValue(value); }
	}

	public EZData.Property<Texture2D> WearedBootsImageProperty
	{
		get { return _privateWearedBootsImageProperty; }
	}

	public Texture2D WearedBootsImage
	{
		get { return WearedBootsImageProperty.GetValue(); }
		set { WearedBootsImageProperty.SetValue(value); }
	}

	public EZData.Property<bool> WearedBootsBackVisibleProperty
	{
		get { return _privateWearedBootsBackVisibleProperty; }
	}

	public bool WearedBootsBackVisible
	{
		get { return WearedBootsBackVisibleProperty.GetValue(); }
		set { WearedBootsBackVisibleProperty.SetValue(value); }
	}

	public EZData.Property<Texture2D> WearedBootsClassTypeProperty
	{
		get { return _privateWearedBootsClassTypeProperty; }
	}

	public Texture2D WearedBootsClassType
	{
		get { return WearedBootsClassTypeProperty.GetValue(); }
		set { WearedBootsClassTypeProperty.SetValue(value); }
	}

	public EZData.Property<Texture2D> WearedWeaponImageProperty
	{
		get { return _privateWearedWeaponImageProperty; }
	}

	public Texture2D WearedWeaponImage
	{
		get { return WearedWeaponImageProperty.GetValue(); }
		set { WearedWeaponImageProperty.SetValue(value); }
	}

	public EZData.Property<bool> WearedWeaponBackVisibleProperty
	{
		get { return _privateWearedWeaponBackVisibleProperty; }
	}

	public bool WearedWeaponBackVisible
	{
		get { return WearedWeaponBackVisibleProperty.GetValue(); }
		set { WearedWeaponBackVisibleProperty.SetValue(value); }
	}

	public EZData.Property<Texture2D> WearedWeaponClassTypeProperty
	{
		get { return _privateWearedWeaponClassTypeProperty; }
	}

	public Texture2D WearedWeaponClassType
	{
		get { return WearedWeaponClassTypeProperty.GetValue(); }
		set { WearedWeaponClassTypeProperty.SetValue(value); }
	}

	/// <summary>
	/// Slots 5 and 6 both map to ProtectionType.Accessory in ShowInventory, so left and right
	/// differ only by the slot number passed around.
	/// </summary>
	public EZData.Property<Texture2D> WearedAccessoriesLeftImageProperty
	{
		get { return _privateWearedAccessoriesLeftImageProperty; }
	}

	public Texture2D WearedAccessoriesLeftImage
	{
		get { return WearedAccessoriesLeftImageProperty.GetValue(); }
		set { WearedAccessoriesLeftImageProperty.SetValue(value); }
	}

	public EZData.Property<bool> WearedAccessoriesLeftBackVisibleProperty
	{
		get { return _privateWearedAccessoriesLeftBackVisibleProperty; }
	}

	public bool WearedAccessoriesLeftBackVisible
	{
		get { return WearedAccessoriesLeftBackVisibleProperty.GetValue(); }
		set { WearedAccessoriesLeftBackVisibleProperty.SetValue(value); }
	}

	public EZData.Property<Texture2D> WearedAccessoriesLeftClassTypeProperty
	{
		get { return _privateWearedAccessoriesLeftClassTypeProperty; }
	}

	public Texture2D WearedAccessoriesLeftClassType
	{
		get { return WearedAccessoriesLeftClassTypeProperty.GetValue(); }
		set { WearedAccessoriesLeftClassTypeProperty.SetValue(value); }
	}

	public EZData.Property<Texture2D> WearedAccessoriesRightImageProperty
	{
		get { return _privateWearedAccessoriesRightImageProperty; }
	}

	public Texture2D WearedAccessoriesRightImage
	{
		get { return WearedAccessoriesRightImageProperty.GetValue(); }
		set { WearedAccessoriesRightImageProperty.SetValue(value); }
	}

	public EZData.Property<bool> WearedAccessoriesRightBackVisibleProperty
	{
		get { return _privateWearedAccessoriesRightBackVisibleProperty; }
	}

	public bool WearedAccessoriesRightBackVisible
	{
		get { return WearedAccessoriesRightBackVisibleProperty.GetValue(); }
		set { WearedAccessoriesRightBackVisibleProperty.SetValue(value); }
	}

	public EZData.Property<Texture2D> WearedAccessoriesRightClassTypeProperty
	{
		get { return _privateWearedAccessoriesRightClassTypeProperty; }
	}

	public Texture2D WearedAccessoriesRightClassType
	{
		get { return WearedAccessoriesRightClassTypeProperty.GetValue(); }
		set { WearedAccessoriesRightClassTypeProperty.SetValue(value); }
	}

	public EZData.Property<bool> HeroFantomVisibleProperty
	{
		get { return _privateHeroFantomVisibleProperty; }
	}

	/// <summary>
	/// Set to true in UpdateControls only when hero.FantomId is greater than zero. Zero or a
	/// negative id hides the fantom part.
	/// </summary>
	public bool HeroFantomVisible
	{
		get { return HeroFantomVisibleProperty.GetValue(); }
		set { HeroFantomVisibleProperty.SetValue(value); }
	}

	public EZData.Property<String> FantomTimeLabelProperty
	{
		get { return _privateFantomTimeLabelProperty; }
	}

	/// <summary>
	/// Written by FrameUpdate every frame while the fantom state is not None. Otherwise it keeps
	/// its last text.
	/// </summary>
	public String FantomTimeLabel
	{
		get { return FantomTimeLabelProperty.GetValue(); }
		set { FantomTimeLabelProperty.SetValue(value); }
	}

	/// <summary>
	/// Opens the hero rename screen for the current city.
	/// </summary>
	public void ChangeNameClick() 
	{
		// A click that arrives while PanelManager reports a panel opening is dropped entirely,
		// with no sound and no second screen.
		if (PanelManager.Instance.IsPanelOpening)
		{
			return;
		}
		ButtonClickSound();
		PanelManager.ShowHeroChangeName(Game.User.CurrentCityId);
	}

	/// <summary>
	/// Same guard as ChangeNameClick, then opens the hero appearance screen for the current city.
	/// </summary>
	public void ChangeViewClick() 
	{
		if (PanelManager.Instance.IsPanelOpening)
		{
			return;
		}
		ButtonClickSound();
		PanelManager.ShowHeroChangeView(Game.User.CurrentCityId);
	}

	/// <summary>
	/// Handles a click on worn slot 1 to 6. It either opens the inventory filtered to that slot's
	/// protection type or, when the user has nothing that fits, asks whether to go to the forge.
	/// </summary>
	public void ShowInventory(object data) 
	{
		// data must be a boxed int; any other type throws at this cast.
		int index = (int) data;
		ProtectionType slotItemType;

		// The slot number becomes the protection type used to filter items. For example, 3 gives
		// Legs, and both 5 and 6 give Accessory.
		switch (index) 
		{
			case 1:
				slotItemType = ProtectionType.Head;
				break;
			case 2:
				slotItemType = ProtectionType.Torso;
				break;
			case 3:
				slotItemType = ProtectionType.Legs;
				break;
			case 4:
				slotItemType = ProtectionType.OneHandedWeapon;
				break;
			case 5:
			case 6:
				slotItemType = ProtectionType.Accessory;
				break;
			// Any number outside 1 to 6 falls back to Torso, but the original index is still used
			// for the worn-slot check and passed to the inventory.
			default:
				slotItemType = ProtectionType.Torso;
				break;
		}

		// Stays true only if no owned armor of the slot's protection type is found. The first
		// match stops the scan.
		bool canShowEmpty = true;
		foreach (KeyValuePair<int, ArmorData> pair in Game.User.Armor)
		{
			// Owned armor whose id has no dictionary entry is logged and skipped, so it never
			// counts as suitable.
			if (!Game.Dictionary.Armors.ContainsKey(pair.Value.Id))
			{
				Debug.LogWarning(" -- HeroEquipmentBlock: Dictionary armor not found: armor.Value.Id=" + pair.Value.Id);
				continue;
			}

			DictionaryInfo.Armor dictArmor = Game.Dictionary.Armors[pair.Value.Id];
			if (dictArmor.ProtectionType == slotItemType)
			{
				canShowEmpty = false;
				break;
			}
		}

		// A slot that already has something worn also counts as not empty. Example: index 5 with
		// no accessory owned but an item in slot 5 still opens the inventory.
		canShowEmpty = canShowEmpty && GetWearedArmor(index) == null;

		ButtonClickSound();
		if (canShowEmpty)
		{
			// The message embeds the localized slot type name. Yes runs the callback below, while
			// No goes back through PanelManager.Back.
			PanelManager.OpenAlertDialog(string.Empty, string.Format(Language.Message.YouHaventItemsSuitableForSlotNWouldYouLikeToGoToItemCreationInForge, Helper.GetLocalizedProtectionType(index)), () =>
			                             {
				PanelManager.CloseAlerts();
				PanelManager.OpenCraft();
				
				// OpenCraft is expected to make a BuildingPanel active. If the active panel is
				// anything else, the callback stops after opening craft.
				BuildingPanel panel = PanelManager.Instance.ActivePanel as BuildingPanel;
				if (panel == null)
				{
					return;
				}
				// The craft tab is selected before fetching its content, so the lookup returns
				// that tab's object. A non-CraftContent result is ignored.
				panel.SetTab((int)BuildingPanel.PanelTab.Craft);
				CraftContent craft = panel.GetTabByIndex((int)BuildingPanel.PanelTab.Craft) as CraftContent;
				if (craft != null)
				{
					craft.SelectTabAndExpand(slotItemType);
				}
			}, Language.Common.Yes, PanelManager.Back, Language.Common.Noo, false);
		}
		else
		{
			// The index is passed along with the type so the inventory knows which of the two
			// accessory slots is being filled.
			PanelManager.ShowHeroInventory(Game.User.CurrentCityId, slotItemType, index);
		}
	}

	/// <summary>
	/// Chooses between buying experience items and a dialog, depending on whether a next hero level
	/// is defined.
	/// </summary>
	public void PlusClick() 
	{
		ButtonClickSound();
		CityData curCity = Game.User.CurrentCity;

		DictionaryInfo.HeroLevel heroLevel;

		// Looks up Level + 1. For a level 10 hero it looks up 11. A missing entry means no further
		// level exists, so the add-experience alert is opened instead.
		if (!Game.Dictionary.HeroLevels.TryGetValue(curCity.Hero.Level + 1, out heroLevel)) 
		{
			PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<HeroAddExpAlertDialog>());
			return;
		}

		PanelManager.ShowHeroXpItems();
	}

	/// <summary>
	/// Opens spell-power items when DataHelper allows buying spell power, otherwise a fill-energy
	/// alert dialog.
	/// </summary>
	public void PlusSpellPowerClick() 
	{
		ButtonClickSound();
		if (DataHelper.IsEnableBuySpellPower())
		{
			PanelManager.ShowHeroSpellPowerItems();
			return;
		}

		PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<HeroFillEnergyAlertDialog>());
	}

	/// <summary>
	/// Opens the characteristics screen for the current city.
	/// </summary>
	public void CharacteristicsClick() 
	{
		ButtonClickSound();
		PanelManager.ShowHeroCharacteristics(Game.User.CurrentCityId);
	}

	/// <summary>
	/// Opens the skills category panel for the current city, with 0 passed as its second argument.
	/// </summary>
	public void SkillsClick() 
	{
		ButtonClickSound();
		PanelManager.ShowHeroSkillsCategoryPanel(Game.User.CurrentCityId, 0);
	}

	/// <summary>
	/// Plays its own named sound instead of ButtonClickSound, so overriding ButtonClickSound does
	/// not change this button.
	/// </summary>
	public void HeroFantomDetailBtnClick()
	{
		SoundManager.Instance.PlaySoundByName("open_fantom_window");
		PanelManager.Instance.OpenPanel(typeof(FantomDescriptionPanel));
	}

	/// <summary>
	/// Shared click sound for most handlers. Subclasses can override it.
	/// </summary>
	protected virtual void ButtonClickSound()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
	}

	/// <summary>
	/// Base controls are created first, then the block listens to hero changes.
	/// </summary>
	protected override void CreateControls()
	{
		base.CreateControls();
		// Each of these subscriptions is removed in Clean. A handler added here without its
		// removal there would keep this control referenced by HeroManager and keep calling
		// UpdateControls after cleanup.
		Game.HeroManager.HeroChanged += HeroManagerOnHeroChanged;
		Game.HeroManager.HeroArmorChanged += HeroManagerOnHeroArmorChanged;
		Game.HeroManager.HeroLevelChanged += HeroManagerOnHeroLevelChanged;
		Game.HeroManager.HeroXpChanged += HeroManagerOnHeroXpChanged;
		Game.HeroManager.HeroSpellPowerChanged += HeroManagerOnHeroSpellPowerChanged;
		Game.HeroManager.FantomChanged += HeroManagerOnFantomChanged;
	}

	/// <summary>
	/// Undoes exactly the six subscriptions made in CreateControls.
	/// </summary>
	public override void Clean()
	{
		base.Clean();
		Game.HeroManager.HeroChanged -= HeroManagerOnHeroChanged;
		Game.HeroManager.HeroArmorChanged -= HeroManagerOnHeroArmorChanged;
		Game.HeroManager.HeroLevelChanged -= HeroManagerOnHeroLevelChanged;
		Game.HeroManager.HeroXpChanged -= HeroManagerOnHeroXpChanged;
		Game.HeroManager.HeroSpellPowerChanged -= HeroManagerOnHeroSpellPowerChanged;
		Game.HeroManager.FantomChanged -= HeroManagerOnFantomChanged;
	}

	/// <summary>
	/// All six handlers ignore their arguments and rebuild the whole block, so any hero change
	/// redraws every field.
	/// </summary>
	private void HeroManagerOnFantomChanged()
	{
		UpdateControls();
	}

	private void HeroManagerOnHeroSpellPowerChanged()
	{
		UpdateControls();
	}

	private void HeroManagerOnHeroXpChanged()
	{
		UpdateControls();
	}

	private void HeroManagerOnHeroChanged(int data)
	{
		UpdateControls();
	}

	private void HeroManagerOnHeroLevelChanged(int v)
	{
		UpdateControls();
	}

	private void HeroManagerOnHeroArmorChanged(int v1, List<ArmorData> v2)
	{
		UpdateControls();
	}

	/// <summary>
	/// Runs every frame, but touches only the fantom countdown, leaving the rest to the
	/// event-driven UpdateControls.
	/// </summary>
	protected override void FrameUpdate()
	{
		base.FrameUpdate();
		HeroData hero = Game.User.CurrentCity.Hero;

		// With no hero, or with no fantom state, the label is left unchanged.
		if (hero == null || hero.FantomState == HeroStateType.None)
		{
			return;
		}

		// Formats the remaining fantom seconds into readable text, with a space as the second
		// argument to the helper.
		FantomTimeLabel = Helper.SecondsToString(hero.FantomTime, " ");
	}

	/// <summary>
	/// Fills the experience bar and texts from the next level's required Xp. It reads the Level
	/// property, so Level must already be set for this city.
	/// </summary>
	protected virtual void SetHeroLevel(CityData city)
	{
		DictionaryInfo.HeroLevel dictionaryHeroLevel;
		// No entry for Level + 1 means the hero is at the top level. The bar is shown full with
		// the localized Maximum text and no separator.
		if (!Game.Dictionary.HeroLevels.TryGetValue(Level + 1, out dictionaryHeroLevel))
		{
			ExpSliderValue = 1;
			ExpText = Language.Common.Maximum;
			ExpMaxText = string.Empty;
			Slash = string.Empty;
		}
		else
		{
			// The bar value is the hero's current Xp divided by the Xp the next level entry
			// requires.
			ExpSliderValue = city.Hero.Xp / dictionaryHeroLevel.Xp;
			ExpText = Helper.FormatNumberWithSeparator(city.Hero.Xp);
			ExpMaxText = Helper.FormatNumberWithSeparator(dictionaryHeroLevel.Xp);
			Slash = "/";
		}
	}

	/// <summary>
	/// Rebuilds every bound value from the current city's hero, in this order: header, experience,
	/// spell power, model, points, the six slots, item icons and fantom visibility.
	/// </summary>
	protected override void UpdateControls()
	{
		base.UpdateControls();

		CityData city = Game.User.CurrentCity;

		// Level is assigned before SetHeroLevel, which looks up Level + 1 from this property
		// rather than from the city.
		Level = city.Hero.Level;
		Name = city.Hero.Name;

		// Always true after an update. Nothing in this block sets it false.
		ExpVisible = true;

		SetHeroLevel(city);

		// Both values are cast to float so the ratio is fractional. For example, 30 of 120 gives
		// 0.25.
		SpellPowerSliderValue = (float)city.Hero.SpellPower / (float)city.Hero.SpellPowerMax;
		PowerText = Helper.FormatNumberWithSeparator(city.Hero.SpellPower);
		// The Max label is used only when the hero's spell power equals the dictionary's common
		// SpellPowerMax value. Otherwise the hero's own SpellPowerMax number is shown.
		float maxSpellPower = Game.Dictionary.Commons[CommonConstants.SpellPowerMax].Value;
		if (city.Hero.SpellPower == maxSpellPower)
		{
			PowerMaxText = Language.Common.Max;
		}
		else
		{
			PowerMaxText = Helper.FormatNumberWithSeparator(city.Hero.SpellPowerMax);
		}


		HeroData hero = city.Hero;

		// The last argument to SetImage is false here and in every SetImageFromResource call, but
		// true is never passed in the calls shown.
		SetImage(HeroModelProperty, DataHelper.GetHeroSkinModel(hero), false);

		FreePoints = hero.FreePoints;
		FreePointsMonster = hero.FreePointsMonster;

		// Slot 2 feeds the armor properties. The following blocks map 3 to boots, 1 to head, 4 to
		// weapon, 5 to left accessory and 6 to right accessory.
		ArmorData data = GetWearedArmor(2);
		if (data != null)
		{
			WearedArmorBackVisible = false;
			// No ContainsKey check is made here, unlike ShowInventory, so the worn item's id must
			// be present in the armor dictionary.
			SetImage(WearedArmorImageProperty, Game.Dictionary.Armors[data.Id].IconURL);
			// The resource path ends with the integer value of ClassType. For example, a ClassType
			// of 3 loads material_background3 from the materialClassBackground folder.
			SetImageFromResource(WearedArmorClassTypeProperty, "materialClassBackground/material_background" + (int) data.ClassType, false);
		}
		else
		{
			// Only the item image is cleared for an empty slot. The class-type property keeps the
			// texture from the last worn item.
			WearedArmorBackVisible = true;
			SetImage(WearedArmorImageProperty, null);
		}

		data = GetWearedArmor(3);
		if (data != null)
		{
			WearedBootsBackVisible = false;
			SetImage(WearedBootsImageProperty, Game.Dictionary.Armors[data.Id].IconURL);
			SetImageFromResource(WearedBootsClassTypeProperty, "materialClassBackground/material_background" + (int) data.ClassType, false);
		}
		else
		{
			WearedBootsBackVisible = true;
			SetImage(WearedBootsImageProperty, null);
		}

		data = GetWearedArmor(1);
		if (data != null)
		{
			WearedHeadBackVisible = false;
			SetImage(WearedHeadImageProperty, Game.Dictionary.Armors[data.Id].IconURL);
			SetImageFromResource(WearedHeadClassTypeProperty, "materialClassBackground/material_background" + (int) data.ClassType, false);
		}
		else
		{
			WearedHeadBackVisible = true;
			SetImage(WearedHeadImageProperty, null);
		}

		data = GetWearedArmor(4);
		if (data != null)
		{
			WearedWeaponBackVisible = false;
			SetImage(WearedWeaponImageProperty, Game.Dictionary.Armors[data.Id].IconURL);
			SetImageFromResource(WearedWeaponClassTypeProperty, "materialClassBackground/material_background" + (int) data.ClassType, false);
		}
		else
		{
			WearedWeaponBackVisible = true;
			SetImage(WearedWeaponImageProperty, null);
		}

		data = GetWearedArmor(5);
		if (data != null)
		{
			WearedAccessoriesLeftBackVisible = false;
			SetImage(WearedAccessoriesLeftImageProperty, Game.Dictionary.Armors[data.Id].IconURL);
			SetImageFromResource(WearedAccessoriesLeftClassTypeProperty, "materialClassBackground/material_background" + (int) data.ClassType, false);
		}
		else
		{
			WearedAccessoriesLeftBackVisible = true;
			SetImage(WearedAccessoriesLeftImageProperty, null);
		}

		data = GetWearedArmor(6);
		if (data != null)
		{
			WearedAccessoriesRightBackVisible = false;
			SetImage(WearedAccessoriesRightImageProperty, Game.Dictionary.Armors[data.Id].IconURL);
			SetImageFromResource(WearedAccessoriesRightClassTypeProperty, "materialClassBackground/material_background" + (int) data.ClassType, false);
		}
		else
		{
			WearedAccessoriesRightBackVisible = true;
			SetImage(WearedAccessoriesRightImageProperty, null);
		}

		// Both icon lookups reuse one local. A missing item leaves its icon property unchanged.
		DictionaryInfo.Item item;
		if (Game.Dictionary.Items.TryGetValue(11, out item))
		{
			SetImage(ChangeNameIconProperty, item.IconURL);
		}

		if (Game.Dictionary.Items.TryGetValue(13, out item))
		{
			SetImage(ChangeSkinIconProperty, item.IconURL);
		}

		HeroFantomVisible = hero.FantomId > 0;
	}

	/// <summary>
	/// Returns the first armor the hero wears whose SlotId equals the given number, or null if none
	/// does.
	/// </summary>
	private ArmorData GetWearedArmor(int SlotId)
	{
		// Reads Game.User.CurrentCity.Hero on each call, so results follow city changes. The list
		// is scanned linearly in its stored order.
		List<ArmorData> armors = Game.User.CurrentCity.Hero.Armors.List;
		for (int i = 0; i < armors.Count; i++)
		{
			ArmorData armor = armors[i];
			if (armor.SlotId != SlotId) continue;
			return armor;
		}
		return null;
	}
}
