/*
 * Builds one reward row for a PresentData when its controls are created. CreateControls switches
 * on the present type to set Title, the icon (through ImageProperty or the NotURLImage flag and
 * path), the border and background flags, and the prefix of Value. The present is fixed in the
 * constructor and read only in CreateControls. Most titles sit between the markup prefix and a
 * closing "[-]". Material and jewel titles also get a class name in parentheses, coloured through
 * IColorsHelper.
 */
using UnityEngine;
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

public class TaskAwardBonusBlock : DynamicControl
{
	/// <summary>
	/// Set once in the constructor; CreateControls is its only reader.
	/// </summary>
	private readonly PresentData _present;

	public TaskAwardBonusBlock(PresentData present) : base("Blocks/Task/TaskAwardBonusBlock")
	{
		_present = present;
	}
	
	private readonly Property<string> _privateTitleProperty = new Property<string>();
	private readonly Property<string> _privateValueProperty = new Property<string>();
	private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
	/// <summary>
	/// Set true for gold, VIP points, loyalty, courage and unknown types, and false for items,
	/// units, materials and jewels, which load through SetImage. Experience and resources leave it
	/// untouched.
	/// </summary>
	private readonly Property<bool> _privateNotURLImageProperty = new Property<bool>();
	private readonly Property<string> _privateNotURLImagePathProperty = new Property<string>();
	private readonly Property<Texture2D> _privateImageBackgroundProperty = new Property<Texture2D>();
	private readonly Property<bool> _privateShowBorderProperty = new Property<bool>();
	private readonly Property<bool> _privateImageBackgroundVisibleProperty = new Property<bool>();
	
	public Property<string> TitleProperty  {  get { return _privateTitleProperty; } }

	public string Title
	{
		get { return TitleProperty.GetValue(); }
		set { TitleProperty.SetValue(value); }
	}
	
	public Property<string> ValueProperty  {  get { return _privateValueProperty; } }

	public string Value
	{
		get { return ValueProperty.GetValue(); }
		set { ValueProperty.SetValue(value); }
	}
	
	
	public Property<Texture2D> ImageProperty  {  get { return _privateImageProperty; } }

	public Texture2D Image
	{
		get { return ImageProperty.GetValue(); }
		set { ImageProperty.SetValue(value); }
	}
	
	public Property<bool> NotURLImageProperty  {  get { return _privateNotURLImageProperty; } }

	public bool NotURLImage
	{
		get { return NotURLImageProperty.GetValue(); }
		set { NotURLImageProperty.SetValue(value); }
	}
	
	public Property<string> NotURLImagePathProperty  {  get { return _privateNotURLImagePathProperty; } }

	public string NotURLImagePath
	{
		get { return NotURLImagePathProperty.GetValue(); }
		set { NotURLImagePathProperty.SetValue(value); }
	}
	
	public Property<Texture2D> ImageBackgroundProperty  {  get { return _privateImageBackgroundProperty; } }

	public Texture2D ImageBackground
	{
		get { return ImageBackgroundProperty.GetValue(); }
		set { ImageBackgroundProperty.SetValue(value); }
	}
	
	public Property<bool> ShowBorderProperty  {  get { return _privateShowBorderProperty; } }

	public bool ShowBorder
	{
		get { return ShowBorderProperty.GetValue(); }
		set { ShowBorderProperty.SetValue(value); }
	}
	
	public Property<bool> ImageBackgroundVisibleProperty  {  get { return _privateImageBackgroundVisibleProperty; } }

	public bool ImageBackgroundVisible
	{
		get { return ImageBackgroundVisibleProperty.GetValue(); }
		set { ImageBackgroundVisibleProperty.SetValue(value); }
	}
	
