/*
 * Drives an armour-crafting view with up to four material slots, a silver price and a stacked
 * diagram of weighted material-class shares. CreateControls fills the view from the armour given
 * to the constructor, caches the slot and diagram sprites, and subscribes to city resource
 * changes; Clean removes that subscription. A caller passes slot state into UpdatePercentage,
 * which redraws slot images, tints slots whose material is missing, computes class shares and
 * fills the diagram through ShowPercentegeValue and GetLowerAmount. The per-slot click handlers
 * read the EnabledMaterials map stored by that call and either raise ClickEvent or open the
 * material info panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using Component = UnityEngine.Component;

/// <summary>
/// The base control is built from the prefab path given in the constructor, and Instance from the
/// base class is searched below for child objects by path and index.
/// </summary>
public class CraftArmorSelectMaterialBlock : DynamicControl
{
	/// <summary>
	/// Silver price text, which GetPriceValue wraps in red colour markup when the city lacks
	/// silver.
	/// </summary>
	private readonly Property<string> _privateSilverProperty = new Property<string>();

	private readonly Property<Texture2D> _privateResultMaterialClassProperty = new Property<Texture2D>();

	/// <summary>
	/// Icon of the armour being crafted, set from the armour dictionary in CreateControls,
	/// UpdatePercentage and SetResult.
	/// </summary>
	private readonly Property<Texture2D> _privateResultMaterialImageProperty = new Property<Texture2D>();

	/// <summary>
	/// Per-slot material icons; UpdatePercentage clears all four to null, then refills them from
	/// the material dictionary.
	/// </summary>
	private readonly Property<Texture2D> _privateFirstMaterialImageProperty = new Property<Texture2D>();

	private readonly Property<Texture2D> _privateSecondMaterialImageProperty = new Property<Texture2D>();

	private readonly Property<Texture2D> _privateThirdMaterialImageProperty = new Property<Texture2D>();

	private readonly Property<Texture2D> _privateFourthMaterialImageProperty = new Property<Texture2D>();

	/// <summary>
	/// Set to true by UpdatePercentage for a None-class slot whose Enabled flag is false.
	/// </summary>
	private readonly Property<bool> _privateFirstMaterialEnabledProperty = new Property<bool>();

	private readonly Property<bool> _privateSecondMaterialEnabledProperty = new Property<bool>();

	private readonly Property<bool> _privateThirdMaterialEnabledProperty = new Property<bool>();

	private readonly Property<bool> _privateFourthMaterialEnabledProperty = new Property<bool>();

	/// <summary>
	/// Set to true by UpdatePercentage when a slot is enabled, has class None and lacks its
	/// material; that slot is also tinted red.
	/// </summary>
	private readonly Property<bool> _privateFirstMaterialPresentProperty = new Property<bool>();

	private readonly Property<bool> _privateSecondMaterialPresentProperty = new Property<bool>();

	private readonly Property<bool> _privateThirdMaterialPresentProperty = new Property<bool>();

	private readonly Property<bool> _privateFourthMaterialPresentProperty = new Property<bool>();

	/// <summary>
	/// Per-slot class background textures, loaded by SelectMaterial from a resource path built from
	/// the class number and cleared by UpdatePercentage.
	/// </summary>
	private readonly Property<Texture2D> _privateOneMaterialClassProperty = new Property<Texture2D>();

	private readonly Property<Texture2D> _privateTwoMaterialClassProperty = new Property<Texture2D>();

	private readonly Property<Texture2D> _privateThereMaterialClassProperty = new Property<Texture2D>();

	private readonly Property<Texture2D> _privateFourMaterialClassProperty = new Property<Texture2D>();

	private readonly Property<string> _privateArmorNameProperty = new Property<string>();

	/// <summary>
	/// Number of map entries whose Enabled flag is true; for example, three enabled slots out of
	/// four give 3.
	/// </summary>
	private readonly Property<int> _privateExistSlotCountProperty = new Property<int>();

	/// <summary>
	/// There are six diagram segments, one per material class, and their fillAmount values stack,
	/// so each segment holds the cumulative end of its class range.
	/// </summary>
	private UISprite _epicSprite;

	private UISprite _legendarySprite;

	private UISprite _magicSprite;

	private UISprite _unusualSprite;

	private UISprite _usualSprite;

	private UISprite _simpleSprite;

	/// <summary>
	/// Holds the four slot textures, whose alpha drops to 0.5 when a slot's material is missing.
	/// </summary>
	protected MaterialHelper _helper;

	/// <summary>
	/// Slot frame sprites, tinted white or red by the SetSlotNAvailableStatus methods.
	/// </summary>
	private UISprite _oneSprite;

	private UISprite _twoSprite;

	private UISprite _thereSprite;

	private UISprite _fourSprite;

	/// <summary>
	/// Class shares in percent, from 0 to 100, left by the last UpdatePercentage call;
	/// ShowPercentegeValue and GetLowerAmount read them, and a zero share leaves that class's
	/// segment empty.
	/// </summary>
	private double _usualPecent;

	private double _unusualPecent;

	private double _simplePecent;

	private double _magicPecent;

	private double _legendaryPecent;

	private double _epicPecent;

	/// <summary>
	/// The armour being crafted, which supplies the name, the icon lookup id, the silver price and
	/// the Obtains value passed to the buy panel.
	/// </summary>
	private readonly DictionaryInfo.Armor _armor;

	/// <summary>
	/// Maps each slot to its material state from the last UpdatePercentage call; the click handlers
	/// and SelectMaterial index it, so it must be set before they run.
	/// </summary>
	public Dictionary<MaterialSlot, CraftSelectedMaterial> EnabledMaterials;

	public Dictionary<MaterialClassType, int> SelectedMaterials;

	/// <summary>
	/// Raised by a slot click when that slot is both enabled and present, passing the slot and the
	/// whole slot map.
	/// </summary>
	public event Parameter2Handler<MaterialSlot, Dictionary<MaterialSlot, CraftSelectedMaterial>> ClickEvent;

	/// <summary>
	/// Each binding comes as a Property holder for the UI plus a plain accessor that reads and
	/// writes through GetValue and SetValue.
	/// </summary>
	public Property<string> SilverProperty
	{
		get
		{
			return _privateSilverProperty;
		}
	}

	public string Silver
	{
		get
		{
			return SilverProperty.GetValue();
		}
		set
		{
			SilverProperty.SetValue(value);
		}
	}

	public Property<Texture2D> ResultMaterialClassProperty
	{
		get
		{
			return _privateResultMaterialClassProperty;
		}
	}

	public Texture2D ResultMaterialClass
	{
		get
		{
			return ResultMaterialClassProperty.GetValue();
		}
		set
		{
			ResultMaterialClassProperty.SetValue(value);
		}
	}

	public Property<Texture2D> ResultMaterialImageProperty
	{
		get
		{
			return _privateResultMaterialImageProperty;
		}
	}

	public Texture2D ResultMaterialImage
	{
		get
		{
			return ResultMaterialImageProperty.GetValue();
		}
		set
		{
			ResultMaterialImageProperty.SetValue(value);
		}
	}

	public Property<Texture2D> FirstMaterialImageProperty
	{
		get
		{
			return _privateFirstMaterialImageProperty;
		}
	}

	public Texture2D FirstMaterialImage
	{
		get
		{
			return FirstMaterialImageProperty.GetValue();
		}
		set
		{
			FirstMaterialImageProperty.SetValue(value);
		}
	}

	public Property<Texture2D> SecondMaterialImageProperty
	{
		get
		{
			return _privateSecondMaterialImageProperty;
		}
	}

	public Texture2D SecondMaterialImage
	{
		get
		{
			return SecondMaterialImageProperty.GetValue();
		}
		set
		{
			SecondMaterialImageProperty.SetValue(value);
		}
	}

	public Property<Texture2D> ThirdMaterialImageProperty
	{
		get
		{
			return _privateThirdMaterialImageProperty;
		}
	}

	public Texture2D ThirdMaterialImage
	{
		get
		{
			return ThirdMaterialImageProperty.GetValue();
		}
		set
		{
			ThirdMaterialImageProperty.SetValue(value);
		}
	}

	public Property<Texture2D> FourthMaterialImageProperty
	{
		get
		{
			return _privateFourthMaterialImageProperty;
		}
	}

	public Texture2D FourthMaterialImage
	{
		get
		{
			return FourthMaterialImageProperty.GetValue();
		}
		set
		{
			FourthMaterialImageProperty.SetValue(value);
		}
	}

	public Property<bool> FirstMaterialEnabledProperty
	{
		get
		{
			return _privateFirstMaterialEnabledProperty;
		}
	}

	public bool FirstMaterialEnabled
	{
		get
		{
			return FirstMaterialEnabledProperty.GetValue();
		}
		set
		{
			FirstMaterialEnabledProperty.SetValue(value);
		}
	}

	public Property<bool> SecondMaterialEnabledProperty
	{
		get
		{
			return _privateSecondMaterialEnabledProperty;
		}
	}

	public bool SecondMaterialEnabled
	{
		get
		{
			return SecondMaterialEnabledProperty.GetValue();
		}
		set
		{
			SecondMaterialEnabledProperty.SetValue(value);
		}
	}

	public Property<bool> ThirdMaterialEnabledProperty
	{
		get
		{
			return _privateThirdMaterialEnabledProperty;
		}
	}

	public bool ThirdMaterialEnabled
	{
		get
		{
			return ThirdMaterialEnabledProperty.GetValue();
		}
		set
		{
			ThirdMaterialEnabledProperty.SetValue(value);
		}
	}

	public Property<bool> FourthMaterialEnabledProperty
	{
		get
		{
			return _privateFourthMaterialEnabledProperty;
		}
	}

	public bool FourthMaterialEnabled
	{
		get
		{
			return FourthMaterialEnabledProperty.GetValue();
		}
		set
		{
			FourthMaterialEnabledProperty.SetValue(value);
		}
	}

	public Property<bool> FirstMaterialPresentProperty
	{
		get
		{
			return _privateFirstMaterialPresentProperty;
		}
	}

	public bool FirstMaterialPresent
	{
		get
		{
			return FirstMaterialPresentProperty.GetValue();
		}
		set
		{
			FirstMaterialPresentProperty.SetValue(value);
		}
	}

	public Property<bool> SecondMaterialPresentProperty
	{
		get
		{
			return _privateSecondMaterialPresentProperty;
		}
	}

	public bool SecondMaterialPresent
	{
		get
		{
			return SecondMaterialPresentProperty.GetValue();
		}
		set
		{
			SecondMaterialPresentProperty.SetValue(value);
		}
	}

	public Property<bool> ThirdMaterialPresentProperty
	{
		get
		{
			return _privateThirdMaterialPresentProperty;
		}
	}

	public bool ThirdMaterialPresent
	{
		get
		{
			return ThirdMaterialPresentProperty.GetValue();
		}
		set
		{
			ThirdMaterialPresentProperty.SetValue(value);
		}
	}

	public Property<bool> FourthMaterialPresentProperty
	{
		get
		{
			return _privateFourthMaterialPresentProperty;
		}
	}

	public bool FourthMaterialPresent
	{
		get
		{
			return FourthMaterialPresentProperty.GetValue();
		}
		set
		{
			FourthMaterialPresentProperty.SetValue(value);
		}
	}

	public Property<Texture2D> OneMaterialClassProperty
	{
		get
		{
			return _privateOneMaterialClassProperty;
		}
	}

	public Texture2D OneMaterialClass
	{
		get
		{
			return OneMaterialClassProperty.GetValue();
		}
		set
		{
			OneMaterialClassProperty.SetValue(value);
		}
	}

	public Property<Texture2D> TwoMaterialClassProperty
	{
		get
		{
			return _privateTwoMaterialClassProperty;
		}
	}

	public Texture2D TwoMaterialClass
	{
		get
		{
			return TwoMaterialClassProperty.GetValue();
		}
		set
		{
			TwoMaterialClassProperty.SetValue(value);
		}
	}

	public Property<Texture2D> ThereMaterialClassProperty
	{
		get
		{
			return _privateThereMaterialClassProperty;
		}
	}

	public Texture2D ThereMaterialClass
	{
		get
		{
			return ThereMaterialClassProperty.GetValue();
		}
		set
		{
			ThereMaterialClassProperty.SetValue(value);
		}
	}

	public Property<Texture2D> FourMaterialClassProperty
	{
		get
		{
			return _privateFourMaterialClassProperty;
		}
	}

	public Texture2D FourMaterialClass
	{
		get
		{
			return FourMaterialClassProperty.GetValue();
		}
		set
		{
			FourMaterialClassProperty.SetValue(value);
		}
	}

	public Property<string> ArmorNameProperty
	{
		get
		{
			return _privateArmorNameProperty;
		}
	}

	public string ArmorName
	{
		get
		{
			return ArmorNameProperty.GetValue();
		}
		set
		{
			ArmorNameProperty.SetValue(value);
		}
	}

	public Property<int> ExistSlotCountProperty
	{
		get
		{
			return _privateExistSlotCountProperty;
		}
	}

	public int ExistSlotCount
	{
		get
		{
			return ExistSlotCountProperty.GetValue();
		}
		set
		{
			ExistSlotCountProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Passes the prefab path to the base control and keeps the armour for CreateControls, pricing
	/// and buying.
	/// </summary>
	public CraftArmorSelectMaterialBlock(DictionaryInfo.Armor armor)
		: base("BuildingsPanel/Blacksmith/Craft/CraftArmorPanel/SelectedCraftMaterials")
	{
		_armor = armor;
	}

	public override void Clean()
	{
		base.Clean();
		// Balances the subscription made in CreateControls; without it the city manager would keep
		// calling OnResourcesChanged on a cleaned control.
		CoreBase.Game.CityManager.ResourcesChanged -= OnResourcesChanged;
	}

	/// <summary>
	/// Fills the bound name, icon and silver text, then caches the helper and slot sprites that
	/// UpdatePercentage and the status methods need, and subscribes to resource changes last.
	/// </summary>
	protected override void CreateControls()
	{
		base.CreateControls();
		ArmorName = _armor.Name;
		SetImage(ResultMaterialImageProperty, CoreBase.Game.Dictionary.Armors[_armor.Id].IconURL);
		OnResourcesChanged();
		_helper = Instance.GetComponentInChildren<MaterialHelper>();
		// Slot frames come from children 0, 1, 3 and 4 of Textures, in slot order One, Two, There,
		// Four.
		_oneSprite = Instance.transform.Find("Textures").GetChild(0).GetComponentInChildren<UISprite>();
		_twoSprite = Instance.transform.Find("Textures").GetChild(1).GetComponentInChildren<UISprite>();
		_thereSprite = Instance.transform.Find("Textures").GetChild(3).GetComponentInChildren<UISprite>();
		_fourSprite = Instance.transform.Find("Textures").GetChild(4).GetComponentInChildren<UISprite>();
		InitColorsSprites();
		CoreBase.Game.CityManager.ResourcesChanged += OnResourcesChanged;
	}

	/// <summary>
	/// Recomputes the price text whenever city resources change, so the red not-enough colouring
	/// follows the current silver stock; an armour with no price shows "0".
	/// </summary>
	private void OnResourcesChanged()
	{
		Silver = ((_armor.ResourcePrice == null) ? "0" : GetPriceValue(ResourceType.Silver, _armor.ResourcePrice.Value));
	}

	/// <summary>
	/// Does nothing for a slot missing from the map. An enabled, present slot raises ClickEvent if
	/// it has a listener, and an enabled slot whose material is not present opens the material info
	/// panel instead. The two branches test Present oppositely, so at most one runs, and a disabled
	/// slot triggers neither.
	/// </summary>
	public void OneClick()
	{
		if (!EnabledMaterials.ContainsKey(MaterialSlot.One))
		{
			return;
		}
		if (this.ClickEvent != null && EnabledMaterials[MaterialSlot.One].Enabled && EnabledMaterials[MaterialSlot.One].Present)
		{
			this.ClickEvent(MaterialSlot.One, EnabledMaterials);
		}
		if (!EnabledMaterials[MaterialSlot.One].Present && EnabledMaterials[MaterialSlot.One].Enabled)
		{
			PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<MaterialInfoPanel>(), null, -1f);
		}
	}

	/// <summary>
	/// Follows the same rules as OneClick, for slot Two.
	/// </summary>
	public void TwoClick()
	{
		if (!EnabledMaterials.ContainsKey(MaterialSlot.Two))
		{
			return;
		}
		if (this.ClickEvent != null && EnabledMaterials[MaterialSlot.Two].Enabled && EnabledMaterials[MaterialSlot.Two].Present)
		{
			this.ClickEvent(MaterialSlot.Two, EnabledMaterials);
		}
		if (!EnabledMaterials[MaterialSlot.Two].Present && EnabledMaterials[MaterialSlot.Two].Enabled)
		{
			PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<MaterialInfoPanel>(), null, -1f);
		}
	}

	/// <summary>
	/// Follows the same rules as OneClick, for slot There.
	/// </summary>
	public void ThereClick()
	{
		if (!EnabledMaterials.ContainsKey(MaterialSlot.There))
		{
			return;
		}
		if (this.ClickEvent != null && EnabledMaterials[MaterialSlot.There].Enabled && EnabledMaterials[MaterialSlot.There].Present)
		{
			this.ClickEvent(MaterialSlot.There, EnabledMaterials);
		}
		if (!EnabledMaterials[MaterialSlot.There].Present && EnabledMaterials[MaterialSlot.There].Enabled)
		{
			PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<MaterialInfoPanel>(), null, -1f);
		}
	}

	/// <summary>
	/// Follows the same rules as OneClick, for slot Four.
	/// </summary>
	public void FourClick()
	{
		if (!EnabledMaterials.ContainsKey(MaterialSlot.Four))
		{
			return;
		}
		if (this.ClickEvent != null && EnabledMaterials[MaterialSlot.Four].Enabled && EnabledMaterials[MaterialSlot.Four].Present)
		{
			this.ClickEvent(MaterialSlot.Four, EnabledMaterials);
		}
		if (!EnabledMaterials[MaterialSlot.Four].Present && EnabledMaterials[MaterialSlot.Four].Enabled)
		{
			PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<MaterialInfoPanel>(), null, -1f);
		}
	}

	/// <summary>
	/// Finds the six class segments by fixed path under Textures/Main/Colors; if a path is absent,
	/// Find returns null and the chained GetComponentInChildren call throws.
	/// </summary>
	protected virtual void InitColorsSprites()
	{
		_epicSprite = Instance.transform.Find("Textures/Main/Colors/Epic").GetComponentInChildren<UISprite>();
		_legendarySprite = Instance.transform.Find("Textures/Main/Colors/Legendary").GetComponentInChildren<UISprite>();
		_magicSprite = Instance.transform.Find("Textures/Main/Colors/Magic").GetComponentInChildren<UISprite>();
		_unusualSprite = Instance.transform.Find("Textures/Main/Colors/Unusual").GetComponentInChildren<UISprite>();
		_usualSprite = Instance.transform.Find("Textures/Main/Colors/Usual").GetComponentInChildren<UISprite>();
		_simpleSprite = Instance.transform.Find("Textures/Main/Colors/Simple").GetComponentInChildren<UISprite>();
	}

	/// <summary>
	/// Available gives a white frame and full texture alpha; unavailable gives a red frame and 0.5
	/// alpha.
	/// </summary>
	protected virtual void SetSlot1AvailableStatus(bool available)
	{
		_oneSprite.color = (available ? new Color(1f, 1f, 1f) : new Color(1f, 0f, 0f));
		_helper.FirsTexture.alpha = (available ? 1f : 0.5f);
	}

	/// <summary>
	/// Does the same as SetSlot1AvailableStatus, for slot Two.
	/// </summary>
	protected virtual void SetSlot2AvailableStatus(bool available)
	{
		_twoSprite.color = (available ? new Color(1f, 1f, 1f) : new Color(1f, 0f, 0f));
		_helper.SecondTexture.alpha = (available ? 1f : 0.5f);
	}

	/// <summary>
	/// Does the same as SetSlot1AvailableStatus, for slot There.
	/// </summary>
	protected virtual void SetSlot3AvailableStatus(bool available)
	{
		_thereSprite.color = (available ? new Color(1f, 1f, 1f) : new Color(1f, 0f, 0f));
		_helper.ThirdTexture.alpha = (available ? 1f : 0.5f);
	}

	/// <summary>
	/// Does the same as SetSlot1AvailableStatus, for slot Four.
	/// </summary>
	protected virtual void SetSlot4AvailableStatus(bool available)
	{
		_fourSprite.color = (available ? new Color(1f, 1f, 1f) : new Color(1f, 0f, 0f));
		_helper.FourthTexture.alpha = (available ? 1f : 0.5f);
	}

	protected virtual void SetResultSlotAvailableStatus(bool available)
	{
	}

	/// <summary>
	/// Redraws every slot from the given state and recomputes the class shares. Images are cleared
	/// and every slot is reset to available first, so only the slots handled in the loop change.
	/// allPresent stays true unless an enabled None-class slot lacks its material, and in that case
	/// the diagram is zeroed instead of filled.
	/// </summary>
	public void UpdatePercentage(Dictionary<MaterialSlot, CraftSelectedMaterial> enabledMaterials, Dictionary<MaterialClassType, int> selectedMaterials)
	{
		SetImage(ResultMaterialImageProperty, CoreBase.Game.Dictionary.Armors[_armor.Id].IconURL);
		bool allPresent = true;
		// Stored before the loops because SelectMaterial and the click handlers read this field.
		EnabledMaterials = enabledMaterials;
		SelectedMaterials = selectedMaterials;
		Silver = ((_armor.ResourcePrice == null) ? "0" : GetPriceValue(ResourceType.Silver, _armor.ResourcePrice.Value));
		SetImageFromResource(OneMaterialClassProperty, null);
		SetImageFromResource(TwoMaterialClassProperty, null);
		SetImageFromResource(ThereMaterialClassProperty, null);
		SetImageFromResource(FourMaterialClassProperty, null);
		SetImage(FirstMaterialImageProperty, null);
		SetImage(SecondMaterialImageProperty, null);
		SetImage(ThirdMaterialImageProperty, null);
		SetImage(FourthMaterialImageProperty, null);
		ExistSlotCount = enabledMaterials.Count((KeyValuePair<MaterialSlot, CraftSelectedMaterial> m) => m.Value.Enabled);
		double simpleCount = 0.0;
		double usualCount = 0.0;
		double unusualCount = 0.0;
		double magicCount = 0.0;
		double legendaryCount = 0.0;
		double epicCount = 0.0;
		// Every slot starts as available and only missing materials below turn red, so a slot
		// resolved since the last call loses its red tint.
		SetSlot1AvailableStatus(available: true);
		SetSlot2AvailableStatus(available: true);
		SetSlot3AvailableStatus(available: true);
		SetSlot4AvailableStatus(available: true);
		foreach (KeyValuePair<MaterialSlot, CraftSelectedMaterial> enabledMaterial in EnabledMaterials)
		{
			// A slot with a non-zero class shows its class background and material icon.
			if (enabledMaterial.Value.ClassType != 0)
			{
				SelectMaterial(enabledMaterial.Key, enabledMaterial.Value.MaterialId);
			}
			// For None-class slots, a disabled one only sets its Enabled binding, and an enabled
			// one with its material present is skipped. An enabled one without its material clears
			// allPresent, shows the material icon and is marked unavailable.
			if (enabledMaterial.Value.ClassType == MaterialClassType.None)
			{
				if (!enabledMaterial.Value.Enabled)
				{
					switch (enabledMaterial.Key)
					{
					case MaterialSlot.One:
						FirstMaterialEnabled = true;
						break;
					case MaterialSlot.Two:
						SecondMaterialEnabled = true;
						break;
					case MaterialSlot.There:
						ThirdMaterialEnabled = true;
						break;
					case MaterialSlot.Four:
						FourthMaterialEnabled = true;
						break;
					}
				}
				else
				{
					if (enabledMaterial.Value.Present)
					{
						continue;
					}
					allPresent = false;
					switch (enabledMaterial.Key)
					{
					case MaterialSlot.One:
						SetImage(FirstMaterialImageProperty, CoreBase.Game.Dictionary.Materials[enabledMaterial.Value.MaterialId].Icon);
						SetSlot1AvailableStatus(available: false);
						FirstMaterialPresent = true;
						break;
					case MaterialSlot.Two:
						SetImage(SecondMaterialImageProperty, CoreBase.Game.Dictionary.Materials[enabledMaterial.Value.MaterialId].Icon);
						SetSlot2AvailableStatus(available: false);
						SecondMaterialPresent = true;
						break;
					case MaterialSlot.There:
						SetImage(ThirdMaterialImageProperty, CoreBase.Game.Dictionary.Materials[enabledMaterial.Value.MaterialId].Icon);
						SetSlot3AvailableStatus(available: false);
						ThirdMaterialPresent = true;
						break;
					case MaterialSlot.Four:
						SetImage(FourthMaterialImageProperty, CoreBase.Game.Dictionary.Materials[enabledMaterial.Value.MaterialId].Icon);
						SetSlot4AvailableStatus(available: false);
						FourthMaterialPresent = true;
						break;
					}
				}
			}
		}
		// Counts slots per class; None and any other value add nothing.
		foreach (KeyValuePair<MaterialSlot, CraftSelectedMaterial> item in enabledMaterials)
		{
			switch (item.Value.ClassType)
			{
			case MaterialClassType.Simple:
				simpleCount += 1.0;
				break;
			case MaterialClassType.Usual:
				usualCount += 1.0;
				break;
			case MaterialClassType.Unusual:
				unusualCount += 1.0;
				break;
			case MaterialClassType.Magic:
				magicCount += 1.0;
				break;
			case MaterialClassType.Epic:
				epicCount += 1.0;
				break;
			case MaterialClassType.Legendary:
				legendaryCount += 1.0;
				break;
			}
		}
		// Each class gets a weight that halves along the order: Simple 32, Usual 16, Unusual 8,
		// Magic 4, Epic 2, Legendary 1. A class's share is 100 × count × weight ÷ the sum of count
		// × weight over all classes. For example, one Simple and one Usual slot give a sum of 48,
		// so Simple gets 66.67% and Usual 33.33%.
		if (allPresent)
		{
			_simplePecent = 100.0 * (simpleCount * 32.0 / (simpleCount * 32.0 + usualCount * 16.0 + unusualCount * 8.0 + magicCount * 4.0 + epicCount * 2.0 + legendaryCount));
			_usualPecent = 100.0 * (usualCount * 16.0 / (simpleCount * 32.0 + usualCount * 16.0 + unusualCount * 8.0 + magicCount * 4.0 + epicCount * 2.0 + legendaryCount));
			_unusualPecent = 100.0 * (unusualCount * 8.0 / (simpleCount * 32.0 + usualCount * 16.0 + unusualCount * 8.0 + magicCount * 4.0 + epicCount * 2.0 + legendaryCount));
			_magicPecent = 100.0 * (magicCount * 4.0 / (simpleCount * 32.0 + usualCount * 16.0 + unusualCount * 8.0 + magicCount * 4.0 + epicCount * 2.0 + legendaryCount));
			_epicPecent = 100.0 * (epicCount * 2.0 / (simpleCount * 32.0 + usualCount * 16.0 + unusualCount * 8.0 + magicCount * 4.0 + epicCount * 2.0 + legendaryCount));
			_legendaryPecent = 100.0 * (legendaryCount * 1.0 / (simpleCount * 32.0 + usualCount * 16.0 + unusualCount * 8.0 + magicCount * 4.0 + epicCount * 2.0 + legendaryCount));
			ShowPercentegeValue(100);
		}
		else
		{
			// When a material is missing, every share is zero, and ShowPercentegeValue(0) then
			// sets every segment to 0.
			_simplePecent = 0.0;
			_usualPecent = 0.0;
			_unusualPecent = 0.0;
			_magicPecent = 0.0;
			_epicPecent = 0.0;
			_legendaryPecent = 0.0;
			ShowPercentegeValue(0);
		}
	}

	/// <summary>
	/// Empties all six segments directly, without touching the stored shares.
	/// </summary>
	public void ResetDiagram()
	{
		_epicSprite.fillAmount = 0f;
		_legendarySprite.fillAmount = 0f;
		_magicSprite.fillAmount = 0f;
		_unusualSprite.fillAmount = 0f;
		_usualSprite.fillAmount = 0f;
		_simpleSprite.fillAmount = 0f;
	}

	/// <summary>
	/// The background path ends in the class's numeric value, so a class valued 3 loads
	/// materialClassBackground/material_background3. The method reads EnabledMaterials[id], so the
	/// slot must already be in the map; a slot value outside the four cases does nothing.
	/// </summary>
	public void SelectMaterial(MaterialSlot id, int materialId)
	{
		switch (id)
		{
		case MaterialSlot.One:
			SetImageFromResource(OneMaterialClassProperty, "materialClassBackground/material_background" + (int)EnabledMaterials[id].ClassType);
			SetImage(FirstMaterialImageProperty, CoreBase.Game.Dictionary.Materials[materialId].Icon);
			break;
		case MaterialSlot.Two:
			SetImageFromResource(TwoMaterialClassProperty, "materialClassBackground/material_background" + (int)EnabledMaterials[id].ClassType);
			SetImage(SecondMaterialImageProperty, CoreBase.Game.Dictionary.Materials[materialId].Icon);
			break;
		case MaterialSlot.There:
			SetImageFromResource(ThereMaterialClassProperty, "materialClassBackground/material_background" + (int)EnabledMaterials[id].ClassType);
			SetImage(ThirdMaterialImageProperty, CoreBase.Game.Dictionary.Materials[materialId].Icon);
			break;
		case MaterialSlot.Four:
			SetImageFromResource(FourMaterialClassProperty, "materialClassBackground/material_background" + (int)EnabledMaterials[id].ClassType);
			SetImage(FourthMaterialImageProperty, CoreBase.Game.Dictionary.Materials[materialId].Icon);
			break;
		}
	}

	/// <summary>
	/// Defaults to the current city, clamps negative counts to 0 and formats the count. When the
	/// city lacks that resource, it wraps the text in the colour prefix and the closing [-] tag.
	/// </summary>
	protected string GetPriceValue(ResourceType type, long count, CityData city = null)
	{
		if (city == null)
		{
			city = CoreBase.Game.User.CurrentCity;
		}
		if (count < 0)
		{
			count = 0L;
		}
		string text = Helper.ConvertIntNumberToString(count);
		bool enough = DataHelper.IsResourcesEnough(type, count, city.Id);
		if (!enough)
		{
			text = string.Format(GetNotEnoughSilverColor() + "{0}[-]", text);
		}
		return text;
	}

	/// <summary>
	/// Colour markup prefix used for a price the city cannot afford; a subclass may override it.
	/// </summary>
	protected virtual string GetNotEnoughSilverColor()
	{
		return "[FF0000]";
	}

	/// <summary>
	/// Sets each segment to the end of its range: the fill of the nearest lower class with a
	/// non-zero share, plus this class's share scaled by percent. Segments are set from Simple
	/// upwards because GetLowerAmount reads fills already set in this call. For example, with
	/// Simple at 66.67 and Usual at 33.33 and percent 100, the Simple fill is 0.6667, the Usual
	/// fill is 0.6667 + 0.3333 = 1.0, and the rest are 0.
	/// </summary>
	protected virtual void ShowPercentegeValue(int percent)
	{
		_simpleSprite.fillAmount = GetLowerAmount(MaterialClassType.Simple, root: true, percent) + (float)(_simplePecent / 100.0 * (double)percent) * 0.01f;
		_usualSprite.fillAmount = GetLowerAmount(MaterialClassType.Usual, root: true, percent) + (float)(_usualPecent / 100.0 * (double)percent) * 0.01f;
		_unusualSprite.fillAmount = GetLowerAmount(MaterialClassType.Unusual, root: true, percent) + (float)(_unusualPecent / 100.0 * (double)percent) * 0.01f;
		_magicSprite.fillAmount = GetLowerAmount(MaterialClassType.Magic, root: true, percent) + (float)(_magicPecent / 100.0 * (double)percent) * 0.01f;
		_epicSprite.fillAmount = GetLowerAmount(MaterialClassType.Epic, root: true, percent) + (float)(_epicPecent / 100.0 * (double)percent) * 0.01f;
		_legendarySprite.fillAmount = GetLowerAmount(MaterialClassType.Legendary, root: true, percent) + (float)(_legendaryPecent / 100.0 * (double)percent) * 0.01f;
	}

	/// <summary>
	/// With root true, a class with a zero share returns 0, so its segment stays empty. Otherwise
	/// it walks down the class order with root false until it reaches a class with a non-zero share
	/// and returns that segment's current fill, or returns 0 once past Simple.
	/// </summary>
	protected virtual float GetLowerAmount(MaterialClassType type, bool root, int percent)
	{
		switch (type)
		{
		case MaterialClassType.Simple:
			if (_simplePecent == 0.0 && root)
			{
				return 0f;
			}
			if (_simplePecent != 0.0 && !root)
			{
				return _simpleSprite.fillAmount;
			}
			return 0f;
		case MaterialClassType.Usual:
			if (_usualPecent == 0.0 && root)
			{
				return 0f;
			}
			if (_usualPecent != 0.0 && !root)
			{
				return _usualSprite.fillAmount;
			}
			return GetLowerAmount(MaterialClassType.Simple, root: false, percent);
		case MaterialClassType.Unusual:
			if (_unusualPecent == 0.0 && root)
			{
				return 0f;
			}
			if (_unusualPecent != 0.0 && !root)
			{
				return _unusualSprite.fillAmount;
			}
			return GetLowerAmount(MaterialClassType.Usual, root: false, percent);
		case MaterialClassType.Magic:
			if (_magicPecent == 0.0 && root)
			{
				return 0f;
			}
			if (_magicPecent != 0.0 && !root)
			{
				return _magicSprite.fillAmount;
			}
			return GetLowerAmount(MaterialClassType.Unusual, root: false, percent);
		case MaterialClassType.Epic:
			if (_epicPecent == 0.0 && root)
			{
				return 0f;
			}
			if (_epicPecent != 0.0 && !root)
			{
				return _epicSprite.fillAmount;
			}
			return GetLowerAmount(MaterialClassType.Magic, root: false, percent);
		case MaterialClassType.Legendary:
			if (_legendaryPecent == 0.0 && root)
			{
				return 0f;
			}
			if (_legendaryPecent != 0.0 && !root)
			{
				return _legendarySprite.fillAmount;
			}
			return GetLowerAmount(MaterialClassType.Epic, root: false, percent);
		default:
			return 0f;
		}
	}

	/// <summary>
	/// Empty hook called by SetResult before the result icon changes; subclasses may override it.
	/// </summary>
	public virtual void CraftCurrentArmor()
	{
	}

	/// <summary>
	/// Shows the icon of the armour in data, looked up by data.Id, which may differ from the armour
	/// given to the constructor.
	/// </summary>
	public void SetResult(ArmorData data)
	{
		CraftCurrentArmor();
		SetImage(ResultMaterialImageProperty, CoreBase.Game.Dictionary.Armors[data.Id].IconURL);
	}

	/// <summary>
	/// Clears only the result class background and leaves the result image as it is.
	/// </summary>
	public void ClearResult()
	{
		SetImageFromResource(ResultMaterialClassProperty, null);
	}

	public void BuySilver()
	{
		// Opens the buy panel only when silver is short. An armour with no resource price is
		// treated as costing 0, like the checks elsewhere that show it as "0".
		if (!DataHelper.IsResourcesEnough(ResourceType.Silver, (_armor.ResourcePrice == null) ? 0L : _armor.ResourcePrice.Value, CoreBase.Game.User.CurrentCity.Id))
		{
			PanelManager.OpenResourceBuyPanel(CoreBase.Game.User.CurrentCityId, _armor.Obtains, 1);
		}
	}
}
