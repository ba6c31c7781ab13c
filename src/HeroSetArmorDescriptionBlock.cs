/*
 * Fills an armor description card from the panel's ArmorData: minimum hero level, stone slot
 * count, material quality name, quality flag sprites, the item icon and a class background image.
 * CreateControls calls UpdateControls once after building, and every value comes from dictionary
 * lookups keyed by the armor id or its material class. The helper methods map a MaterialClassType
 * to a color markup code or a sprite name, and a protection type to a localized slot name.
 */
using System.Collections.Generic;
using EZData;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;

public class HeroSetArmorDescriptionBlock : DynamicControl
{
    public HeroSetArmorDescriptionBlock() : base("BuildingsPanel/Blacksmith/ArmorDescription") {}

    private readonly Property<string> _privateHeroLevelProperty = new Property<string>();
	public Property<string> HeroLevelProperty
	{
		get { return this._privateHeroLevelProperty; }
	}
	public string HeroLevel
	{
		get { return this.HeroLevelProperty.GetValue(); }
		set { this.HeroLevelProperty.SetValue(value); }
	}
	private readonly Property<string> _privateStoneCountProperty = new Property<string>();
	public Property<string> StoneCountProperty
	{
		get { return this._privateStoneCountProperty; }
	}
	public string StoneCount
	{
		get { return this.StoneCountProperty.GetValue(); }
		set { this.StoneCountProperty.SetValue(value); }
	}
	private readonly Property<Texture2D> _privateItemImageProperty = new Property<Texture2D>();
	public Property<Texture2D> ItemImageProperty
	{
		get { return this._privateItemImageProperty; }
	}
	public Texture2D ItemImage
	{
		get { return this.ItemImageProperty.GetValue(); }
		set { this.ItemImageProperty.SetValue(value); }
	}
	private readonly Property<Texture2D> _privateItemClassProperty = new Property<Texture2D>();
	public Property<Texture2D> ItemClassProperty
	{
		get { return this._privateItemClassProperty; }
	}
	public Texture2D ItemClass
	{
		get { return this.ItemClassProperty.GetValue(); }
		set { this.ItemClassProperty.SetValue(value); }
	}
	private readonly Property<string> _privateItemBackgroundClassProperty = new Property<string>();
	public Property<string> ItemBackgroundClassProperty
	{
		get { return this._privateItemBackgroundClassProperty; }
	}
	public string ItemBackgroundClass
	{
		get { return this.ItemBackgroundClassProperty.GetValue(); }
		set { this.ItemBackgroundClassProperty.SetValue(value); }
	}
	private readonly Property<string> _privateJewelBackgroundClassProperty = new Property<string>();
	public Property<string> JewelBackgroundClassProperty
	{
		get { return this._privateJewelBackgroundClassProperty; }
	}
	public string JewelBackgroundClass
	{
		get { return this.JewelBackgroundClassProperty.GetValue(); }
		set { this.JewelBackgroundClassProperty.SetValue(value); }
	}
	private readonly Property<string> _privateItemQualityProperty = new Property<string>();
	public Property<string> ItemQualityProperty
	{
		get { return this._privateItemQualityProperty; }
	}
	public string ItemQuality
	{
		get { return this.ItemQualityProperty.GetValue(); }
		set { this.ItemQualityProperty.SetValue(value); }
	}
	private readonly Property<string> _privateJewelQualityProperty = new Property<string>();
	public Property<string> JewelQualityProperty
	{
		get { return this._privateJewelQualityProperty; }
	}
	public string JewelQuality
	{
		get { return this.JewelQualityProperty.GetValue(); }
		set { this.JewelQualityProperty.SetValue(value); }
	}
	private readonly Property<bool> _privateSuitableHeroLevelProperty = new Property<bool>();
	public Property<bool> SuitableHeroLevelProperty
	{
		get { return this._privateSuitableHeroLevelProperty; }
	}
	public bool SuitableHeroLevel
	{
		get { return this.SuitableHeroLevelProperty.GetValue(); }
		set { this.SuitableHeroLevelProperty.SetValue(value); }
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		UpdateControls();
	}