	protected override void CreateControls()
	{
		base.CreateControls();
		
		// Supplies the colour markup for the class suffix on material and jewel titles.
		IColorsHelper colorsHelper = IoCSetup.Resolve<IColorsHelper> ();
		
		// Counts default to "+". Items, units, materials and jewels switch to "x".
		string valuePrefixString = "+";
		// Only the Material case turns the background back on.
		ImageBackgroundVisible = false;
		// Markup placed before each title; "[-]" closes it.
		string titleColorModifier = "[461e1a]";
		
		switch (_present.Type)
		{
			case Braredex.Vikings.Server.API.Dictionary.PresentType.Exp:
				Title = titleColorModifier + Language.Common.Experience + "[-]";
				ShowBorder = true;
				// Experience and resources load bundled textures by resource path rather than by
				// URL.
				SetImageFromResource(ImageProperty, "bonuses/xp");
				break;
			case Braredex.Vikings.Server.API.Dictionary.PresentType.Gold:
				Title = titleColorModifier + Language.Common.Gold + "[-]";
				// Gold sets the flag but neither a path nor an image.
				NotURLImage = true;
				break;
			case Braredex.Vikings.Server.API.Dictionary.PresentType.Item:
				valuePrefixString = "x";
				Title = titleColorModifier + (string)Language.Items.Name[_present.ItemId] + "[-]";
				NotURLImage = false;
				SetImage(ImageProperty, CoreBase.Game.Dictionary.Items[_present.ItemId].IconURL, false);
				break;
			case Braredex.Vikings.Server.API.Dictionary.PresentType.Resource:
				// A resource type outside these five leaves Title and the image unset.
				switch (_present.Resource)
				{
				case Braredex.Vikings.Server.API.Dictionary.ResourceType.Wood:
					Title = titleColorModifier + Language.Common.Wood + "[-]";
					ShowBorder = true;
					SetImageFromResource(ImageProperty, "market/market_wood");
					break;
				case Braredex.Vikings.Server.API.Dictionary.ResourceType.Stone:
					ShowBorder = true;
					Title = titleColorModifier + Language.Common.Stone + "[-]";
					SetImageFromResource(ImageProperty, "market/market_stone");
					break;
				case Braredex.Vikings.Server.API.Dictionary.ResourceType.Metal:
					ShowBorder = true;
					Title = titleColorModifier + Language.Common.Metal + "[-]";
					SetImageFromResource(ImageProperty, "market/market_metal");
					break;
				case Braredex.Vikings.Server.API.Dictionary.ResourceType.Food:
					ShowBorder = true;
					Title = titleColorModifier + Language.Common.Food + "[-]";
					SetImageFromResource(ImageProperty, "market/market_food");
					break;
				case Braredex.Vikings.Server.API.Dictionary.ResourceType.Silver:
					ShowBorder = true;
					Title = titleColorModifier + Language.Common.Silver + "[-]";	
					SetImageFromResource(ImageProperty, "market/market_silver");
					break;
				}
				break;
			case Braredex.Vikings.Server.API.Dictionary.PresentType.Unit:
				valuePrefixString = "x";
				// The unit name is looked up by UnitId; when that yields nothing the
				// dictionary name for UnitId is used instead.
				string name = DataHelper.GetUnitName((Braredex.Vikings.Server.API.Dictionary.UnitId)_present.UnitId, 0);
				if (string.IsNullOrEmpty(name))
				{
					name = CoreBase.Game.Dictionary.Units[_present.UnitId].Name;
				}
				Title = titleColorModifier + name;
				NotURLImage = false;
				SetImage(ImageProperty, DataHelper.GetUnitIcon(CoreBase.Game.Dictionary.Units[_present.UnitId], 0), false);
				break;
			case Braredex.Vikings.Server.API.Dictionary.PresentType.Material:
				ShowBorder = true;
				valuePrefixString = "x";
				// Every class uses the same layout: the material name, the closing tag, a space,
				// then the class name from Material_Types in parentheses between that class's
				// colour markup. A class not listed here leaves Title unset.
				switch(_present.MaterialClassType)
				{
					case MaterialClassType.Legendary:
					Title = titleColorModifier + (string)Language.Materials.Name[_present.MaterialId] + "[-] " + colorsHelper.GetLegendaryColor() + "(" + (string)Language.Forge_Dialog.Material_Types[(int)_present.MaterialClassType] + ")" + colorsHelper.GetLegendaryColor();
					break;
					case MaterialClassType.Epic:
					Title = titleColorModifier + (string)Language.Materials.Name[_present.MaterialId] + "[-] " + colorsHelper.GetEpicColor() + "(" + (string)Language.Forge_Dialog.Material_Types[(int)_present.MaterialClassType] + ")" + colorsHelper.GetEpicColor();
					break;
					case MaterialClassType.Magic:
					Title = titleColorModifier + (string)Language.Materials.Name[_present.MaterialId] + "[-] " + colorsHelper.GetMagicColor() + "(" + (string)Language.Forge_Dialog.Material_Types[(int)_present.MaterialClassType] + ")" + colorsHelper.GetMagicColor();
					break;
					case MaterialClassType.Unusual:
					Title = titleColorModifier + (string)Language.Materials.Name[_present.MaterialId] + "[-] " + colorsHelper.GetUnusualColor() + "(" + (string)Language.Forge_Dialog.Material_Types[(int)_present.MaterialClassType] + ")" + colorsHelper.GetUnusualColor();
					break;
					case MaterialClassType.Usual:
					Title = titleColorModifier + (string)Language.Materials.Name[_present.MaterialId] + "[-] " + colorsHelper.GetWhiteColor() + "(" + (string)Language.Forge_Dialog.Material_Types[(int)_present.MaterialClassType] + ")" + colorsHelper.GetWhiteColor();
					break;
					case MaterialClassType.Simple:
					Title = titleColorModifier + (string)Language.Materials.Name[_present.MaterialId] + "[-] " + colorsHelper.GetSimpleColor() + "(" + (string)Language.Forge_Dialog.Material_Types[(int)_present.MaterialClassType] + ")" + colorsHelper.GetSimpleColor();
					break;
				}
				
				NotURLImage = false;
				ImageBackgroundVisible = true;
				SetImage(ImageProperty, CoreBase.Game.Dictionary.Materials[_present.MaterialId].Icon, false);
				// The background texture is chosen by appending the class's integer value to the
				// resource path.
				SetImageFromResource(ImageBackgroundProperty, "materialClassBackground/material_background"+(int)_present.MaterialClassType);
				break;
			case Braredex.Vikings.Server.API.Dictionary.PresentType.VipPoint:
				Title = titleColorModifier + Language.Bank_Dialog.VipPoints + "[-]";
				NotURLImage = true;
				NotURLImagePath = "icon_75_vip_points";
				break;
			case Braredex.Vikings.Server.API.Dictionary.PresentType.Loyalty:
				ShowBorder = true;
				Title = titleColorModifier + Language.Common.PointsOfLoyalty + "[-]";
				NotURLImage = true;
				NotURLImagePath = "loyalnost"; 
				break;
			case Braredex.Vikings.Server.API.Dictionary.PresentType.Courage:
				ShowBorder = true;
				Title = titleColorModifier + Language.Common.PointsOfValour + "[-]";
				NotURLImage = true;
				NotURLImagePath = "doblest";
				break;
			case Braredex.Vikings.Server.API.Dictionary.PresentType.JewelItem:
				ShowBorder = true;
				valuePrefixString = "x";
				// Same title layout as materials, but with the jewel stone name looked up by
				// JewelryId.
				switch(_present.MaterialClassType)
				{
					case MaterialClassType.Legendary:
					Title = titleColorModifier + (string)Language.Jewellery_Dialog.StoneName[_present.JewelryId] + "[-] " + colorsHelper.GetLegendaryColor() + "(" + (string)Language.Forge_Dialog.Material_Types[(int)_present.MaterialClassType] + ")" + colorsHelper.GetLegendaryColor();
					break;
					case MaterialClassType.Epic:
					Title = titleColorModifier + (string)Language.Jewellery_Dialog.StoneName[_present.JewelryId] + "[-] " + colorsHelper.GetEpicColor() + "(" + (string)Language.Forge_Dialog.Material_Types[(int)_present.MaterialClassType] + ")" + colorsHelper.GetEpicColor();
					break;
					case MaterialClassType.Magic:
					Title = titleColorModifier + (string)Language.Jewellery_Dialog.StoneName[_present.JewelryId] + "[-] " + colorsHelper.GetMagicColor() + "(" + (string)Language.Forge_Dialog.Material_Types[(int)_present.MaterialClassType] + ")" + colorsHelper.GetMagicColor();
					break;
					case MaterialClassType.Unusual:
					Title = titleColorModifier + (string)Language.Jewellery_Dialog.StoneName[_present.JewelryId] + "[-] " + colorsHelper.GetUnusualColor() + "(" + (string)Language.Forge_Dialog.Material_Types[(int)_present.MaterialClassType] + ")" + colorsHelper.GetUnusualColor();
					break;
					case MaterialClassType.Usual:
					Title = titleColorModifier + (string)Language.Jewellery_Dialog.StoneName[_present.JewelryId] + "[-] " + colorsHelper.GetWhiteColor() + "(" + (string)Language.Forge_Dialog.Material_Types[(int)_present.MaterialClassType] + ")" + colorsHelper.GetWhiteColor();
					break;
					case MaterialClassType.Simple:
					Title = titleColorModifier + (string)Language.Jewellery_Dialog.StoneName[_present.JewelryId] + "[-] " + colorsHelper.GetSimpleColor() + "(" + (string)Language.Forge_Dialog.Material_Types[(int)_present.MaterialClassType] + ")" + colorsHelper.GetSimpleColor();
					break;
				}
			
			NotURLImage = false;
			// The jewel icon is chosen by passing the class's integer value as the level.
			SetImage(ImageProperty, CoreBase.Game.Dictionary.Jewels[_present.JewelryId].GetIconByLevel((int)_present.MaterialClassType), false);
				break;
			default:
				// Unknown present types show the raw enum name as the title, without the markup
				// prefix.
				Title = _present.Type.ToString();
				NotURLImage = true;
				break;
		}

		// Example: an item present whose Value is 1500 reads "x" followed by 1500 as formatted by
		// FormatNumberWithSeparator.
		Value = valuePrefixString + Helper.FormatNumberWithSeparator(_present.Value);
	}
}
