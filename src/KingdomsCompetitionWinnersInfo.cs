/*
 * Builds the header of the winners dialog. It picks a title by competition type, loads the
 * competition icon from its URL, then adds the bonus list and the time block and calls Update.
 * Everything reads the competition stored in Data under "competition", and nothing is added when
 * that is missing.
 */
using Data;
using EZData;
using UnityEngine;

public class KingdomsCompetitionWinnersInfo : DynamicControl
{
	private CompetitionData _competitionData;

	private readonly Property<UnityEngine.Texture2D> _privateItemIconProperty = new Property<UnityEngine.Texture2D>();

	private readonly Property<string> _privateTitleProperty = new Property<string>();

	public Property<UnityEngine.Texture2D> ItemIconProperty
	{
		get
		{
			return this._privateItemIconProperty;
		}
	}

	public UnityEngine.Texture2D ItemIcon
	{
		get
		{
			return this.ItemIconProperty.GetValue();
		}
		set
		{
			this.ItemIconProperty.SetValue(value);
		}
	}

	public Property<string> TitleProperty
	{
		get
		{
			return this._privateTitleProperty;
		}
	}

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
			// Width is fixed at 538, and height is the rounded content height plus 306; content
			// 300 tall gives 606.
			return new Point(Mathf.RoundToInt(538f), Mathf.RoundToInt(bounds.size.y) + 306, 0);
		}
	}

	public KingdomsCompetitionWinnersInfo() : base("Competitions/Kingdom/KingdomsCompetitionWinnersInfo")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		this._competitionData = base.Data.Get<CompetitionData>("competition");
		if (this._competitionData == null)
		{
			return;
		}
		// Competition type value 9 selects the first title; every other type shares the second.
		if (this._competitionData.CompetitionsType == (Braredex.Vikings.Server.API.Dictionary.CompetitionsType)9)
		{
			this.Title = Language.DailyCompetitions_Dialog.BonusesForKingdomsBattleRevenge;
		}
		else
		{
			this.Title = Language.KingdomsWar.ScreenBonusKingdomsCompetition_Text;
		}
		// An empty IconUrl skips loading and leaves the icon unset.
		if (this._competitionData.IconUrl.Length > 0)
		{
			Helper.LoadWebTexture(this._competitionData.IconUrl, this.ItemIconProperty, null, this, true);
		}
		base.AddChild<KingdomsCompetitionWinnersBonusList>(IoCSetup.Resolve<KingdomsCompetitionWinnersBonusList>(new object[0]), -1);
		base.AddChild<KingdomsCompetitionWinnersTimeBlock>();
		this.Update();
	}
}
