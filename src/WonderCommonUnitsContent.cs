/*
 * Binds a clickable summary row about the troops guarding the place of power to its prefab. It has
 * caption, count, info and press-effect properties. CreateControls fills in only the info and
 * caption texts, so the count strings must be set by whoever owns the row. Tapping the row raises
 * ItemClicked with no arguments. PressStart and PressEnd turn the highlight on and off around the
 * tap.
 */
using EZData;
using NGUI.Meshing;
using UnityEngine;

public class WonderCommonUnitsContent : DynamicControl
{
	/// <summary>
	/// Raised by DetailsClick with no data, and only when a listener is attached.
	/// </summary>
	public event EmptyHandler ItemClicked;
	private readonly Property<string>	_privateTotalCaptionProperty = new Property<string>();
	/// <summary>
	/// Count is held as text, so the caller formats the number before assigning it.
	/// </summary>
	private readonly Property<string>	_privateBattleUnitsCountProperty = new Property<string>();
	private readonly Property<string>	_privateSpyUnitsCountProperty = new Property<string>();
	private readonly Property<string>	_privateInfoProperty = new Property<string>();
	/// <summary>
	/// Bound to the prefab's press highlight; PressStart and PressEnd toggle it.
	/// </summary>
	private readonly Property<bool>		_privateClickEffectEnableProperty = new Property<bool>();

	public WonderCommonUnitsContent() : base("BuildingsPanel/CommandCenter/Garrisons/WolrWonderReinforceItem") { }

	public Property<string> TotalCaptionProperty { get { return this._privateTotalCaptionProperty; } }
	public string TotalCaption
	{
		get { return this.TotalCaptionProperty.GetValue(); }
		set { this.TotalCaptionProperty.SetValue(value); }
	}
	
	public Property<string> BattleUnitsCountProperty { get { return this._privateBattleUnitsCountProperty; } }
	public string BattleUnitsCount
	{
		get { return this.BattleUnitsCountProperty.GetValue(); }
		set { this.BattleUnitsCountProperty.SetValue(value); }
	}
	
	public Property<string> SpyUnitsCountProperty { get { return this._privateSpyUnitsCountProperty; } }
	public string SpyUnitsCount
	{
		get { return this.SpyUnitsCountProperty.GetValue(); }
		set { this.SpyUnitsCountProperty.SetValue(value); }
	}
	
	public Property<string> InfoProperty { get { return this._privateInfoProperty; } }
	public string Info
	{
		get { return this.InfoProperty.GetValue(); }
		set { this.InfoProperty.SetValue(value); }
	}
	
	public Property<bool> ClickEffectEnableProperty { get { return this._privateClickEffectEnableProperty; } }
	public bool ClickEffectEnable 
	{
		get { return this.ClickEffectEnableProperty.GetValue(); }
		set { this.ClickEffectEnableProperty.SetValue(value); }
	}


	public void DetailsClick()
	{
		if (this.ItemClicked != null)
			this.ItemClicked();
	}

	public void PressStart()
	{
		this.ClickEffectEnable = true;
	}

	public void PressEnd()
	{
		this.ClickEffectEnable = false;
	}

	/// <summary>
	/// The localized texts are set after base.CreateControls so the bound prefab controls already
	/// exist to receive them.
	/// </summary>
	protected override void CreateControls()
	{
		base.CreateControls();

		this.Info = Language.PlaceOfPower_Title_Dialog.AllOfYourClansmensTroopsGuardingPlaceOfPowerAreShownHere;
		this.TotalCaption = Language.PlaceOfPower_Title_Dialog.TotalTroopsGuardingPlaceOfPower;
	}
}
