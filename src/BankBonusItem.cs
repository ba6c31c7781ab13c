/*
 * Builds one bank bonus entry from a PresentData: text, count, hint, border and image flags and
 * icon textures are all picked by the present's type. Each shown value is an EZData property that
 * a bound view reads. The constructor stores the data, resolves the colour helper and builds the
 * hint text. CreateControls fills the names, the count and the image flags. UpdateImage is public
 * and separate from CreateControls, so textures are loaded only when a caller invokes it.
 */
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using System.Text;
using UnityEngine;

public class BankBonusItem : DynamicControl
{
	/// <summary>
	/// Each bindable value comes as a pair. The Property getter returns one readonly instance, so
	/// bindings made on it stay valid, and the plain wrapper reads and writes through that same
	/// instance.
	/// </summary>
	public EZData.Property<Texture2D> ImageProperty
	{
		get
		{
			return _privateImageProperty;
		}
	}

	public Texture2D Image
	{
		get
		{
			return ImageProperty.GetValue();
		}
		set
		{
			ImageProperty.SetValue(value);
		}
	}
	private readonly EZData.Property<Texture2D> _privateImageProperty = new EZData.Property<Texture2D>();

	public EZData.Property<bool> NotURLImageProperty
	{
		get
		{
			return _privateNotURLImageProperty;
		}
	}

	/// <summary>
	/// CreateControls sets this true for the two reputation types. It is also set true at the start
	/// of the Resource case, and stays true only if the resource matches none of the listed cases.
	/// </summary>
	public bool NotURLImage
	{
		get
		{
			return NotURLImageProperty.GetValue();
		}
		set
		{
			NotURLImageProperty.SetValue(value);
		}
	}
	private readonly EZData.Property<bool> _privateNotURLImageProperty = new EZData.Property<bool>();

	public EZData.Property<string> NotURLImagePathProperty
	{
		get
		{
			return _privateNotURLImagePathProperty;
		}
	}

	/// <summary>
	/// Set only for ReputationPoints and ReputationPointsFromUnits. Every other type leaves it at
	/// whatever the property holds by default.
	/// </summary>
	public string NotURLImagePath
	{
		get
		{
			return NotURLImagePathProperty.GetValue();
		}
		set
		{
			NotURLImagePathProperty.SetValue(value);
		}
	}
	private readonly EZData.Property<string> _privateNotURLImagePathProperty = new EZData.Property<string>();

	public EZData.Property<Texture2D> ImageBackgroundProperty
	{
		get
		{
			return _privateImageBackgroundProperty;
		}
	}

	public Texture2D ImageBackground
	{
		get
		{
			return ImageBackgroundProperty.GetValue();
		}
		set
		{
			ImageBackgroundProperty.SetValue(value);
		}
	}
	private readonly EZData.Property<Texture2D> _privateImageBackgroundProperty = new EZData.Property<Texture2D>();

	public EZData.Property<bool> ShowBorderProperty
	{
		get
		{
			return _privateShowBorderProperty;
		}
	}

	public bool ShowBorder
	{
		get
		{
			return ShowBorderProperty.GetValue();
		}
		set
		{
			ShowBorderProperty.SetValue(value);
		}
	}
	private readonly EZData.Property<bool> _privateShowBorderProperty = new EZData.Property<bool>();

	public EZData.Property<string> CountProperty
	{
		get
		{
			return _privateCountProperty;
		}
	}

	/// <summary>
	/// Built at the end of CreateControls as an "x" or "+" prefix followed by the
	/// separator-formatted value.
	/// </summary>
	public string Count
	{
		get
		{
			return CountProperty.GetValue();
		}
		set
		{
			CountProperty.SetValue(value);
		}
	}
	private readonly EZData.Property<string> _privateCountProperty = new EZData.Property<string>();

	public EZData.Property<string> DescriptionProperty
	{
		get
		{
			return _privateDescriptionProperty;
		}
	}

	public string Description
	{
		get
		{
			return DescriptionProperty.GetValue();
		}
		set
		{
			DescriptionProperty.SetValue(value);
		}
	}
	private readonly EZData.Property<string> _privateDescriptionProperty = new EZData.Property<string>();

