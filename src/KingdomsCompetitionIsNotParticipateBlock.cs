/*
 * Shows a fixed localized message that the kingdom does not take part in the competition, and
 * sizes itself to the measured height of that text.
 */
using EZData;

/// <summary>
/// Block containing competition will not be held message
/// </summary>
public class KingdomsCompetitionIsNotParticipateBlock : DynamicControl
{
	#region Field

	private readonly Property<string> _privateTextProperty = new Property<string>();
	#endregion Field

	public KingdomsCompetitionIsNotParticipateBlock(bool info, string prefabName = "Competitions/Kingdom/KingdomsCompetitionIsNotParticipateBlock") : base(prefabName)
	{
		Text = Language.KingdomsWar.YourKingdomNotTakePartInCompetitionBecouseYoursKingdomYoung;
	}

	#region Overrides of DynamicControl

	public override Point PreferableSize
	{
		get
		{
			// Measures the "Text" child's widget bounds and passes the height as "messageHeight"
			// to the size controller before the base computes the size.
			var opponentsWidgets = Instance.transform.Find("Text");
			var bounds = NGUIMath.CalculateRelativeWidgetBounds(opponentsWidgets);
			var messageHeight = (int)bounds.size.y;
			_preferableSizeController.SetParameter("messageHeight", messageHeight);
			return base.PreferableSize;
		}
	}

	public Property<string> TextProperty
	{
		get { return _privateTextProperty; }
	}

	public string Text
	{
		get { return TextProperty.GetValue(); }
		set { TextProperty.SetValue(value); }
	}
	#endregion
}
