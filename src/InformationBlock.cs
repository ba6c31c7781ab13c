/*
 * Builds the information panel for one craftable armor, with its title, minimum level, silver
 * price, material controls and a percentage block. All inputs arrive at construction.
 * CreateControls adds children in a fixed vertical order: an offset, the material controls,
 * spacing, the percentage block, then more spacing. The hint is bound to two frames inside the
 * percentage block, and clicking them loads the block's current percentages into the hint. The
 * silver price is wrapped in a colour tag when the city lacks enough silver, and clicking the
 * panel plays a sound and opens the craft panel for this armor.
 */
using System;
using System.Collections.Generic;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using Assets.Scripts.NGUIScripts.Dynamic.Controls.Common.Hint.Craft;

using ArmorType = DictionaryInfo.Armor;
using CraftItemType = CraftArmorItemMaterial;
using Data;

public class InformationBlock : DynamicControl
{
	protected readonly ArmorType _armor;
	private readonly int _materialsCount;

	/// <summary>
	/// Only handed on to the percentage block.
	/// </summary>
	private readonly Dictionary<MaterialClassType, int> _enabledMaterials;
	/// <summary>
	/// Only the values are used, and each one is added as a child.
	/// </summary>
	private readonly Dictionary<int, CraftItemType> _craftArmorItem;

	private readonly CraftHintControl _hint;
	private readonly bool _allMaterialsEnabled;
	private CraftPercentageBlock _percentageBlock;

	private readonly Property<string> _privateTitleProperty = new Property<string>();
	private readonly Property<string> _privateTimeLeftProperty = new Property<string>();
	private readonly Property<string> _privateLevelTextProperty = new Property<string>();
	private readonly Property<string> _privateSelectButtonTextProperty = new Property<string>();
	private readonly Property<string> _privateSilverTextProperty = new Property<string>();
	private readonly Property<string> _privateSilverCountProperty = new Property<string>();
	private readonly Property<bool> _privateLevelEnabledProperty = new Property<bool>();
	private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();

	public InformationBlock(ArmorType armor, bool allMaterialsEnabled,
		Dictionary<MaterialClassType, int> enabledMaterials, Dictionary<int, CraftItemType> craftArmorItem, int materialsCount,
		CraftHintControl hint)
		: base("BuildingsPanel/Blacksmith/Craft/ArmorItemInformationBlock")
	{
		_armor = armor;
		_allMaterialsEnabled = allMaterialsEnabled;
		_enabledMaterials = enabledMaterials;
		_craftArmorItem = craftArmorItem;
		_materialsCount = materialsCount;
		_hint = hint;
	}

	public Property<string> TitleProperty
	{
		get { return _privateTitleProperty; }
	}
	public string Title
	{
		get { return TitleProperty.GetValue(); }
		set { TitleProperty.SetValue(value); }
	}

	public Property<string> TimeLeftProperty
	{
		get { return _privateTimeLeftProperty; }
	}
	public string TimeLeft
	{
		get { return TimeLeftProperty.GetValue(); }
		set { TimeLeftProperty.SetValue(value); }
	}

	public Property<string> LevelTextProperty
	{
		get { return _privateLevelTextProperty; }
	}
	public string LevelText
	{
		get { return LevelTextProperty.GetValue(); }
		set { LevelTextProperty.SetValue(value); }
	}

	public Property<string> SelectButtonTextProperty
	{
		get { return _privateSelectButtonTextProperty; }
	}
	public string SelectButtonText
	{
		get { return SelectButtonTextProperty.GetValue(); }
		set { SelectButtonTextProperty.SetValue(value); }
	}

	public Property<string> SilverTextProperty
	{
		get { return _privateSilverTextProperty; }
	}
	public string SilverText
	{
		get { return SilverTextProperty.GetValue(); }
		set { SilverTextProperty.SetValue(value); }
	}

	public Property<string> SilverCountProperty
	{
		get { return _privateSilverCountProperty; }
	}
	public string SilverCount
	{
		get { return SilverCountProperty.GetValue(); }
		set { SilverCountProperty.SetValue(value); }
	}

	public Property<bool> LevelEnabledProperty
	{
		get { return _privateLevelEnabledProperty; }
	}
	public bool LevelEnabled
	{
		get { return LevelEnabledProperty.GetValue(); }
		set { LevelEnabledProperty.SetValue(value); }
	}

	public Property<Texture2D> ImageProperty
	{
		get { return _privateImageProperty; }
	}
	public Texture2D Image
	{
		get { return ImageProperty.GetValue(); }
		set { ImageProperty.SetValue(value); }
	}

	/// <summary>
	/// Sets the size controller's parameters from the armor's boost count and the material count
	/// before the base computes the size; the boost parameter is left unchanged when the armor or
	/// its boosts are null.
	/// </summary>
	public override Point PreferableSize
	{
		get
		{
			if (_armor != null && _armor.MaterialBoosts != null)
			{
				_preferableSizeController.SetParameter("simplePrices", _armor.MaterialBoosts.Count);
			}

			_preferableSizeController.SetParameter("materialCount", _materialsCount);

			return base.PreferableSize;
		}
	}

