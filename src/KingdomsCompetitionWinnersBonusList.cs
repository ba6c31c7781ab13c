/*
 * Lists the competition's winner bonuses as items separated by 4-unit spacers, then adds one final
 * item built with a null bonus. The list sizes itself from the bounds of its "childs" content.
 */
using UnityEngine;

public class KingdomsCompetitionWinnersBonusList : DynamicControl
{
	public override UnityEngine.Transform ContentTransform
	{
		get
		{
			return base.Instance.transform.Find("childs");
		}
	}

	public override Point PreferableSize
	{
		get
		{
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(this.ContentTransform);
			// Width is fixed at 530, and height is the rounded content height plus 40; content
			// 212.4 tall gives 252.
			return new Point(Mathf.RoundToInt(530f), Mathf.RoundToInt(bounds.size.y) + 40, 0);
		}
	}

	public KingdomsCompetitionWinnersBonusList() : base("Competitions/Kingdom/KingdomsCompetitionWinnersBonusList")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		CompetitionData competitionData = base.Data.Get<CompetitionData>("competition");
		// Without competition data no items are added, not even the closing null item.
		if (competitionData == null)
		{
			return;
		}
		for (int i = 0; i < competitionData.Bonuses.List.Count; i++)
		{
			base.AddChild<KingdomsCompetitionWinnersBonusItem>(new KingdomsCompetitionWinnersBonusItem(competitionData.Bonuses.List[i]), -1);
			this.AddSpacing();
		}
		base.AddChild<KingdomsCompetitionWinnersBonusItem>(new KingdomsCompetitionWinnersBonusItem(null), -1);
	}

	protected virtual void AddSpacing()
	{
		base.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(4), -1);
	}
}
