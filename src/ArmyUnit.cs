/*
 * One unit icon with a count label, built from a UnitData. The constructor fixes the counter text:
 * Near turns the count into a coarse bucket label, the other types give "x" plus the formatted
 * number, and Invisible also hides the counter. CreateControls looks the unit up in the game
 * dictionary by id to set its icon. When showDetails is true, the press and click handlers light a
 * click effect and open the unit details panel; otherwise they do nothing.
 */
using Data;
using DictionaryInfo;
using EZData;
using UnityEngine;

public class ArmyUnit : DynamicControl
{
	public enum UnitCounterType
	{
		Default,
		Near,
		Invisible
	}

	/// <summary>
	/// Kept for CreateControls and Click, which read its id and count.
	/// </summary>
	private readonly ArmyBaseBlock.UnitData _unit;
	private readonly bool _showDetails;
    private readonly bool _isMyUnit;
    private readonly bool _isDismissal;

	private readonly Property<Texture2D> _privateTextureProperty = new Property<Texture2D>();
	public Property<Texture2D> TextureProperty
	{
		get
		{
			return _privateTextureProperty;
		}
	}

    public Texture2D Texture
    {
        get { return TextureProperty.GetValue(); }
        set { TextureProperty.SetValue(value); }
    }

	private readonly Property<string> _privateCountProperty = new Property<string>();
    public Property<string> CountProperty
    {
        get { return _privateCountProperty; }
    }

    public string Count
    {
        get { return CountProperty.GetValue(); }
        set { CountProperty.SetValue(value); }
    }

	private readonly Property<bool> _privateCounterVisibleProperty = new Property<bool>();
    public Property<bool> CounterVisibleProperty
    {
        get { return _privateCounterVisibleProperty; }
    }
    public bool CounterVisible
    {
        get { return CounterVisibleProperty.GetValue(); }
        set { CounterVisibleProperty.SetValue(value); }
    }

	private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();
	public Property<bool> ClickEffectEnableProperty
	{
		get { return _privateClickEffectEnableProperty; }
	}
	public bool ClickEffectEnable
	{
		get { return ClickEffectEnableProperty.GetValue(); }
		set { ClickEffectEnableProperty.SetValue(value); }
	}

	public ArmyUnit(ArmyBaseBlock.UnitData unit, UnitCounterType counterType = UnitCounterType.Default, bool showDetails = false, bool isMyUnit = false, bool isDismissal = false) : base("Common/ArmyUnit")
	{
		_unit = unit;
		_showDetails = showDetails;
	    _isMyUnit = isMyUnit;
	   
	    _isDismissal = isDismissal;

        CounterVisible = counterType != UnitCounterType.Invisible;
        Count = CountToString(counterType, unit.Count);
	}

	public void PressStart()
	{
		if (!_showDetails) return;
		// The click effect is not lit while a panel is opening.
		if (PanelManager.Instance.IsPanelOpening == false)  ClickEffectEnable = true;
	}

	public void PressEnd()
	{
		if (!_showDetails) return;
		ClickEffectEnable = false;
	}

	public void Click()
	{
		if (!_showDetails) return;
        
        // Details open for the city in Data.CityId and pass the unit count along with the isMyUnit
        // and isDismissal flags.
        PanelManager.OpenUnitDetails(Data.CityId, _unit.Id, _isMyUnit, true, _isDismissal, false, _unit.Count);
	}

    protected override void CreateControls()
	{
	    base.CreateControls();

	    // The dictionary entry is looked up by id. SetUnitImage is virtual, so subclasses can
	    // choose a different icon from it.
	    Unit unit = CoreBase.Game.Dictionary.Units[_unit.Id];

		SetUnitImage(unit);
	}

	protected virtual void SetUnitImage(Unit unit)
	{
	    SetImage(TextureProperty, DataHelper.GetUnitIcon(unit), false);
	}

	private string CountToString(UnitCounterType counterType, int count)
	{
		// Near picks a bucket by upper bound: up to 100 gives AmountGradation[1], then 1000 [2],
		// 10000 [3], 25000 [4], 50000 [5], 100000 [6], 250000 [7] and 1000000 [8]; anything above
		// gives [9]. Example: 1500 fails the 100 and 1000 checks and passes 10000, so it gets [3].
		// Zero and negatives fall into [1].
		if (counterType == UnitCounterType.Near)
		{
			if (count <= 100)
			{
				return Language.CommandCenter_MarchMoreDetailed_Screen.AmountGradation[1];
			}
			if (count <= 1000)
			{
				return Language.CommandCenter_MarchMoreDetailed_Screen.AmountGradation[2];
			}
			if (count <= 10000)
			{
				return Language.CommandCenter_MarchMoreDetailed_Screen.AmountGradation[3];
			}
			if (count <= 25000)
			{
				return Language.CommandCenter_MarchMoreDetailed_Screen.AmountGradation[4];
			}
			if (count <= 50000)
			{
				return Language.CommandCenter_MarchMoreDetailed_Screen.AmountGradation[5];
			}
			if (count <= 100000)
			{
				return Language.CommandCenter_MarchMoreDetailed_Screen.AmountGradation[6];
			}
			if (count <= 250000)
			{
				return Language.CommandCenter_MarchMoreDetailed_Screen.AmountGradation[7];
			}
			if (count <= 1000000)
			{
				return Language.CommandCenter_MarchMoreDetailed_Screen.AmountGradation[8];
			}
            
			return Language.CommandCenter_MarchMoreDetailed_Screen.AmountGradation[9];
		}

		// Default and Invisible both end here. For example, 12000 gives "x" followed by 12000 with
		// the helper's separators.
		return "x" + Helper.FormatNumberWithSeparator(count);
	}
}
