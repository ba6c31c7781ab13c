/*
 * Renders one unit cell of a battle report: the unit icon, a losses/total text, a loss bar or a
 * survivors-only view, and a click that opens the unit's details. A null unit selects the empty
 * prefab, and CreateControls then leaves the cell blank. Otherwise CreateControls picks
 * AllianceBattleMail or SimpleBattleMail by mail kind and then sets the icon. Each of those fills
 * Value, ScrollValue, ExtendedView and UnknownType from the battle type, the result and the cell's
 * side. A total or loss count passed to the constructor overrides the unit data's own unless it is
 * -1.
 */
using System;

using Data;

using EZData;

using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

using UnityEngine;

public class ReportMailUserUnitsItem : ReportMailBattleBlock
{
	/// <summary>
	/// Cell height; ReportMailUserUnitsBattle uses the same 166 as its row height.
	/// </summary>
	public const int HEIGHT = 166;

	protected readonly UnitData _unit;
	
	protected readonly bool _attacker;

	protected readonly bool _unitViewIsSimple;

	/// <summary>
	/// -1 means no value was given, so the unit data's value is used; see Total and Lost.
	/// </summary>
	protected readonly int _unitTotal;

	protected readonly int _unitLost;

	protected readonly bool _isMyUnit;

	/// <summary>The total given, or the unit data's when none was (-1).</summary>
	private int Total { get { return _unitTotal != -1 ? _unitTotal : _unit.Total; } }

	/// <summary>The losses given, or the unit data's when none were (-1).</summary>
	private int Lost { get { return _unitLost != -1 ? _unitLost : _unit.Lost; } }

	/// <summary>
	/// Chooses the prefab by whether a unit is given, then sets the same fields as the constructor
	/// it chains to.
	/// </summary>
	public ReportMailUserUnitsItem(
		UnitData unit,
		bool attacker,
		bool unitViewIsSimple,
		int unitTotal = -1,
		int unitLost = -1,
		bool isMyUnit = false)
		: this(unit, attacker, unitViewIsSimple, unitTotal, unitLost, isMyUnit, unit != null ? "UserUnitsItem" : "UserUnitsItemEmpty")
	{
		_unit = unit;
		_attacker = attacker;
		_unitViewIsSimple = unitViewIsSimple;
		_unitTotal = unitTotal;
		_unitLost = unitLost;
		_isMyUnit = isMyUnit;
	}

	private readonly Property<float> _privateScrollValueProperty = new Property<float>();

	/// <summary>
	/// Поле описывает свойство ScrollValueProperty
	/// Получить значение этого свойства можно с помошью строки:
	/// this.ScrollValue
	/// </summary>
	public Property<float> ScrollValueProperty
	{
		get
		{
			return this._privateScrollValueProperty;
		}
	}

	/// <summary>
	/// Значение свойства ScrollValueProperty
	/// </summary>
	public float ScrollValue
	{
		get
		{
			return this.ScrollValueProperty.GetValue();
		}
		set
		{
			this.ScrollValueProperty.SetValue(value);
		}
	}

	private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();

	/// <summary>
	/// Поле описывает свойство ImageProperty
	/// Получить значение этого свойства можно с помошью строки:
	/// this.Image
	/// </summary>
	public Property<Texture2D> ImageProperty
	{
		get
		{
			return this._privateImageProperty;
		}
	}

	/// <summary>
	/// Значение свойства ImageProperty
	/// </summary>
	public Texture2D Image
	{
		get
		{
			return this.ImageProperty.GetValue();
		}
		set
		{
			this.ImageProperty.SetValue(value);
		}
	}

	private readonly Property<string> _privateValueProperty = new Property<string>();

	/// <summary>
	/// Поле описывает свойство ValueProperty
	/// Получить значение этого свойства можно с помошью строки:
	/// this.Value
	/// </summary>
	public Property<string> ValueProperty
	{
		get
		{
			return this._privateValueProperty;
		}
	}

