/*
 * Shows one reward of a competition place as a title, an icon and a count string. CreateControls
 * switches on the present's type to pick a localized title. It then sets either a built-in sprite,
 * by setting NotURLImage and naming the sprite in NotURLImagePath, or a texture loaded through
 * SetImage into PresentIconProperty. Counted things such as items, units and materials get an "x"
 * prefix and amounts get "+". The present's value is then formatted with a "," separator.
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class CompetitionRatingItem : DynamicControl
{
	/// <summary>
	/// _present is read only in CreateControls; the constructor stores it without checking for
	/// null.
	/// </summary>
	protected readonly PresentData _present;
	private readonly Property<string> _privateTitleProperty = new Property<string>();
	private readonly Property<string> _privateCountProperty = new Property<string>();
	private readonly Property<bool> _privateNotURLImageProperty = new Property<bool>();
	private readonly Property<string> _privateNotURLImagePathProperty = new Property<string>();
	private readonly Property<Texture2D> _privatePresentIconProperty = new Property<Texture2D>();

	public Property<string> TitleProperty
	{
		get
		{
			return this._privateTitleProperty;
		}
	}

	public string Title
	{
		get
		{
			return this.TitleProperty.GetValue();
		}
		set
		{
			this.TitleProperty.SetValue(value);
		}
	}

	public Property<string> CountProperty
	{
		get
		{
			return this._privateCountProperty;
		}
	}

	public string Count
	{
		get
		{
			return this.CountProperty.GetValue();
		}
		set
		{
			this.CountProperty.SetValue(value);
		}
	}

	public Property<bool> NotURLImageProperty
	{
		get
		{
			return this._privateNotURLImageProperty;
		}
	}

	public bool NotURLImage
	{
		get
		{
			return this.NotURLImageProperty.GetValue();
		}
		set
		{
			this.NotURLImageProperty.SetValue(value);
		}
	}

	public Property<string> NotURLImagePathProperty
	{
		get
		{
			return this._privateNotURLImagePathProperty;
		}
	}

	public string NotURLImagePath
	{
		get
		{
			return this.NotURLImagePathProperty.GetValue();
		}
		set
		{
			this.NotURLImagePathProperty.SetValue(value);
		}
	}

	public Property<Texture2D> PresentIconProperty
	{
		get
		{
			return this._privatePresentIconProperty;
		}
	}

	public Texture2D PresentIcon
	{
		get
		{
			return this.PresentIconProperty.GetValue();
		}
		set
		{
			this.PresentIconProperty.SetValue(value);
		}
	}

	public CompetitionRatingItem(PresentData present) : base("Competitions/CompetitionRatingItem")
	{
		this._present = present;
	}

	protected override void CreateControls()
	{
		base.CreateControls();



		// The prefix defaults to "+". Only the Item, Unit and Material cases change it to "x", so
		// resources, VIP, loyalty and valour points, and unknown types all show "+".
		string text = "+";

		switch (this._present.Type)
		{
		case PresentType.Experience:
			text = "+";
			this.Title = Language.Common.Experience;
			this.NotURLImage = true;
			this.NotURLImagePath = "icon_01_xp";
			break;
		case PresentType.Gold:
			text = "+";
			this.Title = Language.Common.Gold;
			this.NotURLImage = true;
			this.NotURLImagePath = "resource_gold";
			break;
		case PresentType.Item:
			text = "x";
			// Item, Unit and Material titles and icons are looked up by id in the language tables
			// and the game dictionary. These cases do not set NotURLImage, so their icon comes
			// through PresentIconProperty instead of a sprite name.
			this.Title = (string)Language.Items.Name[this._present.ItemId];
			this.SetImage(this.PresentIconProperty, CoreBase.Game.Dictionary.Items[this._present.ItemId].IconURL, false);
			break;
		case PresentType.Resource:
			this.NotURLImage = true;
			// A resource type outside the five listed leaves Title and NotURLImagePath unset,
			// while NotURLImage is already true.
			switch (this._present.Resource)
			{
			case ResourceType.Wood:
				this.Title = Language.Common.Wood;
				this.NotURLImagePath = "icon_18_wood_production";
				break;
			case ResourceType.Stone:
				this.Title = Language.Common.Stone;
				this.NotURLImagePath = "icon_19_stone_production";
				break;
			case ResourceType.Metal:
				this.Title = Language.Common.Metal;
				this.NotURLImagePath = "icon_20_metal_production";
				break;
			case ResourceType.Food:
				this.Title = Language.Common.Food;
				this.NotURLImagePath = "icon_17_food_production";
				break;
			case ResourceType.Silver:
				this.Title = Language.Common.Silver;
				this.NotURLImagePath = "icon_21_silver_production";
				break;
			}
			break;
		case PresentType.Unit:
			text = "x";
			this.Title = DataHelper.GetUnitName(this._present.UnitId, 0);
			this.SetImage(this.PresentIconProperty, DataHelper.GetUnitIcon(CoreBase.Game.Dictionary.Units[this._present.UnitId], 0), false);
			break;
		case PresentType.Material:
			text = "x";
			this.Title = Language.Materials.Name[this._present.MaterialId].ToString();
			this.SetImage(this.PresentIconProperty, CoreBase.Game.Dictionary.Materials[this._present.MaterialId].Icon, false);
			break;
		case PresentType.VipPoints:
			this.Title = Language.Bank_Dialog.VipPoints;
			this.NotURLImage = true;
			this.NotURLImagePath = "icon_75_vip_points";
			break;
		case PresentType.LoyaltyPoints:
			this.Title = Language.Common.PointsOfLoyalty;
			this.NotURLImage = true;
			this.NotURLImagePath = "loyalnost";
			break;
		case PresentType.CourageBonuses:
			this.Title = Language.Common.PointsOfValour;
			this.NotURLImage = true;
			this.NotURLImagePath = "doblest";
			break;
		default:
			// An unhandled present type falls back to the enum name as its title and sets no
			// image.
			this.Title = this._present.Type.ToString();
			break;
		}
		// For example, an Item present with Value 5 yields "x5", and a Gold present with Value
		// 1500 yields "+" followed by 1500 formatted with the "," separator.
		this.Count = text + Helper.FormatNumberWithSeparator((double)this._present.Value, ",", false);
	}
}
