/*
 * Builds one bindable row for a single present from a PresentData record. The constructor stores
 * the record and sets the hint text, and CreateControls later fills the name, description, icons,
 * border and count from the present type. Icons come from a built-in resource
 * (SetImageFromResource), from a dictionary icon or URL (SetImage), or, when NotURLImage is true,
 * from a name given in NotURLImagePath. The count label is built in a StringBuilder: an 'x' prefix
 * for monsters, units and materials, otherwise '+', then the formatted value. Material names are
 * coloured by class through the IColorsHelper resolved at construction.
 */
using Data;
using UnityEngine;
using System.Text;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

namespace BankPanelSwiped
{
	public class BankBonusItem : DynamicControl
	{
		/// <summary>
		/// Resolved from the IoC container in the constructor; GetMaterialItemName reads the class
		/// colours from it.
		/// </summary>
		protected IColorsHelper colorsHelper;

		private readonly EZData.Property<Texture2D> _privateImageProperty = new EZData.Property<Texture2D>();

		/// <summary>
		/// Ends up true only for loyalty and valour presents and for a resource type matched by
		/// none of the inner cases; loyalty and valour pair it with a name in NotURLImagePath.
		/// </summary>
		private readonly EZData.Property<bool> _privateNotURLImageProperty = new EZData.Property<bool>();

		private readonly EZData.Property<string> _privateNotURLImagePathProperty = new EZData.Property<string>();

		/// <summary>
		/// Used only by material presents, which load a class-specific background and also set
		/// BackgroundImageVisible.
		/// </summary>
		private readonly EZData.Property<Texture2D> _privateImageBackgroundProperty = new EZData.Property<Texture2D>();

		private readonly EZData.Property<bool> _privateShowBorderProperty = new EZData.Property<bool>();

		/// <summary>
		/// Final text, an 'x' or '+' followed by the formatted value, assembled at the end of
		/// CreateControls.
		/// </summary>
		private readonly EZData.Property<string> _privateCountProperty = new EZData.Property<string>();

		private readonly EZData.Property<string> _privateDescriptionProperty = new EZData.Property<string>();

		private readonly EZData.Property<string> _privateItemNameProperty = new EZData.Property<string>();

		private readonly EZData.Property<Texture2D> _privateUnitProperty = new EZData.Property<Texture2D>();

		private readonly EZData.Property<bool> _privateUnitIconVisibleProperty = new EZData.Property<bool>();

		private readonly EZData.Property<bool> _privateBackgroundImageVisibleProperty = new EZData.Property<bool>();

		/// <summary>
		/// Set once in the constructor by SetHintText, so it is ready before CreateControls runs.
		/// </summary>
		private readonly EZData.Property<string> _privateHintTextProperty = new EZData.Property<string>();

		/// <summary>
		/// The prefab path is chosen by the caller; the hint text depends only on presentData and
		/// is set here.
		/// </summary>
		public BankBonusItem(Data.PresentData presentData, string prefab) : base(prefab)
		{
			PresentData = presentData;
			colorsHelper = IoCSetup.Resolve<IColorsHelper>();
			SetHintText(presentData);
		}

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

		public EZData.Property<bool> NotURLImageProperty
		{
			get
			{
				return _privateNotURLImageProperty;
			}
		}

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

		public EZData.Property<string> NotURLImagePathProperty
		{
			get
			{
				return _privateNotURLImagePathProperty;
			}
		}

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

		public EZData.Property<string> CountProperty
		{
			get
			{
				return _privateCountProperty;
			}
		}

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

		public EZData.Property<string> HintTextProperty
		{
			get
			{
				return _privateHintTextProperty;
			}
		}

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

		/// <summary>
		/// Set only in the constructor; CreateControls and GetMaterialItemName read its Type, ids,
		/// class and Value.
		/// </summary>
		public PresentData PresentData
		{
			get;
			private set;
		}