	/// <summary>
	/// Armors is indexed directly by the armor id and JewelAmounts by class type, so a missing key
	/// in either dictionary throws rather than leaving the fields blank.
	/// </summary>
	protected override void UpdateControls()
	{
		DictionaryInfo.Armor armor = CoreBase.Game.Dictionary.Armors[Data.ArmorData.Id];

		HeroLevel = armor.MinHeroLevel.ToString();
        StoneCount = CoreBase.Game.Dictionary.JewelAmounts[Data.ArmorData.ClassType].StoneSlotCount.ToString();

		// The class enum's integer value indexes the localized Material_Types list. Item and jewel
		// use the same class, so both quality labels and both background sprites always match.
		ItemQuality = (string) Language.Forge_Dialog.Material_Types[(int) Data.ArmorData.ClassType];
		JewelQuality = (string) Language.Forge_Dialog.Material_Types[(int) Data.ArmorData.ClassType];

		ItemBackgroundClass = QualitySpriteName(Data.ArmorData.ClassType);
		JewelBackgroundClass = QualitySpriteName(Data.ArmorData.ClassType);

		// Set to true here with no comparison against the hero's level.
		SuitableHeroLevel = true;

        // The item icon loads from the armor's URL, while the class background is a local resource
        // whose name ends in the class's integer value; for example, value 3 gives
        // "material_background3".
        SetImage(ItemImageProperty, armor.IconURL);
        SetImageFromResource(ItemClassProperty, "materialClassBackground/material_background" + (int)Data.ArmorData.ClassType);
	}

	/// <summary>
	/// Returns an NGUI-style bracketed hex color tag for the class; any unlisted class falls back
	/// to the same white tag as Usual.
	/// </summary>
	private string QualityColorCode(MaterialClassType classType)
	{
		switch(classType)
		{
			case MaterialClassType.Simple :
				return "[7d7d7d]";
			case MaterialClassType.Usual :
				return "[ffffff]";
			case MaterialClassType.Unusual :
				return "[46870d]";
			case MaterialClassType.Magic :
				return "[1860aa]";
			case MaterialClassType.Epic :
				return "[84268f]";
			case MaterialClassType.Legendary :
				return "[efba00]";
			default:
				return "[ffffff]";
		}
	}
	/// <summary>
	/// Maps each class to a colored flag sprite; an unlisted class yields an empty name.
	/// </summary>
	private string QualitySpriteName(MaterialClassType classType)
	{
		switch (classType)
		{
			case MaterialClassType.Simple:
				return "flag_gray";
			case MaterialClassType.Usual:
				return "flag_white";
			case MaterialClassType.Unusual:
				return "flag_green";
			case MaterialClassType.Magic:
				return "flag_blue";
			case MaterialClassType.Epic:
				return "flag_violet";
			case MaterialClassType.Legendary:
				return "flag_orange";
			default:
				return string.Empty;
		}
	}

	/// <summary>
	/// Maps a protection slot to its localized label, with Hands mapping to the weapon text; an
	/// unlisted type yields an empty string.
	/// </summary>
	private string ProtectionTypeName(Braredex.Vikings.Server.API.Dictionary.ProtectionType pType)
	{
		switch(pType)
		{
			case Braredex.Vikings.Server.API.Dictionary.ProtectionType.Body :
				return Language.ArmorsMoreDetailed_Dialog.Armor;
			case Braredex.Vikings.Server.API.Dictionary.ProtectionType.Feet :
				return Language.ArmorsMoreDetailed_Dialog.Boots;
			case Braredex.Vikings.Server.API.Dictionary.ProtectionType.Head :
				return Language.ArmorsMoreDetailed_Dialog.Helmet;
			case Braredex.Vikings.Server.API.Dictionary.ProtectionType.Hands :
				return Language.ArmorsMoreDetailed_Dialog.Weapon;
			case Braredex.Vikings.Server.API.Dictionary.ProtectionType.Neck :
				return Language.ArmorsMoreDetailed_Dialog.Amulet;
			default:
				return string.Empty;
		}
	}
}
