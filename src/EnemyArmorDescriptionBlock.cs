/*
 * Fills a read-only armor description card. The EZData properties below are what the UI template
 * binds to, and UpdateControls writes values into them from the game dictionary and the
 * localization tables. The armor entry and its icon come from Data.ArmorData.Id. The stone count,
 * quality captions, flag sprites and class background come from Data.ArmorData.ClassType.
 * CreateControls builds the template first and then fills it, so the bound values are in place
 * when the card first shows.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using EZData;

using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;


using ArmorClass = Braredex.Vikings.Server.API.Dictionary.MaterialClassType;


public class EnemyArmorDescriptionBlock : DynamicControl
{
	/// <summary>
	/// Each private Property&lt;T&gt; backs a public pair below. The XxxProperty getter exposes the
	/// bindable object itself, and the plain property reads or writes its value through GetValue
	/// and SetValue.
	/// </summary>
	private readonly Property<string> _privateHeroLevelProperty = new Property<string>();
	private readonly Property<string> _privateStoneCountProperty = new Property<string>();
	private readonly Property<Texture2D> _privateItemImageProperty = new Property<Texture2D>();
	private readonly Property<Texture2D> _privateItemClassProperty = new Property<Texture2D>();
	private readonly Property<string> _privateItemBackgroundClassProperty = new Property<string>();
	private readonly Property<string> _privateJewelBackgroundClassProperty = new Property<string>();
	private readonly Property<string> _privateItemQualityProperty = new Property<string>();
	private readonly Property<string> _privateJewelQualityProperty = new Property<string>();
	private readonly Property<bool> _privateSuitableHeroLevelProperty = new Property<bool>();
	/// <summary>
	/// Only passes the template path to DynamicControl; the template is built and filled later, in
	/// CreateControls.
	/// </summary>
	public EnemyArmorDescriptionBlock() : base("BuildingsPanel/Blacksmith/ArmorDescription")
	{
	}
	
	public Property<string> HeroLevelProperty { get { return _privateHeroLevelProperty; } }
	public string HeroLevel { get { return HeroLevelProperty.GetValue(); } set { HeroLevelProperty.SetValue(value); } }
	
	public Property<string> StoneCountProperty { get { return _privateStoneCountProperty; } }
	public string StoneCount { get { return StoneCountProperty.GetValue(); } set { StoneCountProperty.SetValue(value); } }
	
	public Property<Texture2D> ItemImageProperty { get { return _privateItemImageProperty; } }
	public Texture2D ItemImage { get { return ItemImageProperty.GetValue(); } set { ItemImageProperty.SetValue(value); } }
	
	public Property<Texture2D> ItemClassProperty { get { return _privateItemClassProperty; } }
	public Texture2D ItemClass { get { return ItemClassProperty.GetValue(); } set { ItemClassProperty.SetValue(value); } }
	
	public Property<string> ItemBackgroundClassProperty { get { return _privateItemBackgroundClassProperty; } }
	public string ItemBackgroundClass { get { return ItemBackgroundClassProperty.GetValue(); } set { ItemBackgroundClassProperty.SetValue(value); } }
	
	public Property<string> JewelBackgroundClassProperty { get { return _privateJewelBackgroundClassProperty; } }
	public string JewelBackgroundClass { get { return JewelBackgroundClassProperty.GetValue(); } set { JewelBackgroundClassProperty.SetValue(value); } }
	
	public Property<string> ItemQualityProperty { get { return _privateItemQualityProperty; } }
	public string ItemQuality { get { return ItemQualityProperty.GetValue(); } set { ItemQualityProperty.SetValue(value); } }
	
	public Property<string> JewelQualityProperty { get { return _privateJewelQualityProperty; } }
	public string JewelQuality { get { return JewelQualityProperty.GetValue(); } set { JewelQualityProperty.SetValue(value); } }
	
	public Property<bool> SuitableHeroLevelProperty { get { return _privateSuitableHeroLevelProperty; } }
	public bool SuitableHeroLevel { get { return SuitableHeroLevelProperty.GetValue(); } set { SuitableHeroLevelProperty.SetValue(value); } }
    
    public override void Clean()
    {
        base.Clean();
    }

    protected override void CreateControls()
	{
        // The base creation runs first so the bound controls exist before UpdateControls writes
        // values into them.
        base.CreateControls();
        UpdateControls();
	}
	
	protected override void UpdateControls()
	{
        // The armor dictionary is indexed by the item's Id; apart from the hero level and the
        // icon, every later value is keyed by ClassType instead.
        var item = Core.Game.Dictionary.Armors[Data.ArmorData.Id];

        // MinHeroLevel is shown as text, so a level of 12 becomes "12".
        HeroLevel = item.MinHeroLevel.ToString();
		
        // The stone slot count depends only on the class type, so every armor of one class shows
        // the same number.
        StoneCount = Core.Game.Dictionary.JewelAmounts[Data.ArmorData.ClassType].StoneSlotCount.ToString();

		SetItemQuality();
		SetJewelQuality();
		
		// Item and jewel flags use the same class-based sprite name, and a class outside the six
		// mapped cases gives an empty sprite name.
		ItemBackgroundClass = QualitySpriteName(Data.ArmorData.ClassType);
		JewelBackgroundClass = QualitySpriteName(Data.ArmorData.ClassType);
		
		// Set to true unconditionally; the hero level is not compared with anything here.
		SuitableHeroLevel = true;
			
		// Loads the icon from the dictionary entry's URL into the bound texture.
		SetImage(ItemImageProperty, item.IconURL);
		
		// The resource path appends the class's integer value, so a class whose value is 3 loads
		// "materialClassBackground/material_background3".
		SetImageFromResource(ItemClassProperty, "materialClassBackground/material_background" + (int)Data.ArmorData.ClassType);
	}
		
	/// <summary>
	/// Virtual so a subclass can change the caption; here it is the localized material type name at
	/// the class's integer index.
	/// </summary>
	protected virtual void SetItemQuality()
	{
		ItemQuality = Language.Forge_Dialog.Material_Types[(int)Data.ArmorData.ClassType];
	}
	
	/// <summary>
	/// Uses the same lookup as SetItemQuality, so by default both captions show the same text.
	/// </summary>
	protected virtual void SetJewelQuality()
	{
        JewelQuality = Language.Forge_Dialog.Material_Types[(int)Data.ArmorData.ClassType];
	}

	/// <summary>
	/// Returns an NGUI-style bracketed hex color tag for each class, and white for any unmapped
	/// value.
	/// </summary>
	protected virtual string QualityColorCode(ArmorClass classType)
	{
		switch (classType)
		{
            case ArmorClass.Simple: return "[7d7d7d]";
            case ArmorClass.Usual: return "[ffffff]";
            case ArmorClass.Unusual: return "[46870d]";
            case ArmorClass.Magic: return "[1860aa]";
            case ArmorClass.Epic: return "[84268f]";
			case ArmorClass.Legendary: return "[efba00]";
            default: return "[ffffff]";
        }
	}
	
	/// <summary>
	/// Maps each of the six classes to a flag sprite name, from gray through orange.
	/// </summary>
	private string QualitySpriteName(ArmorClass classType)
	{
		switch (classType)
		{
			case ArmorClass.Simple: return "flag_gray";
			case ArmorClass.Usual: return "flag_white";
			case ArmorClass.Unusual: return "flag_green";
			case ArmorClass.Magic: return "flag_blue";
			case ArmorClass.Epic: return "flag_violet";
			case ArmorClass.Legendary: return "flag_orange";
			default: return string.Empty;
		}
	}

	/// <summary>
	/// Maps an equipment slot to its localized label, and returns an empty string for a slot with
	/// no case.
	/// </summary>
	private string ProtectionTypeName(ProtectionType pType)
	{
		switch (pType)
		{
			case ProtectionType.Chest: return Language.ArmorsMoreDetailed_Dialog.Armor;
			case ProtectionType.Legs: return Language.ArmorsMoreDetailed_Dialog.Boots;
			case ProtectionType.Head: return Language.ArmorsMoreDetailed_Dialog.Helmet;
			case ProtectionType.Weapon: return Language.ArmorsMoreDetailed_Dialog.Weapon;
			case ProtectionType.Amulet: return Language.ArmorsMoreDetailed_Dialog.Amulet;
			default: return String.Empty;
		}
	}
}