		protected override void CreateControls()
		{
			base.CreateControls();

			// Defaults for every branch: unit icon shown, material background hidden; branches
			// that put their picture in the main Image turn UnitIconVisible off.
			UnitIconVisible = true;
			BackgroundImageVisible = false;
			// Stays empty unless a branch adds the 'x' prefix; the check after the switch relies
			// on that.
			StringBuilder valueBuilder = new StringBuilder();
			switch (PresentData.Type)
			{
				// Experience and gold put a fixed resource icon in the unit slot and use the same
				// localized word for name and description.
				case PresentType.Experience:
					var description = Language.Common.Experience;
					Description = description;
					ItemName = description;
					SetImageFromResource(UnitProperty, "bonuses/xp");
					NotURLImage = false;
					ShowBorder = true;
					break;
				case PresentType.Gold:
					ShowBorder = true;
					description = Language.Common.Gold;
					Description = description;
					ItemName = description;
					SetImageFromResource(UnitProperty, "bonuses/gold");
					NotURLImage = false;
					ShowBorder = true;
					break;
				case PresentType.Monster:
					ShowBorder = true;
					NotURLImage = false;
					// The monster name comes from Language.Items.Name by ItemId; the icon goes to
					// the main Image only when the item dictionary has that id, otherwise Image
					// stays unset.
					description = (string) Language.Items.Name[PresentData.ItemId];
					Description = description;
					ItemName = description;
					if (CoreBase.Game.Dictionary.Items.ContainsKey(PresentData.ItemId))
					{
						SetImage(ImageProperty, CoreBase.Game.Dictionary.Items[PresentData.ItemId].IconURL);
					}
					// The unit icon is hidden because the monster picture is in the main Image,
					// and 'x' marks the count as a quantity.
					UnitIconVisible = false;
					valueBuilder.Append("x");
					break;
				case PresentType.Resources:
					// NotURLImage is set true first and each known resource resets it to false
					// with its market icon, so an unmatched resource type keeps it true with no
					// path set.
					NotURLImage = true;
					ShowBorder = true;
					switch (PresentData.Resource)
					{
						case ResourceType.Wood:
							description = Language.Common.Wood;
							Description = description;
							ItemName = description;
							SetImageFromResource(UnitProperty, "market/market_wood");
							NotURLImage = false;
							break;
						case ResourceType.Stone:
							description = Language.Common.Stone;
							Description = description;
							ItemName = description;
							SetImageFromResource(UnitProperty, "market/market_stone");
							NotURLImage = false;
							break;
						case ResourceType.Metal:
							description = Language.Common.Metal;
							Description = description;
							ItemName = description;
							SetImageFromResource(UnitProperty, "market/market_metal");
							NotURLImage = false;
							break;
						case ResourceType.Food:
							description = Language.Common.Food;
							Description = description;
							ItemName = description;
							SetImageFromResource(UnitProperty, "market/market_food");
							NotURLImage = false;
							break;
						case ResourceType.Silver:
							description = Language.Common.Silver;
							Description = description;
							ItemName = description;
							SetImageFromResource(UnitProperty, "market/market_silver");
							NotURLImage = false;
							break;
					}
					break;
				case PresentType.Unit:
					ShowBorder = true;
					// Name and icon are looked up with a second argument of 0; a missing
					// dictionary entry logs an error and leaves the unit icon empty, but the row
					// is still built.
					description = DataHelper.GetUnitName((int) PresentData.UnitId, 0);
					Description = description;
					ItemName = description;
					if (CoreBase.Game.Dictionary.Units.ContainsKey(PresentData.UnitId))
					{
						SetImage(UnitProperty, DataHelper.GetUnitIcon(CoreBase.Game.Dictionary.Units[PresentData.UnitId], 0));
					}
					else
					{
						CoreBase.LogError("Can't find unit data in dictionary with id '{0}'", PresentData.UnitId);
					}
					NotURLImage = false;
					valueBuilder.Append("x");
					break;
				case PresentType.Material:
					// Materials show the dictionary icon in the main Image over a class
					// background; a class whose integer value is 3, for example, loads
					// 'materialClassBackground/little_material_background3'. The name comes with
					// colour markup from GetMaterialItemName.
					ShowBorder = true;
					valueBuilder.Append("x");
					ItemName = GetMaterialItemName();
					Description = (string) Language.Materials.Description[PresentData.MaterialId];
					NotURLImage = false;
					UnitIconVisible = false;
					BackgroundImageVisible = true;
					SetImage(ImageProperty, CoreBase.Game.Dictionary.Materials[PresentData.MaterialId].Icon);
					SetImageFromResource(ImageBackgroundProperty,
						"materialClassBackground/little_material_background" + (int)PresentData.MaterialClassType);
					break;
				case PresentType.VipPoints:
					description = Language.Bank_Dialog.VipPoints;
					Description = description;
					ItemName = description;
					SetImageFromResource(UnitProperty, "bonuses/vip");
					NotURLImage = false;
					ShowBorder = true;
					break;
				case PresentType.Lealty:
					// Loyalty and valour points set no texture; they set NotURLImage and give a
					// fixed name in NotURLImagePath instead.
					ShowBorder = true;
					description = Language.Common.PointsOfLoyalty;
					Description = description;
					ItemName = description;
					NotURLImage = true;
					NotURLImagePath = "loyalnost";
					break;
				case PresentType.Boldness:
					ShowBorder = true;
					description = Language.Common.PointsOfValour;
					Description = description;
					ItemName = description;
					NotURLImage = true;
					NotURLImagePath = "doblest";
					break;
				default:
					// Any other type falls back to the enum name as both name and description,
					// with no image set.
					description = PresentData.Type.ToString();
					Description = description;
					ItemName = description;
					break;
			}

			// Without the 'x' prefix the value reads as a gain: gold becomes '+' followed by the
			// formatted value, while a unit becomes 'x' followed by it.
			if (valueBuilder.Length == 0)
			{
				valueBuilder.Append("+");
			}
			valueBuilder.Append(Helper.FormatNumberWithSeparator(PresentData.Value, ","));
			Count = valueBuilder.ToString();
		}

