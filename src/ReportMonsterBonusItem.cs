using System;

using Assets.Core.Scripts.Helpers.ReportBonuses;
using Assets.Core.Scripts.Helpers.ReportBonuses.ReportBonusItems;

using EZData;

using UnityEngine;

public class ReportMonsterBonusItem : DynamicControl
{
	public ReportMonsterBonusItem(ReportBonus bonus)
		: base("Mail/Report/Block/ReportMonsterBonusItem")
	{
		Title = bonus.Name;

		// A missing self value is treated as 0, which then shows with a "-" sign.
		var value = bonus.GetValue(ReportBonus.Side.Self)?.Value ?? 0f;
		var suffix = "%";
		var sign = value > 0 ? "+" : "-";

		// These types are counts, not percentages, so they get no "%" suffix.
		if (bonus.Type == ReportBonusType.HeroMaximumSpellPower
			|| bonus.Type == ReportBonusType.HeroAttackSeriesCount
			|| bonus.Type == ReportBonusType.MarchQuantity
			|| bonus.Type == ReportBonusType.AttackSeriesCount
			|| bonus.Type == ReportBonusType.MaximumSpellPower)
			suffix = string.Empty;


		// Percent values are shown to hundredths with their "%", e.g. -12.5 gives "-12.5%"; counts
		// use plain formatting.
		Value = string.Format("{0}{1}{2}", sign, Helper.FormatNumberWithSeparator(Mathf.Abs(value), hundredths: suffix == "%"), suffix);
	}

	private readonly Property<string> _privateTitleProperty = new Property<string>();

	/// <summary>
	/// Поле описывает свойство TitleProperty
	/// Получить значение этого свойства можно с помошью строки:
	/// this.Title
	/// </summary>
	public Property<string> TitleProperty
	{
		get
		{
			return this._privateTitleProperty;
		}
	}

	/// <summary>
	/// Значение свойства TitleProperty
	/// </summary>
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
}
