/*
 * Displays one reward icon for a PresentData passed to the constructor. CreateControls picks the
 * image by reward type: dictionary icons for items and materials, a bundled resource for gold, and
 * for jewels a level-specific icon plus a tinted MaterialClass sprite. Materials whose class is
 * not Unmeaning also get a class background image. Reward types outside these four cases set no
 * image.
 */
using System;
using System.Collections.Generic;
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using Texture2D = UnityEngine.Texture2D;
using UnityEngine;

public class MonsterItem : DynamicControl 
{
	private readonly Property<Texture2D> _privateItemImageProperty = new Property<Texture2D>();
	private readonly Property<Texture2D> _privateMaterialClassProperty = new Property<Texture2D>();
	
	private readonly Property<bool> _privateIsJewelProperty = new Property<bool>();

	public Property<Texture2D> ItemImageProperty
	{
		get { return _privateItemImageProperty; }
	}

	public Texture2D ItemImage
	{
		get { return this.ItemImageProperty.GetValue(); }
		set { this.ItemImageProperty.SetValue(value); }
	}

	public Property<Texture2D> MaterialClassProperty
	{
		get { return _privateMaterialClassProperty; }
	}

	public Texture2D MaterialClass
	{
		get { return MaterialClassProperty.GetValue(); }
		set { MaterialClassProperty.SetValue(value); }
	}

	public Property<bool> IsJewelProperty
	{
		get { return _privateIsJewelProperty; }
	}

	public bool IsJewel
	{
		get { return IsJewelProperty.GetValue(); }
		set { IsJewelProperty.SetValue(value); }
	}


	public MonsterItem(PresentData presentData)
        : base("Quest/MonsterItem")
	{
		PresentData = presentData;
	}

	/// <summary>
	/// Set once in the constructor. MonsterDetailsBlock reads it to describe the reward in its
	/// hint.
	/// </summary>
	public PresentData PresentData { get; private set; }

	protected override void CreateControls()
	{
		base.CreateControls();

		switch (PresentData.Type)
		{
			case PresentType.item:
                this.SetImage(ItemImageProperty, CoreBase.Game.Dictionary.Items[this.PresentData.ItemId].IconURL);
                break;
            case PresentType.material:
                this.SetImage(this.ItemImageProperty, CoreBase.Game.Dictionary.Materials[this.PresentData.MaterialId].Icon);
                // The resource name ends with the class's integer value, so each class needs a
                // matching resource under materialClassBackground. Unmeaning gets none.
                if (PresentData.MaterialClassType != MaterialClassType.Unmeaning)
                {
                    this.SetImageFromResource(this.MaterialClassProperty, "materialClassBackground/material_background" +
                        ((int)PresentData.MaterialClassType));
                }
                break;

			case PresentType.gold:
			{
				this.SetImageFromResource(ItemImageProperty, "bonuses/gold");
				break;
			}

        	// Jewels reuse MaterialClassType in two ways: it chooses the tint of the MaterialClass
        	// sprite, which is activated here, and it is passed as the level to GetIconByLevel.
        	case PresentType.jewel:
        	{
        		this.IsJewel = true;
        		var materialClass = Instance.transform.Find("MaterialClass").GetComponent<UISprite>();
                materialClass.gameObject.SetActive(true);

				Color color;
				// DataHelper supplies a hex string for the class, and HexToColor writes the parsed
				// value into the out variable used as the sprite tint.
				NguiColorBinding.HexToColor(DataHelper.GetMaterialClassTypeColor(PresentData.MaterialClassType), out color);
				materialClass.color = color;
				this.SetImage(ItemImageProperty, CoreBase.Game.Dictionary.Jewels[PresentData.JewelryId].GetIconByLevel((int)PresentData.MaterialClassType));
        		break;
        	}
        }
	}
}