	public EZData.Property<string> ItemNameProperty
	{
		get
		{
			return _privateItemNameProperty;
		}
	}

	public string ItemName
	{
		get
		{
			return ItemNameProperty.GetValue();
		}
		set
		{
			ItemNameProperty.SetValue(value);
		}
	}
	private readonly EZData.Property<string> _privateItemNameProperty = new EZData.Property<string>();

	public EZData.Property<Texture2D> UnitProperty
	{
		get
		{
			return _privateUnitProperty;
		}
	}

	public Texture2D Unit
	{
		get
		{
			return UnitProperty.GetValue();
		}
		set
		{
			UnitProperty.SetValue(value);
		}
	}
	private readonly EZData.Property<Texture2D> _privateUnitProperty = new EZData.Property<Texture2D>();

	public EZData.Property<bool> UnitIconVisibleProperty
	{
		get
		{
			return _privateUnitIconVisibleProperty;
		}
	}

	public bool UnitIconVisible
	{
		get
		{
			return UnitIconVisibleProperty.GetValue();
		}
		set
		{
			UnitIconVisibleProperty.SetValue(value);
		}
	}
	private readonly EZData.Property<bool> _privateUnitIconVisibleProperty = new EZData.Property<bool>();

	public EZData.Property<bool> BackgroundImageVisibleProperty
	{
		get
		{
			return _privateBackgroundImageVisibleProperty;
		}
	}

	public bool BackgroundImageVisible
	{
		get
		{
			return BackgroundImageVisibleProperty.GetValue();
		}
		set
		{
			BackgroundImageVisibleProperty.SetValue(value);
		}
	}
	private readonly EZData.Property<bool> _privateBackgroundImageVisibleProperty = new EZData.Property<bool>();

	public EZData.Property<string> HintTextProperty
	{
		get
		{
			return _privateHintTextProperty;
		}
	}

	/// <summary>
	/// Assigned once, from the constructor through the virtual SetHintText.
	/// </summary>
	public string HintText
	{
		get
		{
			return HintTextProperty.GetValue();
		}
		set
		{
			HintTextProperty.SetValue(value);
		}
	}
	private readonly EZData.Property<string> _privateHintTextProperty = new EZData.Property<string>();

	/// <summary>
	/// Set once in the constructor and read by every other member. A null value fails at the first
	/// SetHintText dereference.
	/// </summary>
	public PresentData PresentData { get; private set; }

	/// <summary>
	/// Used only by GetMaterialItemName, to pick the colour tag for the material class.
	/// </summary>
	protected IColorsHelper colorsHelper;

	/// <summary>
	/// The prefab path gains a suffix in detail mode: isInDetail true gives
	/// "BankPanel/BankBonusItemInDetail". SetHintText is virtual and is called from this
	/// constructor, so an override runs before a derived constructor's body.
	/// </summary>
	public BankBonusItem(PresentData presentData, bool isInDetail = false)
		: base("BankPanel/BankBonusItem" + (isInDetail ? "InDetail" : string.Empty))
	{
		this.PresentData = presentData;
		this.colorsHelper = IoCSetup.Resolve<IColorsHelper>(new object[0]);
		this.SetHintText(presentData);
	}

	protected virtual void SetHintText(PresentData presentData)
	{
		// The hint is the present description, a closing "[-]" tag and then the amount in its own
		// colour tag. A value of 500 ends in "[-][FEDF03] x500[-]". Unlike Count, the value here
		// is not passed through FormatNumberWithSeparator.
		this.HintText = DataHelper.GetPresentDescription(presentData) + "[-][FEDF03] x" + presentData.Value + "[-]";
	}