		protected virtual void SetHintText (PresentData presentData)
		{
			// Closes the colour of the present description with '[-]', then appends ' x' and the
			// raw Value in colour FEDF03, e.g. ' x5' for a Value of 5. Since the constructor calls
			// this virtual method, an override runs before the subclass constructor body.
			HintText = DataHelper.GetPresentDescription(presentData) + "[-][FEDF03] x"+presentData.Value.ToString()+"[-]";
		}

		protected virtual string GetHitDescriptionMainColor ()
		{
			// Colour tag that opens the material name in GetMaterialItemName; a subclass can
			// override it to recolour the name.
			return "[FFE49C]";
		}

		private string GetMaterialItemName()
		{
			string materialColor = string.Empty;
			// A class type not listed here leaves the colour empty, so the class part gets no
			// colour tag of its own.
			switch (PresentData.MaterialClassType)
			{
				case MaterialClassType.Legendary:
					materialColor = colorsHelper.GetLegendaryColor();
					break;
				case MaterialClassType.Epic:
					materialColor = colorsHelper.GetEpicColor();
					break;
				case MaterialClassType.Magic:
					materialColor = colorsHelper.GetMagicColor();
					break;
				case MaterialClassType.Unusual:
					materialColor = colorsHelper.GetUnusualColor();
					break;
				case MaterialClassType.Usual:
					materialColor = colorsHelper.GetUsualColor();
					break;
				case MaterialClassType.Simple:
					materialColor = colorsHelper.GetSimpleColor();
					break;
			}
			// Produces main colour, material name, '[-]', a space, then the class colour and the
			// localized class name in parentheses closed by '[-]'; {2} is the colour and {1} the
			// class name, so the format order differs from the argument order.
			return string.Format(GetHitDescriptionMainColor() + "{0}[-] {2}({1})[-]",
				Language.Materials.Name[PresentData.MaterialId].Value,
				Language.Forge_Dialog.Material_Types[(int) PresentData.MaterialClassType].Value, materialColor);
		}
	}
}
