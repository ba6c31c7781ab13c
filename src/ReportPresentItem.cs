/*
 * Builds one reward tile for a report: an icon, an optional background or class tint, and a count
 * prefixed with "+" or "x". The tile comes either from a resource type and amount or from a
 * PresentData record. CreateControls maps the present type to an icon, routes resource presents
 * into the resource icon switch, then formats the count and hooks a hint. When the tile is
 * clicked, ItemClickHandler fills that hint with a localized name from GetPresentDescription or
 * GetResourcePresentDescription.
 */
using System;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class ReportPresentItem : DynamicControl
{
	/// <summary>
	/// Zero means no resource. It is set by the first constructor or copied from a Resource
	/// present.
	/// </summary>
	private Braredex.Vikings.Server.API.Dictionary.ResourceType _resourceType;
	private long _count;
	private readonly Data.PresentData _presentData;
	/// <summary>
	/// Set only when Data holds a "hint" entry. ItemClickHandler is registered only in that case,
	/// so it uses the field without a null check.
	/// </summary>
	private HintControl _hint;
	/// <summary>
	/// Resolved through IoCSetup in both constructors; supplies the class colour tags for material
	/// and jewel descriptions.
	/// </summary>
	protected IColorsHelper colorsHelper;

	private readonly Property<Texture2D> _privateIconProperty = new Property<Texture2D>();
	public Property<Texture2D> IconProperty { get { return _privateIconProperty; } }
	public Texture2D Icon { get { return IconProperty.GetValue(); } set { IconProperty.SetValue(value); } }

	private readonly Property<Texture2D> _privateImageBackgroundProperty = new Property<Texture2D>();
	public Property<Texture2D> ImageBackgroundProperty { get { return _privateImageBackgroundProperty; } }
	public Texture2D ImageBackground { get { return ImageBackgroundProperty.GetValue(); } set { ImageBackgroundProperty.SetValue(value); } }

	private readonly Property<string> _privateCountProperty = new Property<string>();
	public Property<string> CountProperty { get { return _privateCountProperty; } }
	public string Count { get { return CountProperty.GetValue(); } set { CountProperty.SetValue(value); } } 

	private readonly Property<bool> _privateIsMaterialProperty = new Property<bool>();
	public Property<bool> IsMaterialProperty { get { return _privateIsMaterialProperty; } }
	public bool IsMaterial { get { return IsMaterialProperty.GetValue(); } set { IsMaterialProperty.SetValue(value); } }

	private readonly Property<bool> _privateIsJewelProperty = new Property<bool>();
	public Property<bool> IsJewelProperty { get { return _privateIsJewelProperty; } }

	public bool IsJewel
	{
		get { return IsJewelProperty.GetValue(); }
		set { IsJewelProperty.SetValue(value); }
	}

	/// <summary>
	/// Resource-only tile on its own prefab. _presentData stays null, so the type and count given
	/// here are what get shown.
	/// </summary>
	public ReportPresentItem(Braredex.Vikings.Server.API.Dictionary.ResourceType resourceType, long count) : base("Mail/Report/Block/ReportResourceItem") 
	{
		_resourceType = resourceType;
		_count = count;
		colorsHelper = IoCSetup.Resolve<IColorsHelper>();
	}
	
	/// <summary>
	/// Present tile. The shown count comes from the present's Value in CreateControls, not from
	/// this constructor.
	/// </summary>
	public ReportPresentItem(Data.PresentData presentData, string prefabName = "Mail/Report/Block/ReportMonsterResourceItem") : base(prefabName) 
	{
		_presentData = presentData;
		colorsHelper = IoCSetup.Resolve<IColorsHelper>();
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// Set on every tile, whatever the present type.
		IsMaterial = true;
		
		// "+" stays for gold, experience, VIP and resource presents; item, troop, material and
		// jewel presents switch it to "x".
		var text = "+";
		
		if(_presentData != null)
		{
			switch (_presentData.Type)
			{
				case PresentType.Gold:
					SetImageFromResource(IconProperty, "bonuses/gold");
					break;
				case PresentType.Experience:
					SetImageFromResource(IconProperty, "bonuses/xp");
					break;
				case PresentType.VIPXP:
					SetImageFromResource(IconProperty, "bonuses/vip");
					break;
				case PresentType.Item:
					text = "x";
					SetImage(IconProperty, Game.Dictionary.Items[_presentData.ItemId].IconURL);
					break;
				case PresentType.Troop:
					text = "x";
					SetImage(IconProperty, DataHelper.GetUnitIcon(Game.Dictionary.Units[_presentData.UnitId]));
					break;
				case PresentType.Material:
					text = "x";
					SetImage(IconProperty, Game.Dictionary.Materials[_presentData.MaterialId].Icon);
					// The background sprite name ends with the class's integer value, so each
					// material class has its own sprite.
					SetImageFromResource(ImageBackgroundProperty, "materialClassBackground/material_background" + (int)_presentData.MaterialClassType);
					break;
				case PresentType.Jewel:
					IsJewel = true;
					text = "x";
					// The jewel icon is chosen by passing the material class as the level.
					SetImage(IconProperty, Game.Dictionary.Jewels[_presentData.JewelryId].GetIconByLevel((int)_presentData.MaterialClassType));
					// Tints the MaterialClass sprite with the class colour, which DataHelper
					// returns as a hex string.
					var materialClass = Instance.transform.Find("Tile/IconContainer/MaterialClass").GetComponent<UISprite>();
					Color c;
					NguiColorBinding.HexToColor(DataHelper.GetMaterialClassTypeColor(_presentData.MaterialClassType), out c);
					materialClass.color = c;
					break;
				case PresentType.Resource:
					// Copies the resource so the switch below sets its icon.
					_resourceType = _presentData.Resource;
					break;
			}

			// Replaces any constructor count. For example, an item present with Value 1500 shows
			// "x" followed by 1500 as formatted by Helper.FormatNumberWithSeparator.
			_count = _presentData.Value;
		}
		
		// Resource types outside the five cases leave the icon unset.
		if(_resourceType != 0)
		{
			switch (_resourceType)
			{
				case Braredex.Vikings.Server.API.Dictionary.ResourceType.Food:
					SetImageFromResource(IconProperty, "market/market_food");
					break;
				case Braredex.Vikings.Server.API.Dictionary.ResourceType.Wood:
					SetImageFromResource(IconProperty, "market/market_wood");
					break;
				case Braredex.Vikings.Server.API.Dictionary.ResourceType.Iron:
					SetImageFromResource(IconProperty, "market/market_metal");
					break;
				case Braredex.Vikings.Server.API.Dictionary.ResourceType.Stone:
					SetImageFromResource(IconProperty, "market/market_stone");
					break;
				case Braredex.Vikings.Server.API.Dictionary.ResourceType.Silver:
					SetImageFromResource(IconProperty, "market/market_silver");
					break;
			}
		}
		
		Count = text + Helper.FormatNumberWithSeparator(_count);
		
		// Without a "hint" entry in Data the tile gets no click description.
		_hint = Data.Get<HintControl>("hint");
		if(_hint != null)
			_hint.RegisterTarget(Instance, Instance, Parent, ItemClickHandler, null, 5, -1, 720);
	}
	
    /// <summary>
    /// Maps a present to display text. A material or jewel entry is its name, then "[-] " to close
    /// the preceding colour, then the colorsHelper colour for its class, then the class name in
    /// parentheses, indexed by the class's integer value. An unlisted class breaks out to the empty
    /// string at the end. Troops fall back to the dictionary unit name when the localized one is
    /// empty. Unlisted types show their enum name.
    /// </summary>
    private string GetPresentDescription(Data.PresentData present)
    {
		switch (present.Type) 
		{
			case PresentType.Experience:
				return Language.Common.Experience;
			case PresentType.Gold:
				return Language.Common.Gold;
			case PresentType.Item:
				return Language.Items.Name[present.ItemId];
			case PresentType.Resource:
				return GetResourcePresentDescription(present.Resource);
			case PresentType.Troop:
				var unitname = DataHelper.GetUnitName(present.UnitId);
				if (string.IsNullOrEmpty(unitname))
					unitname = Game.Dictionary.Units[present.UnitId].Name;
				return unitname;
            case PresentType.Material:
			{
				switch (present.MaterialClassType)
				{
					case MaterialClassType.Legendary:
						return Language.Materials.Name[present.MaterialId] + "[-] " + colorsHelper.GetLegendaryColor() + "(" + Language.Forge_Dialog.Material_Types[(int)present.MaterialClassType] + ")";
					case MaterialClassType.Epic:
						return Language.Materials.Name[present.MaterialId] + "[-] " + colorsHelper.GetEpicColor() + "(" + Language.Forge_Dialog.Material_Types[(int)present.MaterialClassType] + ")";
					case MaterialClassType.Magic:
						return Language.Materials.Name[present.MaterialId] + "[-] " + colorsHelper.GetMagicColor() + "(" + Language.Forge_Dialog.Material_Types[(int)present.MaterialClassType] + ")";
					case MaterialClassType.Unusual:
						return Language.Materials.Name[present.MaterialId] + "[-] " + colorsHelper.GetUnusualColor() + "(" + Language.Forge_Dialog.Material_Types[(int)present.MaterialClassType] + ")";
					case MaterialClassType.Usual:
						return Language.Materials.Name[present.MaterialId] + "[-] " + colorsHelper.GetUsualColor() + "(" + Language.Forge_Dialog.Material_Types[(int)present.MaterialClassType] + ")";
					case MaterialClassType.Simple:
						return Language.Materials.Name[present.MaterialId] + "[-] " + colorsHelper.GetSimpleColor() + "(" + Language.Forge_Dialog.Material_Types[(int)present.MaterialClassType] + ")";
				}
				break;
			}
            case PresentType.VIPXP:
                return Language.Bank_Dialog.VipPoints;
			case PresentType.VillagersRecruitMaxValue:
				return Language.Common.PointsOfLoyalty;
			case PresentType.VillagersGrowMaxValue:
				return Language.Common.PointsOfValour;
            case PresentType.Jewel:
				switch (present.MaterialClassType)
				{
					case MaterialClassType.Legendary:
						return Language.Jewellery_Dialog.StoneName[present.JewelryId] + "[-] " + colorsHelper.GetLegendaryColor() + "(" + Language.Forge_Dialog.Material_Types[(int)present.MaterialClassType] + ")";
					case MaterialClassType.Epic:
						return Language.Jewellery_Dialog.StoneName[present.JewelryId] + "[-] " + colorsHelper.GetEpicColor() + "(" + Language.Forge_Dialog.Material_Types[(int)present.MaterialClassType] + ")";
					case MaterialClassType.Magic:
						return Language.Jewellery_Dialog.StoneName[present.JewelryId] + "[-] " + colorsHelper.GetMagicColor() + "(" + Language.Forge_Dialog.Material_Types[(int)present.MaterialClassType] + ")";
					case MaterialClassType.Unusual:
						return Language.Jewellery_Dialog.StoneName[present.JewelryId] + "[-] " + colorsHelper.GetUnusualColor() + "(" + Language.Forge_Dialog.Material_Types[(int)present.MaterialClassType] + ")";
					case MaterialClassType.Usual:
						return Language.Jewellery_Dialog.StoneName[present.JewelryId] + "[-] " + colorsHelper.GetUsualColor() + "(" + Language.Forge_Dialog.Material_Types[(int)present.MaterialClassType] + ")";
					case MaterialClassType.Simple:
						return Language.Jewellery_Dialog.StoneName[present.JewelryId] + "[-] " + colorsHelper.GetSimpleColor() + "(" + Language.Forge_Dialog.Material_Types[(int)present.MaterialClassType] + ")";
				}
				break;
			default:
				return present.Type.ToString();
		}
		
		return string.Empty;
    }
	
	/// <summary>
	/// Iron is shown with the metal label; any other type yields an empty string.
	/// </summary>
	private string GetResourcePresentDescription(Braredex.Vikings.Server.API.Dictionary.ResourceType type)
	{
		switch (type) 
		{
			case Braredex.Vikings.Server.API.Dictionary.ResourceType.Wood:
				return Language.Common.Wood;
			case Braredex.Vikings.Server.API.Dictionary.ResourceType.Stone:
				return Language.Common.Stone;
			case Braredex.Vikings.Server.API.Dictionary.ResourceType.Iron:
				return Language.Common.Metal;
			case Braredex.Vikings.Server.API.Dictionary.ResourceType.Food:
				return Language.Common.Food;
			case Braredex.Vikings.Server.API.Dictionary.ResourceType.Silver:
				return Language.Common.Silver;
		}
		return string.Empty;
	}

	/// <summary>
	/// Called by the hint on click and does nothing while Game is null. Resource-only tiles use the
	/// resource description because _presentData is null for them. The text is wrapped in a colour
	/// tag before it is handed to the hint.
	/// </summary>
	private void ItemClickHandler()
	{
		if(Game == null)
			return;
		
		var panelData = new PanelData();		
		string desc = (_presentData != null ) ? GetPresentDescription(_presentData) : GetResourcePresentDescription(_resourceType);
		panelData.Set("text", "[C1C1BF]"+desc+"[-]");
		_hint.SetData(panelData);
	}
}