	public void UpdateImage()
	{
		// These defaults are reset on every call. The Item and Material cases override them, and
		// types with no case below keep them with no texture assigned.
		this.UnitIconVisible = true;
		this.BackgroundImageVisible = false;
		switch (this.PresentData.Type)
		{
		case PresentType.Experience:
			this.SetImageFromResource(this.UnitProperty, "bonuses/xp");
			break;
		case PresentType.Gold:
			this.SetImageFromResource(this.UnitProperty, "bonuses/gold");
			break;
		case PresentType.Item:
			// An unknown item id sets no image, but the unit icon is still hidden.
			if (CoreBase.Game.Dictionary.Items.ContainsKey(this.PresentData.ItemId))
			{
				this.SetImage(this.ImageProperty, CoreBase.Game.Dictionary.Items[this.PresentData.ItemId].IconURL);
			}
			this.UnitIconVisible = false;
			break;
		case PresentType.Resource:
			switch (this.PresentData.Resource)
			{
			case ResourceType.Wood:
				this.SetImageFromResource(this.UnitProperty, "market/market_wood");
				break;
			case ResourceType.Stone:
				this.SetImageFromResource(this.UnitProperty, "market/market_stone");
				break;
			case ResourceType.Metal:
				this.SetImageFromResource(this.UnitProperty, "market/market_metal");
				break;
			case ResourceType.Food:
				this.SetImageFromResource(this.UnitProperty, "market/market_food");
				break;
			case ResourceType.Silver:
				this.SetImageFromResource(this.UnitProperty, "market/market_silver");
				break;
			}
			break;
		case PresentType.Unit:
			// An unknown unit id only logs an error and leaves UnitProperty unchanged.
			if (CoreBase.Game.Dictionary.Units.ContainsKey(this.PresentData.UnitId))
			{
				this.SetImage(this.UnitProperty, DataHelper.GetUnitIcon(CoreBase.Game.Dictionary.Units[this.PresentData.UnitId]));
			}
			else
			{
				CoreBase.LogError("Can't find unit data in dictionary with id '{0}'", new object[1] { this.PresentData.UnitId });
			}
			break;
		case PresentType.Material:
			this.UnitIconVisible = false;
			this.BackgroundImageVisible = true;
			// Unlike the Item and Unit cases, no ContainsKey check comes before this lookup.
			this.SetImage(this.ImageProperty, CoreBase.Game.Dictionary.Materials[this.PresentData.MaterialId].Icon);
			// The background path ends with the class's integer value; a class value of 3 gives
			// "materialClassBackground/little_material_background3".
			this.SetImageFromResource(this.ImageBackgroundProperty, "materialClassBackground/little_material_background" + (int)this.PresentData.MaterialClassType);
			break;
		case PresentType.VIPPoints:
			this.SetImageFromResource(this.UnitProperty, "bonuses/vip");
			break;
		}
	}