	protected Dictionary<int, CraftItemType> CraftArmorItem
	{
		get { return _craftArmorItem; }
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// The armor id must be a key in the armor name table.
		Title = (string)Language.Armors.Armors_Name[_armor.Id];
		SetLevelText();

		SelectButtonText = Language.Common.Craft;
		SilverText = Language.Common.Silver + ":";

		// True when the hero meets the armor's minimum level; for example, a minimum of 15 with a
		// level 15 hero gives true.
		LevelEnabled = _armor.MinHeroLevel <= CoreBase.Game.User.CurrentCity.Hero.Level;

		// Created before AddChildOffset but added only after the material controls, so it sits
		// below them.
		_percentageBlock = IoCSetup.Resolve<CraftPercentageBlock>(_armor, _enabledMaterials, _allMaterialsEnabled);

		AddChildOffset();
		UpdateItem();

		AddBeforePercentageBlockSpacing();
		AddChild(_percentageBlock);
		_percentageBlock.StartUpdate();
		AddAfterPercentageBlockSpacing();

		SetImage(ImageProperty, _armor.IconURL, false);

		// Runs after the percentage block has been added and started, because it looks up frames
		// inside that block's instance.
		InitHint();
	}

	protected virtual void AddBeforePercentageBlockSpacing()
	{
		AddChild(new VBorderSpacingControl(7));
	}

	protected virtual void AddAfterPercentageBlockSpacing()
	{
		AddChild(new VBorderSpacingControl(10));
	}

	protected virtual void SetLevelText()
	{
		LevelText = String.Format(Language.Attack_Dialog.Level, _armor.MinHeroLevel);
	}

	protected virtual void AddChildOffset()
	{
		AddChild(new VBorderSpacingControl(140));
	}

	/// <summary>
	/// Refreshes the silver text, then adds each material control as a child in the dictionary's
	/// enumeration order.
	/// </summary>
	protected virtual void UpdateItem()
	{
		UpdateSilverCount();

		foreach (var item in _craftArmorItem)
		{
			AddChild(item.Value);
		}
	}

	protected virtual void InitHint()
	{
		var topTarget = _percentageBlock.Instance.transform.Find("ItemHeader/FrameTop").gameObject;
		var frameTarget = _percentageBlock.Instance.transform.Find("ItemHeader/Frame").gameObject;
		// Registers the block's two frames as hint targets with OnClickTarget as the callback,
		// then refreshes the hint's events.
		_hint.RegisterTarget(topTarget, frameTarget, _percentageBlock, OnClickTarget, null, 5f, -1, -1);
		_hint.UpdateEvents();
	}

	protected void UpdateSilverCount()
	{
		// A null resource price shows "0" instead of a formatted value.
		SilverCount = _armor.ResourcePrice != null ? GetPriceValue(ResourceType.Silver, _armor.ResourcePrice.Value) : "0";
	}

	private void OnClickTarget()
	{
		var data = new PanelData();
		// Each key gets the property of the same quality; the hint
		// template reads these exact key names.
		data.Set("epicPercent", _percentageBlock.EpicPercent);
		data.Set("legendaryPercent", _percentageBlock.LegendaryPercent);
		data.Set("magicPercent", _percentageBlock.Magic);
		data.Set("unusualPercent", _percentageBlock.UnusualPercent);
		data.Set("usualPercent", _percentageBlock.UsualPercen);
		data.Set("simplePercent", _percentageBlock.SimplePercent);
		_hint.SetData(data);
	}

	/// <summary>
	/// Negative counts are clamped to zero before formatting, so -5 is treated as 0. When the city
	/// lacks that amount, the text is wrapped in the tag from GetNotEnoughSilverColor followed by a
	/// closing [-]; for example, 1200 silver with 800 available gets wrapped. With no city given,
	/// the user's current city is checked.
	/// </summary>
	protected string GetPriceValue(ResourceType type, long count, CityData city = null)
	{
		if (city == null)
		{
			city = CoreBase.Game.User.CurrentCity;
		}

		if (count < 0)
		{
			count = 0;
		}

		string priceText = Helper.ConvertIntNumberToString(count);
		if (!DataHelper.IsResourcesEnough(type, count, city.Id))
		{
			priceText = String.Format(GetNotEnoughSilverColor() + "{0}[-]", priceText);
		}

		return priceText;
	}

	/// <summary>
	/// Overridable so subclasses can supply a different tag; the default is red as a hex colour.
	/// </summary>
	protected virtual string GetNotEnoughSilverColor()
	{
		return "[FF0000]";
	}

	public void Click()
	{
		SoundManager.Instance.PlaySoundByName("click_base", string.Empty);
		PanelManager.OpenCraftArmorPanel(_armor, false);
	}
}
