/*
 * Shows the competition's remaining time, refreshed every frame from
 * CompetitionData.RemainingTime, and offers a back action. Its preferred size depends on the
 * height of its "Warning" child.
 */
using UnityEngine;

public class KingdomsCompetitionWinnersTimeBlock : DynamicControl
{
	private CompetitionData _competitionData;

	private readonly EZData.Property<string> _privateTimeTextProperty = new EZData.Property<string>();

	public EZData.Property<string> TimeTextProperty
	{
		get
		{
			return this._privateTimeTextProperty;
		}
	}

	public string TimeText
	{
		get
		{
			return this.TimeTextProperty.GetValue();
		}
		set
		{
			this.TimeTextProperty.SetValue(value);
		}
	}

	public override Point PreferableSize
	{
		get
		{
			UnityEngine.Transform transform = base.Instance.transform.Find("Warning");
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(transform);
			// The height is truncated to an int rather than rounded, so 47.8 becomes 47. It is
			// passed as "messageHeight" before the base size is computed.
			int num = (int)bounds.size.y;
			this._preferableSizeController.SetParameter("messageHeight", num);
			return base.PreferableSize;
		}
	}

	public KingdomsCompetitionWinnersTimeBlock() : base("Competitions/Kingdom/KingdomsCompetitionWinnersTimeBlock")
	{
	}

	public void BackClick()
	{
		PanelManager.Back();
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		this._competitionData = base.Data.Get<CompetitionData>("competition");
	}

	protected override void FrameUpdate()
	{
		base.FrameUpdate();
		// Until CreateControls finds competition data, the text is left untouched.
		if (this._competitionData == null)
		{
			return;
		}
		this.TimeText = Helper.SecondsToString(this._competitionData.RemainingTime, " ");
	}
}