	/// <summary>
	/// Значение свойства ValueProperty
	/// </summary>
	public string Value
	{
		get
		{
			return this.ValueProperty.GetValue();
		}
		set
		{
			this.ValueProperty.SetValue(value);
		}
	}

	private readonly Property<bool> _privateExtendedViewProperty = new Property<bool>();

	/// <summary>
	/// Поле описывает свойство ExtendedViewProperty
	/// Получить значение этого свойства можно с помошью строки:
	/// this.ExtendedView
	/// </summary>
	public Property<bool> ExtendedViewProperty
	{
		get
		{
			return this._privateExtendedViewProperty;
		}
	}

	/// <summary>
	/// Значение свойства ExtendedViewProperty
	/// </summary>
	public bool ExtendedView
	{
		get
		{
			return this.ExtendedViewProperty.GetValue();
		}
		set
		{
			this.ExtendedViewProperty.SetValue(value);
		}
	}

	private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();

	/// <summary>
	/// Поле описывает свойство ClickEffectEnableProperty
	/// Получить значение этого свойства можно с помошью строки:
	/// this.ClickEffectEnable
	/// </summary>
	public Property<bool> ClickEffectEnableProperty
	{
		get
		{
			return this._privateClickEffectEnableProperty;
		}
	}

	/// <summary>
	/// Значение свойства ClickEffectEnableProperty
	/// </summary>
	public bool ClickEffectEnable
	{
		get
		{
			return this.ClickEffectEnableProperty.GetValue();
		}
		set
		{
			this.ClickEffectEnableProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Set only where the total is hidden: true when the caller's loss count is exactly 0 in
	/// alliance mail, or 0 or less in other mail.
	/// </summary>
	private readonly EZData.Property<bool> _privateUnknownTypeProperty = new EZData.Property<bool>();

	/// <summary>
	/// Поле описывает свойство UnknownTypeProperty
	/// Получить значение этого свойства можно с помошью строки:
	/// this.UnknownType
	/// </summary>
	public EZData.Property<bool> UnknownTypeProperty
	{
		get
		{
			return this._privateUnknownTypeProperty;
		}
	}

	/// <summary>
	/// Значение свойства UnknownTypeProperty
	/// </summary>
	public bool UnknownType
	{
		get
		{
			return this.UnknownTypeProperty.GetValue();
		}
		set
		{
			this.UnknownTypeProperty.SetValue(value);
		}
	}

	public ReportMailUserUnitsItem(
		UnitData unit,
		bool attacker,
		bool unitViewIsSimple,
		int unitTotal = -1,
		int unitLost = -1,
		bool isMyUnit = false,
		string prefabName = null)
		: base(prefabName)
	{
		_unit = unit;
		_attacker = attacker;
		_unitViewIsSimple = unitViewIsSimple;
		_unitTotal = unitTotal;
		_unitLost = unitLost;
		_isMyUnit = isMyUnit;
	}

	public virtual void Click()
	{
		// Opens details for this unit in the current city with the surviving count, Total minus
		// Lost; for example, 50 given with 12 lost opens it with 38.
		PanelManager.OpenUnitDetails(
		                             Game.User.CurrentCityId,
		                             _unit.Id,
		                             _isMyUnit,
		                             true,
		                            false,
		                             false,
		                             count: (Total - Lost),
									 expectedCount: 0);
	}

	/// <summary>
	/// PressStart and PressEnd switch the bound click effect on and off for the length of a press.
	/// </summary>
	public void PressStart()
	{
		ClickEffectEnable = true;
	}

	public void PressEnd()
	{
		ClickEffectEnable = false;
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		// Empty padding cells have no unit, so they keep only what the base class created.
		if (_unit == null)
			return;

		if (Mail.IsAlliance)
			AllianceBattleMail();
		else
			SimpleBattleMail();

		SetUnitIcon();

		Update();
	}

	protected virtual void SetUnitIcon()
	{
		SetImage(ImageProperty, DataHelper.GetUnitIcon(_unit));
	}

	/// <summary>
	/// Color tags around the losses and the total in Value, overridable like the battle block's
	/// format.
	/// </summary>
	protected virtual string GetFirstColor()
	{
		return "[ff1c04]";
	}

	protected virtual string GetSecondColor()
	{
		return "[81c422]";
	}

	private void AllianceBattleMail()
	{
		var lost = Lost;

		// A total can be hidden only when not every unit was lost. The unit data's own total is
		// compared with the resolved losses, so a unit with 40 lost out of a data total of 40
		// always shows its total.
		if (_unit.Total != lost)
		{
			if (Battle != null)
			{
				// Hidden totals show "lost/?" with an empty bar. Here that applies when the
				// attacker did not win and the cell is the defending side of a PvP or PvA attacker
				// summary, or, in AvM summaries, the defending side in victory and top reports or
				// the attacking side in defeat and target reports. It also applies to the
				// attacking side of a PvA or PvP target summary.
				if (Battle.Type == BattleMailType.PvPAttackerSummary || Battle.Type == BattleMailType.PvAAttackerSummary)
				{
					if (Battle.ResultType != BattleResultType.VICTOR_ATTACKER && !_attacker)
					{
						Value = GetFirstColor() + FormatLost(lost) + "[-]" + GetSecondColor() + "/?[-]";
						ScrollValue = 0f;
						// True only when the caller passed exactly 0 losses; the default -1 leaves
						// it false.
						UnknownType = _unitLost == 0;
						return;
					}
				}
			}

			if (Battle != null)
			{
				if (Battle.Type == BattleMailType.AvMAttackerSummary || Battle.Type == BattleMailType.AvMTargetSummary)
				{
					if (Mail.AllianceType == MessageType.ALLIANCE_VICTORY_REPORT || Mail.AllianceType == MessageType.ALLIANCE_TOP_REPORT)
					{
						if (Battle.ResultType != BattleResultType.VICTOR_ATTACKER && !_attacker)
						{
							Value = GetFirstColor() + FormatLost(lost) + "[-]" + GetSecondColor() + "/?[-]";
							ScrollValue = 0f;
							UnknownType = _unitLost == 0;
							return;
						}
					}
					else if (Mail.AllianceType == MessageType.ALLIANCE_DEFEAT_REPORT || Mail.AllianceType == MessageType.ALLIANCE_TARGET_REPORT)
					{
						if (Battle.ResultType != BattleResultType.VICTOR_ATTACKER && _attacker)
						{
							Value = GetFirstColor() + FormatLost(lost) + "[-]" + GetSecondColor() + "/?[-]";
							ScrollValue = 0f;
							UnknownType = _unitLost == 0;
							return;
						}
					}
				}
			}

			if (Battle != null)
			{
				if (Battle.Type == BattleMailType.PvATargetSummary || Battle.Type == BattleMailType.PvPTargetSummary)
				{
					if (Battle.ResultType != BattleResultType.VICTOR_ATTACKER && _attacker)
					{
						Value = GetFirstColor() + FormatLost(lost) + "[-]" + GetSecondColor() + "/?[-]";
						ScrollValue = 0f;
						UnknownType = _unitLost == 0;
						return;
					}
				}
			}
		}

		if (!_unitViewIsSimple)
		{
			ExtendedView = true;

			// Survivors use the caller's losses only when both the unit data's total and those
			// losses are set, and otherwise the unit data's losses. For example, a total of 100
			// with 20 losses passed shows "80".
			var unitLost = _unit.Total != -1 && _unitLost != -1 ? _unitLost : _unit.Lost;

			Value = Helper.FormatNumberWithSeparator(Total - unitLost);
		}
		else
		{
			Value = GetFirstColor() + FormatLost(lost) + "[-]" + GetSecondColor() + "/" + Helper.ConvertIntNumberToString(Total) + "[-]";
			var unitLost = _unit.Total != -1 && _unitLost != -1 ? _unitLost : _unit.Lost;

			// AvM summaries divide by the resolved Total, other types by the unit data's own
			// total. With 10 lost, 50 passed and 200 in the data, AvM gives 0.2 and the others
			// 0.05; a zero divisor gives 0.
			if (Battle != null && (Battle.Type == BattleMailType.AvMAttackerSummary || Battle.Type == BattleMailType.AvMTargetSummary))
			{
				var total = Total;
				ScrollValue = total > 0 ? (float)unitLost / total : 0f;
			}
			else
				ScrollValue = _unit.Total > 0 ? (float)unitLost / _unit.Total : 0f;
		}
	}

	private void SimpleBattleMail()
	{
		var lost = Lost;

		if (_unit.Total != lost)
		{
			// Hides the total when the attacker did not win and the cell is the defending side of
			// a PvP, PvA or AvM attacker summary, or the attacking side of a PvA, PvP or AvM
			// target summary. No alliance report type is checked here.
			if (Battle != null)
			{
				if (Battle.Type == BattleMailType.PvPAttackerSummary || Battle.Type == BattleMailType.PvAAttackerSummary)
				{
					if (Battle.ResultType != BattleResultType.VICTOR_ATTACKER && !_attacker)
					{
						Value = GetFirstColor() + FormatLost(lost) + "[-]" + GetSecondColor() + "/?[-]";
						ScrollValue = 0f;
						// Unlike the alliance path, 0 or less counts here, so the default -1 also
						// marks the type as unknown.
						UnknownType = _unitLost <= 0;
						return;
					}
				}
			}

			if (Battle != null && (Battle.Type == BattleMailType.AvMAttackerSummary && Battle.ResultType != BattleResultType.VICTOR_ATTACKER && !_attacker))
			{
				Value = GetFirstColor() + FormatLost(lost) + "[-]" + GetSecondColor() + "/?[-]";
				ScrollValue = 0f;
				UnknownType = _unitLost <= 0;
				return;
			}

			if (Battle != null)
			{
				if (Battle.Type == BattleMailType.PvATargetSummary || Battle.Type == BattleMailType.PvPTargetSummary || Battle.Type == BattleMailType.AvMTargetSummary)
				{
					if (Battle.ResultType != BattleResultType.VICTOR_ATTACKER && _attacker)
					{
						Value = GetFirstColor() + FormatLost(lost) + "[-]" + GetSecondColor() + "/?[-]";
						ScrollValue = 0f;
						UnknownType = _unitLost <= 0;
						return;
					}
				}
			}
		}

		var unitLost = 0;
		if (!_unitViewIsSimple)
		{
			ExtendedView = true;

			unitLost = _unit.Total != -1 && _unitLost != -1 ? _unitLost : _unit.Lost;
			
			Value = Helper.FormatNumberWithSeparator(Total - unitLost);
			return;
		}

		var total = Total;

		// Collect mails show only the count, for example "x25", in the extended view and do not
		// set the loss bar.
		if (Mail.Type == MailType.COLLECT)
		{
			ExtendedView = true;

			Value = "x" + Helper.FormatNumberWithSeparator(total);
			return;
		}

		Value = GetFirstColor() + FormatLost(lost) + "[-]" + GetSecondColor() + "/" + Helper.ConvertIntNumberToString(total) + "[-]";

		// Same bar rule as in alliance mail: AvM summaries divide by the resolved total, other
		// types by the unit data's total.
		unitLost = _unit.Total != -1 && _unitLost != -1 ? _unitLost : _unit.Lost;
		if (Battle != null && (Battle.Type == BattleMailType.AvMAttackerSummary || Battle.Type == BattleMailType.AvMTargetSummary))
			ScrollValue = total > 0 ? (float)unitLost / total : 0f;
		else
			ScrollValue = _unit.Total > 0 ? (float)unitLost / _unit.Total : 0f;
	}

	private string FormatLost(int lost)
	{
		// Losses up to 10000 use the separated form, and larger ones use the
		// ConvertIntNumberToString form used for totals; 10000 stays separated and 10001 switches.
		return lost <= 10000 ? Helper.FormatNumberWithSeparator(lost) : Helper.ConvertIntNumberToString(lost);
	}
}
