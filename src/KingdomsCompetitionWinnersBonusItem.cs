/*
 * One entry in the winners bonus list. With a bonus it shows the bonus caption and an icon loaded
 * from the web. With null it becomes the closing entry, whose text and resource icon depend on the
 * competition type in the control's data.
 */
using UnityEngine;

public class KingdomsCompetitionWinnersBonusItem : DynamicControl
{
	private readonly CompetitionBonusData _bonus;

	private readonly EZData.Property<UnityEngine.Texture2D> _privateItemIconProperty = new EZData.Property<UnityEngine.Texture2D>();

	private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();

	public EZData.Property<UnityEngine.Texture2D> ItemIconProperty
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

	public EZData.Property<string> TextProperty
	{
		get
		{
			return this._privateTextProperty;
		}
	}

	public string Text
	{
		get
		{
			return this.TextProperty.GetValue();
		}
		set
		{
			this.TextProperty.SetValue(value);
		}
	}

	public KingdomsCompetitionWinnersBonusItem(CompetitionBonusData bonus) : base("Competitions/Kingdom/KingdomsCompetitionWinnersBonusItem")
	{
		this._bonus = bonus;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		if (this._bonus != null)
		{
			this.Text = this._bonus.GetCaption();
			// An empty IconUrl skips loading and leaves the icon unset.
			if (this._bonus.IconUrl.Length > 0)
			{
				Helper.LoadWebTexture(this._bonus.IconUrl, this.ItemIconProperty, null, this, true);
			}
		}
		else
		{
			// The null entry reads the competition stored in Data under "competition"; without it
			// the entry stays blank.
			CompetitionData competitionData = base.Data.Get<CompetitionData>("competition");
			if (competitionData == null)
			{
				return;
			}
			// Competition type value 9 selects the first text and icon pair; every other type gets
			// the second pair.
			if (competitionData.CompetitionsType == (Braredex.Vikings.Server.API.Dictionary.CompetitionsType)9)
			{
				this.Text = Language.KingdomsWar.NewLocations_GiftsOfGods;
				this.SetImageFromResource(this.ItemIconProperty, "kvk_revenge", false, false);
			}
			else
			{
				this.Text = Language.KingdomsWar.NewLocationsGoldOfTheGods_BonusScreen;
				this.SetImageFromResource(this.ItemIconProperty, "kvk_winner_gold_icon", false, false);
			}
		}
	}
}
