/*
 * Lists the other kingdom pairs under a localized title, with one
 * KingdomsCompetitionOtherWarsBlock per entry of OtherKingdomsPairs in CompetitionRating, each
 * placed under the "childs" transform.
 */
using EZData;
using UnityEngine;

/// <summary>
/// Block containing other kingdom pairs.
/// Control is created by <see cref="KingdomCompetitionContent"/>
/// </summary>
public class KingdomsCompetitionOtherWars : DynamicControl
{
	#region Field

	private CompetitionData _competitionData;
	private readonly Property<string> _privateTitleProperty = new Property<string>();
	#endregion Field

	public KingdomsCompetitionOtherWars() : base("Competitions/Kingdom/KingdomsCompetitionOtherWars")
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


	#region Overrides of DynamicControl

	public override Transform ContentTransform
	{
		get { return Instance.transform.Find("childs"); }
	}

	public void UpdateView()
	{
		// Each call appends blocks for every current pair and removes none;
		// KingdomCompetitionContent calls it on each later rating page and compares ChildCount
		// with Total.
		_competitionData = CoreBase.Game.User.CompetitionRating;
		for (int i = 0; i < _competitionData.OtherKingdomsPairs.Count; i++)
		{
			AddChild(new KingdomsCompetitionOtherWarsBlock(_competitionData.OtherKingdomsPairs[i]));
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		Title = Language.KingdomsWar.OtherOppositions;

		UpdateView();
	}
	#endregion
}
