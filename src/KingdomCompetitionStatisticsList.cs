/*
 * Shows a collapsible list that compares the user's kingdom with its opponent rule by rule.
 * ShowBtnClick flips IsExpanded, then adds one KingdomsCompetitionStatisticsItem per rule or
 * removes all children. It then updates the parent so the layout picks up the new PreferableSize.
 * The data is read from CompetitionRating when the children are created and reused at each
 * expansion.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

/// <summary>
/// List containing <seealso cref="KingdomsCompetitionStatisticsItem"/>
/// </summary>
public class KingdomCompetitionStatisticsList : DynamicControl
{
	#region Fields

	private CompetitionData _competitionData;   

	private readonly Property<string> _privateTitleProperty = new Property<string>();
	private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();
	private readonly Property<bool> _privateIsExpandedProperty = new Property<bool>();
	#endregion Field

	public KingdomCompetitionStatisticsList():base("Competitions/Kingdom/KingdomCompetitionStatisticsList")
	{
	}

	public Property<string> TitleProperty
	{
		get { return _privateTitleProperty; }
	}

	public string Title
	{
		get { return TitleProperty.GetValue(); }
		set { TitleProperty.SetValue(value); }
	}

	public Property<bool> ClickEffectEnableProperty
	{
		get { return _privateClickEffectEnableProperty; }
	}

	public bool ClickEffectEnable
	{
		get { return ClickEffectEnableProperty.GetValue(); }
		set { ClickEffectEnableProperty.SetValue(value); }
	}

	public Property<bool> IsExpandedProperty
	{
		get { return _privateIsExpandedProperty; }
	}

	public bool IsExpanded
	{
		get { return IsExpandedProperty.GetValue(); }
		set { IsExpandedProperty.SetValue(value); }
	}

	#region Commands

	public void ShowBtnClick()
	{
		IsExpanded = !IsExpanded;

		SoundManager.Instance.PlaySoundByName("click_base", string.Empty);

		if(IsExpanded)
			AddItems();
		else
			CleanChilds();

		Parent.Update();
	}

	public void OnPressStart()
	{
		ClickEffectEnable = true;
	}

	public void OnPressEnd()
	{
		ClickEffectEnable = false;
	}
	#endregion Commands

	#region Overrides of DynamicControl

	public override Transform ContentTransform
	{
		get { return Instance.transform.Find("childs"); }
	}

	public override Point PreferableSize
	{
		get
		{
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(ContentTransform);
			// Width is always 0; height is the content bounds plus 80 when expanded or plus 60
			// when collapsed, so a content height of 200 gives 280 expanded.
			return new Point(Mathf.RoundToInt(0), IsExpanded ? Mathf.RoundToInt(bounds.size.y) + 80 : Mathf.RoundToInt(bounds.size.y) + 60);
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		Title = Language.KingdomsWar.CompetitionStatistics;

		_competitionData = CoreBase.Game.User.CompetitionRating;
	}
	#endregion

	private void AddItems()
	{
		var pairs = _competitionData.OwnKingdomsPair;
		var allCondition = pairs[0].Rules;

		int id = 1;
		// id picks which OwnKingdomsPair entry is the user's side. It is 0 when entry 0's
		// KingdomId1 equals the city's kingdom id, or the phantom point's Z when the city has a
		// phantom; otherwise it is 1. Rule types come from entry 0, the user's values from entry
		// id and the opponent's from entry 1 - id, so the list needs two entries with rules in the
		// same order.
		if (CoreBase.Game.User.CurrentCity.CityPhantom == null && _competitionData.OwnKingdomsPair[0].KingdomId1 == CoreBase.Game.User.CurrentCity.KingdomId ||
			CoreBase.Game.User.CurrentCity.CityPhantom != null && _competitionData.OwnKingdomsPair[0].KingdomId1 == CoreBase.Game.User.CurrentCity.CityPhantom.Point.Z)
			id = 0;

		for (int i = 0; i < allCondition.Count; i++)
		{
			AddChild(new KingdomsCompetitionStatisticsItem(allCondition[i].Type, pairs[id].Rules[i].Value, pairs[1 - id].Rules[i].Value));
		}
	}
}
