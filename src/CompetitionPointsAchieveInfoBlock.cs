/*
 * An info block with fixed localized text. Its preferred size grows with the rendered height of
 * its "Text" child.
 */
using EZData;
using UnityEngine;

public class CompetitionPointsAchieveInfoBlock : DynamicControl
{
    public CompetitionPointsAchieveInfoBlock()
        : base("Competitions/CompetitionPointsAchieveInfoBlock")
    {
        Text = Language.DailyCompetitions_Dialog.PointsJarlsWhoJoinedTheClanAfterCompetitionNotCountTheTotalClanPoints;
    }

    private readonly Property<string> _privateTextProperty = new Property<string>();

    public Property<string> TextProperty
    {
        get { return _privateTextProperty; }
    }

    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    /// <summary>
    /// Measures the "Text" child's widget bounds and passes the height, cut to an int, to the size
    /// controller as "messageHeight". Only then does it ask the base class for the size, so the
    /// layout follows the current text height.
    /// </summary>
    public override Point PreferableSize
    {
        get
        {
            var messageText = Instance.transform.Find("Text");
            var relativeWidgetBounds = NGUIMath.CalculateRelativeWidgetBounds(messageText);
            int messageTextHeight = (int)relativeWidgetBounds.size.y; ;
            _preferableSizeController.SetParameter("messageHeight", messageTextHeight);
            return base.PreferableSize;
        }
    }
}