	protected override void CreateControls()
	{
		// The base controls are created first, then the text fields are filled for the present
		// type. stringBuilder collects the Count prefix.
		base.CreateControls();
		StringBuilder stringBuilder = new StringBuilder();
		string text;
		switch (this.PresentData.Type)
		{
		case PresentType.Experience:
			text = Language.Common.Experience;
			this.Description = text;
			this.ItemName = text;
			this.NotURLImage = false;
			this.ShowBorder = true;
			break;
		case PresentType.Gold:
			this.ShowBorder = true;
			text = Language.Common.Gold;
			this.Description = text;
			this.ItemName = text;
			this.NotURLImage = false;
			this.ShowBorder = true;
			break;
		case PresentType.Item:
			this.ShowBorder = true;
			this.NotURLImage = false;
			// Items, Units and Materials put "x" in the prefix, so their count reads as a
			// multiplier instead of "+".
			text = Language.Items.Name[this.PresentData.ItemId];
			this.Description = text;
			this.ItemName = text;
			stringBuilder.Append("x");
			break;
		case PresentType.Resource:
			// NotURLImage is first set true, and each known resource then sets it back to false. A
			// resource value outside these five cases keeps true and leaves Description and
			// ItemName unset.
			this.NotURLImage = true;
			this.ShowBorder = true;
			switch (this.PresentData.Resource)
			{
			case ResourceType.Wood:
				text = Language.Common.Wood;
				this.Description = text;
				this.ItemName = text;
				this.NotURLImage = false;
				break;
			case ResourceType.Stone:
				text = Language.Common.Stone;
				this.Description = text;
				this.ItemName = text;
				this.NotURLImage = false;
				break;
			case ResourceType.Metal:
				text = Language.Common.Metal;
				this.Description = text;
				this.ItemName = text;
				this.NotURLImage = false;
				break;
			case ResourceType.Food:
				text = Language.Common.Food;
				this.Description = text;
				this.ItemName = text;
				this.NotURLImage = false;
				break;
			case ResourceType.Silver:
				text = Language.Common.Silver;
				this.Description = text;
				this.ItemName = text;
				this.NotURLImage = false;
				break;
			}
			break;
		case PresentType.Unit:
			this.ShowBorder = true;
			text = DataHelper.GetUnitName(this.PresentData.UnitId);
			this.Description = text;
			this.ItemName = text;
			this.NotURLImage = false;
			stringBuilder.Append("x");
			break;
		case PresentType.Material:
			this.ShowBorder = true;
			stringBuilder.Append("x");
			// Materials get a coloured composite name for ItemName but the plain localized
			// description for Description.
			this.ItemName = GetMaterialItemName();
			this.Description = Language.Materials.Description[this.PresentData.MaterialId];
			this.NotURLImage = false;
			break;
		case PresentType.VIPPoints:
			text = Language.Bank_Dialog.VipPoints;
			this.Description = text;
			this.ItemName = text;
			this.NotURLImage = false;
			this.ShowBorder = true;
			break;
		case PresentType.ReputationPoints:
			this.ShowBorder = true;
			text = Language.Common.PointsOfLoyalty;
			this.Description = text;
			this.ItemName = text;
			this.NotURLImage = true;
			this.NotURLImagePath = "loyalnost";
			break;
		case PresentType.ReputationPointsFromUnits:
			this.ShowBorder = true;
			text = Language.Common.PointsOfValour;
			this.Description = text;
			this.ItemName = text;
			this.NotURLImage = true;
			this.NotURLImagePath = "doblest";
			break;
		default:
			// An unhandled type falls back to the enum name as text. NotURLImage and ShowBorder
			// are left untouched.
			text = this.PresentData.Type.ToString();
			this.Description = text;
			this.ItemName = text;
			break;
		}
		// Only the "x" types have filled the builder by now. Gold with value 1500 gives "+"
		// followed by FormatNumberWithSeparator(1500).
		if (stringBuilder.Length == 0)
		{
			stringBuilder.Append("+");
		}
		stringBuilder.Append(Helper.FormatNumberWithSeparator(this.PresentData.Value));
		this.Count = stringBuilder.ToString();
	}

	/// <summary>
	/// Builds "&lt;main colour&gt;Name[-] &lt;class colour&gt;(Class)[-]", with {0} the material
	/// name, {1} the class label indexed by the class's integer value and {2} the class colour. A
	/// class outside the six cases leaves {2} empty, so the class label keeps the preceding colour.
	/// </summary>
	private string GetMaterialItemName()
	{
		string empty = string.Empty;
		switch (this.PresentData.MaterialClassType)
		{
		case MaterialClassType.Legendary:
			empty = this.colorsHelper.GetLegendaryColor();
			break;
		case MaterialClassType.Epic:
			empty = this.colorsHelper.GetEpicColor();
			break;
		case MaterialClassType.Magic:
			empty = this.colorsHelper.GetMagicColor();
			break;
		case MaterialClassType.Unusual:
			empty = this.colorsHelper.GetUnusualColor();
			break;
		case MaterialClassType.Usual:
			empty = this.colorsHelper.GetUsualColor();
			break;
		case MaterialClassType.Simple:
			empty = this.colorsHelper.GetSimpleColor();
			break;
		}
		return string.Format(this.GetHitDescriptionMainColor() + "{0}[-] {2}({1})[-]", Language.Materials.Name[this.PresentData.MaterialId].Value, Language.Forge_Dialog.Material_Types[(int)this.PresentData.MaterialClassType].Value, empty);
	}

	/// <summary>
	/// Opening colour tag for the material name. The method is virtual, so a subclass can return a
	/// different tag.
	/// </summary>
	protected virtual string GetHitDescriptionMainColor()
	{
		return "[FFE49C]";
	}
}
