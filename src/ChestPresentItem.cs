/*
 * One tile in the chest's row of presents. The constructor only stores the present, the optional
 * shared hint and the scratch flag. CreateControls finds the tile's tweens, leaves the tile nearly
 * transparent with the tweens off, fills the bindable fields from the present and registers a
 * click with the hint. EnableEffect later turns the tweens on to reveal the tile. Icons come
 * either from local resource paths or from dictionary entries, depending on the present type, and
 * titles come from localized text.
 */
using System;
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class ChestPresentItem : DynamicControl
{
	protected Data.PresentData _presentData;
	private readonly Property<bool> _privatePrizeEnabledProperty = new Property<bool>();
	private readonly Property<Texture2D> _privateIconProperty = new Property<Texture2D>();
	private readonly Property<bool> _privateShowTileRoundProperty = new Property<bool>();
	private readonly Property<bool> _privateIsUnitProperty = new Property<bool>();
	private readonly Property<bool> _privateIsJewelProperty = new Property<bool>();
	private readonly Property<bool> _privateIsMaterialProperty = new Property<bool>();
	private readonly Property<bool> _privateShowScratchProperty = new Property<bool>();
	private readonly Property<Texture2D> _privateMaterialClassProperty = new Property<Texture2D>();
	private readonly Property<string> _privateValueProperty = new Property<string>();
	private readonly Property<string> _privatePrizeTitleProperty = new Property<string>();

	/// <summary>
	/// Virtual so subclasses can point money, experience and VIP icons at other resources.
	/// </summary>
	protected virtual string MoneyIconPath
	{
		get { return "bonuses/gold"; }
	}

	protected virtual string XpIconPath
	{
		get { return "bonuses/xp"; }
	}

	protected virtual string VipIconPath
	{
		get { return "bonuses/vip"; }
	}

	private HintControl _hint;
	private bool _showScratch;

	/// <summary>
	/// The hint may be null, in which case the tile gets no click handler.
	/// </summary>
	public ChestPresentItem(Data.PresentData data, HintControl hint, bool showScratch = true, string prefabName = "ChestPanel/ChestPanelAward")
		: base(prefabName)
	{
		_presentData = data;
		_hint = hint;
		_showScratch = showScratch;
	}

	public Property<bool> PrizeEnabledProperty
	{
		get { return _privatePrizeEnabledProperty; }
	}

	public bool PrizeEnabled
	{
		set { PrizeEnabledProperty.SetValue(value); }
		get { return PrizeEnabledProperty.GetValue(); }
	}

	public Property<Texture2D> IconProperty
	{
		get { return _privateIconProperty; }
	}

	public Texture2D Icon
	{
		set { IconProperty.SetValue(value); }
		get { return IconProperty.GetValue(); }
	}

	public Property<bool> ShowTileRoundProperty
	{
		get { return _privateShowTileRoundProperty; }
	}

	public bool ShowTileRound
	{
		set { ShowTileRoundProperty.SetValue(value); }
		get { return ShowTileRoundProperty.GetValue(); }
	}

	public Property<bool> IsUnitProperty
	{
		get { return _privateIsUnitProperty; }
	}

	public bool IsUnit
	{
		set { IsUnitProperty.SetValue(value); }
		get { return IsUnitProperty.GetValue(); }
	}

	public Property<bool> IsJewelProperty
	{
		get { return _privateIsJewelProperty; }
	}

	public bool IsJewel
	{
		set { IsJewelProperty.SetValue(value); }
		get { return IsJewelProperty.GetValue(); }
	}

	public Property<bool> IsMaterialProperty
	{
		get { return _privateIsMaterialProperty; }
	}

	public bool IsMaterial
	{
		set { IsMaterialProperty.SetValue(value); }
		get { return IsMaterialProperty.GetValue(); }
	}

	public Property<bool> ShowScratchProperty
	{
		get { return _privateShowScratchProperty; }
	}

	public bool ShowScratch
	{
		set { ShowScratchProperty.SetValue(value); }
		get { return ShowScratchProperty.GetValue(); }
	}

	public Property<Texture2D> MaterialClassProperty
	{
		get { return _privateMaterialClassProperty; }
	}

	public Texture2D MaterialClass
	{
		set { MaterialClassProperty.SetValue(value); }
		get { return MaterialClassProperty.GetValue(); }
	}

	public Property<string> ValueProperty
	{
		get { return _privateValueProperty; }
	}

	public string Value
	{
		set { ValueProperty.SetValue(value); }
		get { return ValueProperty.GetValue(); }
	}

	public Property<string> PrizeTitleProperty
	{
		get { return _privatePrizeTitleProperty; }
	}

	public string PrizeTitle
	{
		set { PrizeTitleProperty.SetValue(value); }
		get { return PrizeTitleProperty.GetValue(); }
	}

	#region Variables

	private TweenAlpha _tweenAlpha;
	private TweenScale _tweenScale;

	#endregion

	protected override void CreateControls()
	{
		base.CreateControls();

		// Both tweens live on the "Tile" child, and that child must exist in the prefab.
		_tweenAlpha = Instance.transform.Find("Tile").GetComponent<TweenAlpha>();
		_tweenScale = Instance.transform.Find("Tile").GetComponent<TweenScale>();

		ShowScratch = _showScratch;

		// The tile starts almost invisible with its tweens off. Only EnableEffect starts them.
		Instance.transform.Find("Tile").GetComponent<UIWidget>().alpha = 0.001f;
		_tweenAlpha.enabled = false;
		_tweenScale.enabled = false;

		// Runs after the tile is set up, because the Jewelry case looks up a child of the tile.
		ApplyPresentData();

		if (_hint != null)
		{
			_hint.RegisterTarget(Instance, Instance, Parent, ItemClickHandler);
		}
	}

	protected virtual void ApplyPresentData()
	{
		// Types without a case here, such as Honor or Valor, get no icon but still get a value and
		// a title.
		switch (_presentData.Type)
		{
			case PresentType.Money:
				SetImageFromResource(IconProperty, MoneyIconPath, false);
				break;
			case PresentType.Xp:
				SetImageFromResource(IconProperty, XpIconPath, false);
				break;
			case PresentType.Vip:
				SetImageFromResource(IconProperty, VipIconPath, false);
				break;
			case PresentType.Item:
				// The dictionary indexers look up the id carried by the present, so that id must
				// be present in the loaded dictionary.
				SetImage(IconProperty, CoreBase.Game.Dictionary.Items[_presentData.ItemId].IconURL, false);
				break;
			case PresentType.Unit:
				IsUnit = true;

				// Unit icons use level 0.
				SetImage(IconProperty, DataHelper.GetUnitIcon(CoreBase.Game.Dictionary.Units[_presentData.UnitId], 0), false);
				break;
			case PresentType.Material:
				SetImage(IconProperty, CoreBase.Game.Dictionary.Materials[_presentData.MaterialId].Icon, false);

				// The class background is shown only when the material has a defined class.
				if (_presentData.MaterialClassType != MaterialClassType.Undefined)
				{
					IsMaterial = true;
					SetImageFromResource(MaterialClassProperty, DataHelper.GetMaterialBackgroundPath(_presentData.MaterialClassType), false);
				}
				break;
			case PresentType.Jewelry:
				IsJewel = true;

				// The jewel icon level is the material class cast to int.
				SetImage(IconProperty, CoreBase.Game.Dictionary.Jewels[_presentData.JewelryId].GetIconByLevel((int)_presentData.MaterialClassType), false);

				var materialClass = Instance.transform.Find("Tile/IconContainer/MaterialClass").GetComponent<UISprite>();

				Color color;
				// The class sprite's tint comes from the hex colour string for the material class.
				NguiColorBinding.HexToColor(DataHelper.GetMaterialClassTypeColor(_presentData.MaterialClassType), out color);
				materialClass.color = color;
				break;
			case PresentType.Resource:
				// A resource type without a case here leaves the icon unset.
				switch (_presentData.Resource)
				{
					case ResourceType.Food:
						SetImageFromResource(IconProperty, "market/market_food", false);
						break;
					case ResourceType.Wood:
						SetImageFromResource(IconProperty, "market/market_wood", false);
						break;
					case ResourceType.Metal:
						SetImageFromResource(IconProperty, "market/market_metal", false);
						break;
					case ResourceType.Stone:
						SetImageFromResource(IconProperty, "market/market_stone", false);
						break;
					case ResourceType.Silver:
						SetImageFromResource(IconProperty, "market/market_silver", false);
						break;
				}
				break;
		}

		// The text is the prefix followed by the value formatted by
		// Helper.FormatNumberWithSeparator. Counted presents read as "x" plus the count, and
		// amounts read as "+" plus the amount.
		Value = GetPrefix() + Helper.FormatNumberWithSeparator(_presentData.Value);
		PrizeTitle = GetPresentDescription(_presentData);

		ShowTileRound = GetShowTileRound();
	}

	protected virtual bool GetShowTileRound()
	{
		// Only unit presents hide the round tile frame.
		return _presentData.Type != PresentType.Unit;
	}

	protected virtual string GetPrefix()
	{
		// Items, units, materials and jewels are counted, so they use "x". Everything else is an
		// amount added, so it uses "+".
		switch (_presentData.Type)
		{
			case PresentType.Item:
			case PresentType.Unit:
			case PresentType.Material:
			case PresentType.Jewelry:
				return "x";
			default:
				return "+";
		}
	}

    /// <summary>
    /// isHint is forwarded to GetMaterialColor. Material and jewel titles are the name, then "[-]"
    /// to end any earlier colour, then the class colour tag and the class name in parentheses.
    /// </summary>
    private string GetPresentDescription(Data.PresentData present, bool isHint = false)
	{
		switch (present.Type)
		{
			case PresentType.Xp:
				return Language.Common.Experience;
			case PresentType.Money:
				return Language.Common.Gold;
			case PresentType.Item:
				return (string)Language.Items.Name[present.ItemId];
			case PresentType.Unit:
				string name = DataHelper.GetUnitName(present.UnitId, 0);
				// Falls back to the dictionary name when the localized unit name is empty.
				if (string.IsNullOrEmpty(name))
					name = CoreBase.Game.Dictionary.Units[present.UnitId].Name;

				return name;
			case PresentType.Material:
				return string.Format("{0}[-] {1}({2})", Language.Materials.Name[present.MaterialId],
					GetMaterialColor(present.MaterialClassType, isHint), Language.Forge_Dialog.Material_Types[(int)present.MaterialClassType]);
			case PresentType.Resource:
				switch (present.Resource)
				{
					case ResourceType.Food:
						return Language.Common.Food;
					case ResourceType.Wood:
						return Language.Common.Wood;
					case ResourceType.Stone:
						return Language.Common.Stone;
					case ResourceType.Metal:
						return Language.Common.Metal;
					case ResourceType.Silver:
						return Language.Common.Silver;
				}
				// A resource type without a localized name gets an empty title.
				return string.Empty;
			case PresentType.Vip:
				return Language.Bank_Dialog.VipPoints;
			case PresentType.Honor:
				return Language.Common.PointsOfLoyalty;
			case PresentType.Valor:
				return Language.Common.PointsOfValour;
			case PresentType.Jewelry:
				return string.Format("{0}[-] {1}({2})", Language.Jewellery_Dialog.StoneName[present.JewelryId],
					GetMaterialColor(present.MaterialClassType, isHint), Language.Forge_Dialog.Material_Types[(int)present.MaterialClassType]);
			default:
				// Unknown types show the enum name.
				return present.Type.ToString();
		}
	}

	protected virtual string GetMaterialColor(MaterialClassType present, bool isHint)
	{
		// Returns NGUI colour tags per class, with grey for Undefined and any other value. The
		// base version ignores isHint, which is there for overrides.
		switch (present)
		{
			case MaterialClassType.Legendary:
				return "[efba00]";
			case MaterialClassType.Epic:
				return "[84268f]";
			case MaterialClassType.Magic:
				return "[1860aa]";
			case MaterialClassType.Unusual:
				return "[46870d]";
			case MaterialClassType.Usual:
				return "[ffffff]";
			default:
				return "[7d7d7d]";
		}
	}

	public virtual void EnableEffect()
	{
		// Requires CreateControls to have run first, since the tweens are looked up there.
		PrizeEnabled = true;

		_tweenAlpha.enabled = true;
		_tweenScale.enabled = true;
	}

	private void ItemClickHandler()
	{
		// Does nothing once the game object is gone.
		if (CoreBase.Game == null)
			return;

		var hintData = new PanelData();
		// The description is built in hint mode and wrapped in a colour tag, with "[-]" closing
		// it.
		hintData.Set("text", "[C1C1BF]" + GetPresentDescription(_presentData, true) + "[-]");

		_hint.SetData(hintData);
	}
}
