/*
 * Builds the rows of a town statistics panel. Each method resolves a head, value, checkbox or
 * secondary-header control through IoCSetup and adds it to a parent. Rows added to a group take
 * the group's ColorCounter, which is post-incremented. All of them except CreateHead2 also bump
 * the group's Counter, which StatisticDetails.CheckVisibility reads to hide empty groups. Numbers
 * are turned into text by FormatValue.
 */
using Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics;
using UnityEngine;

public static class StatisticItemHelper
{
    public static DetailTownStatisticHead CreateHead(DynamicControl parent, string caption, double value = 0, ValueInfo valueInfo = null)
    {
        // When valueInfo is null the head gets a null value text, so it shows only its caption,
        // and value is ignored.
        DetailTownStatisticHead item = IoCSetup.Resolve<DetailTownStatisticHead>(
            caption, valueInfo == null ? null : FormatValue(value, valueInfo));
        parent.AddChild(item);

        return item;
    }

    public static DetailTownStatisticValue CreateValue(DetailTownStatisticsGroup parent, string caption, double value,
        ValueInfo valueInfo, string detail = null)
    {
        DetailTownStatisticValue item = IoCSetup.Resolve<DetailTownStatisticValue>(parent.ColorCounter++, caption,
            FormatValue(value, valueInfo), detail);
        parent.AddChild(item);
        parent.Counter++;
        return item;
    }

    /// <summary>
    /// A row of a plain count (resources, units), as the economy tab lists them.
    /// </summary>
    public static DetailTownStatisticValue CreateValue(DetailTownStatisticsGroup parent, string caption, double value)
    {
        return CreateValue(parent, caption, value, ValueInfo.SimplePositive);
    }

    /// <summary>
    /// Accumulating overload. It makes the value negative when plus is false, adds it to the
    /// running total, and returns the new total. With headValue 10, value 3 and plus false, the row
    /// shows -3 and 7 is returned.
    /// </summary>
    public static double CreateValue(DetailTownStatisticsGroup group, string caption, double value, ValueInfo valueInfo, double headValue, bool plus = true, string detail = null)
    {
        value *= plus ? 1 : -1;
        headValue += value;
        CreateValue(group, caption, value, valueInfo, detail);
        return headValue;
    }

    public static DetailTownStatisticCheckbox CreateCheckbox(DetailTownStatisticsGroup parent, string caption, bool value,
        string detail = null)
    {
        DetailTownStatisticCheckbox item = IoCSetup.Resolve<DetailTownStatisticCheckbox>(parent.ColorCounter++, caption, value, detail);
        parent.AddChild(item);
        parent.Counter++;
        return item;
    }

    /// <summary>
    /// This does not increment Counter, so a group holding only these headers still counts as empty
    /// for CheckVisibility.
    /// </summary>
    public static DetailTownStatisticValue CreateHead2(DetailTownStatisticsGroup parent, string caption, string value, string detail = null)
    {
        DetailTownStatisticValue item = IoCSetup.Resolve<DetailTownStatisticValue>(
            parent.ColorCounter++, caption, value, detail);
        item.TextAlpha = 0.6f;
        item.IsHeader2 = true;
        parent.AddChild(item);
        return item;
    }

    public static string FormatValue(double value, ValueInfo valueInfo)
    {
        // The text is wrapped in [ff0000]…[-] red color markup only when the value is not about
        // zero and its sign goes against IsPositive. So 5 with PersentNegative is shown red, and
        // -2 with SimplePositive is red as well.
        if (Mathf.Approximately((float)value, 0f) || !((value < 0) ^ (!valueInfo.IsPositive)))
            return valueInfo.ToString(value);
        return string.Format("[{0}]{1}[-]", "ff0000", valueInfo.ToString(value));
    }
}
