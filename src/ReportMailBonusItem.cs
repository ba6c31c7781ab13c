/*
 * Shows one item of a report bonus as a label with left and right value columns; ReportMailBonus
 * creates these rows when it first expands. All three values are computed once in the constructor,
 * through the formatter when one is given.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Core.Scripts.Helpers.ReportBonuses;
using Assets.Core.Scripts.Helpers.ReportBonuses.ReportBonusItems;
using Assets.Core.Scripts.Helpers.ReportBonuses.ReportBonusItems.Keys;
using EZData;
public class ReportMailBonusItem : DynamicControl
{
    #region Properties

    private readonly Property<string> _privateItemLabelProperty = new Property<string>();
    public Property<string> ItemLabelProperty
    {
        get
        {
            return _privateItemLabelProperty;
        }
    }
    public string ItemLabel
    {
        get
        {
            return ItemLabelProperty.GetValue();
        }
        set
        {
            ItemLabelProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateLeftValueProperty = new Property<string>();
    public Property<string> LeftValueProperty
    {
        get
        {
            return _privateLeftValueProperty;
        }
    }
    public string LeftValue
    {
        get
        {
            return LeftValueProperty.GetValue();
        }
        set
        {
            LeftValueProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateRightValueProperty = new Property<string>();
    public Property<string> RightValueProperty
    {
        get
        {
            return _privateRightValueProperty;
        }
    }
    public string RightValue
    {
        get
        {
            return RightValueProperty.GetValue();
        }
        set
        {
            RightValueProperty.SetValue(value);
        }
    }
    #endregion

    public ReportMailBonusItem(ReportBonus bonus, KeyValuePair<ReportBonusItemKey, ReportBonusItemValues> item, IReportBonusValueFormater formater, bool showQuestionMark, bool selfValueVisible, bool enemyValueVisible)
        : base("Mail/Report/Block/ReportMailBonusItem")
    {
        // Without a formatter the key's Name is shown as is; with one, the formatter receives both
        // the item values and that name.
        ItemLabel = formater != null ? formater.FormatBonusItemLabel(item.Value, item.Key.Name) : item.Key.Name;

        // Same column rule as the bonus header: Self goes left only when both sides are visible,
        // and it takes the right column when enemy values are hidden.
        LeftValue = selfValueVisible && enemyValueVisible ? GetValue(bonus, item, ReportBonus.Side.Self, formater, showQuestionMark) : string.Empty;
        RightValue = enemyValueVisible ? GetValue(bonus, item, ReportBonus.Side.Enemy, formater, showQuestionMark) : selfValueVisible ? GetValue(bonus, item, ReportBonus.Side.Self, formater, showQuestionMark) : string.Empty;
    }

    #region Callbacks
    private static string GetValue(ReportBonus bonus, KeyValuePair<ReportBonusItemKey, ReportBonusItemValues> item, ReportBonus.Side side, IReportBonusValueFormater formater, bool showQuestionMark)
    {
        if (formater != null)
            return formater.FormatBounsItemValue(bonus, item.Value, side, showQuestionMark);

        ReportBonusValue? val = item.Value.GetValue(side);
        // Unlike the header, a missing side value here becomes '?' when showQuestionMark is set,
        // or an empty string otherwise; a value above zero gets '+' and any other value gets '-',
        // then the absolute value follows with ',' separators.
        return val.HasValue ? string.Format("{0}{1}", val.HasValue && (float)val.Value > 0f ? "+" : "-", Helper.FormatNumberWithSeparator((double)Mathf.Abs((float)val.Value), ",", true)) : showQuestionMark ? "?" : string.Empty;
    }
    #endregion
}
