/*
 * Draws one line of an expanded party for either a unit type or a hero. The constructor records
 * the data and panel type and sets the icon width. CreateControls then fills the name, the count
 * or level text and the icon. A Warrior panel reads _unitData, and a Hero panel is filled only
 * when hero data is given. Otherwise the fields stay empty.
 */
using Data;
using EZData;
using UnityEngine;


public class AssaultPartyUnitInfo : DynamicControl
{
	public enum PanelType
	{
		Warrior,
		Hero
	}

	protected UnitData _unitData;
	protected HeroData _heroData;
	protected PanelType _type;
	protected int _fractionId;

	private readonly Property<string> _privateTroopsNameProperty = new Property<string>();
	private readonly Property<string> _privateTroopsCountProperty = new Property<string>();
	private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
	private readonly Property<int> _privateIconWidthProperty = new Property<int>();

	/// <summary>
	/// Warrior panels get an icon width of 56, and hero panels with data get 50. A hero panel
	/// without data leaves the width unset. _fractionId is not assigned here, so it stays 0 unless
	/// a subclass sets it.
	/// </summary>
	public AssaultPartyUnitInfo(UnitData unitData = null, PanelType type = PanelType.Warrior, HeroData heroData = null, string prefabName = "Assault/AssaultMemberInfoTroops")
		: base(prefabName)
	{
		_unitData = unitData;
		_heroData = heroData;
		_type = type;
		if (_type == PanelType.Warrior) IconWidth = 56;
		else if(_heroData != null) IconWidth = 50;
	}
	
	public Property<string> TroopsNameProperty
	{
		get
		{
			return _privateTroopsNameProperty;
		}
	}

	public string TroopsName
	{
		get
		{
			return TroopsNameProperty.GetValue();
		}
		set
		{
			TroopsNameProperty.SetValue(value);
		}
	}
	
	public Property<string> TroopsCountProperty
	{
		get
		{
			return _privateTroopsCountProperty;
		}
	}

	public string TroopsCount
	{
		get
		{
			return TroopsCountProperty.GetValue();
		}
		set
		{
			TroopsCountProperty.SetValue(value);
		}
	}
	
	public Property<Texture2D> ImageProperty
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
	
	public Property<int> IconWidthProperty
	{
		get
		{
			return _privateIconWidthProperty;
		}
	}

	public int IconWidth
	{
		get
		{
			return IconWidthProperty.GetValue();
		}
		set
		{
			IconWidthProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Shows surviving units with a leading "x", for example x1,500, with the separator chosen by
	/// Helper.
	/// </summary>
	protected virtual string FormatTroopsCount()
	{
		return "x" + Helper.FormatNumberWithSeparator(_unitData.Survived);
	}
	
	protected override void CreateControls()
	{
		base.CreateControls();
		if (_type == PanelType.Warrior)
		{
			TroopsName = DataHelper.GetUnitName(_unitData.Unit, _fractionId);
			TroopsCount = FormatTroopsCount();
			SetImage(ImageProperty, DataHelper.GetUnitIcon(_unitData, _fractionId));
		}
		else if(_heroData != null)
		{
			TroopsName = _heroData.Name;
			TroopsCount = Language.ReportsMoreDetailed_Dialogs.Level + " " + _heroData.Level;
			SetImage(ImageProperty, DataHelper.GetHeroSkinIcon(_heroData, _fractionId));
		}
	}
}
