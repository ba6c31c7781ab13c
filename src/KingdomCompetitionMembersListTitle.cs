/*
 * Shows one bound title, set when its children are created to the localized text for jarls without
 * points. KingdomCompetitionMembersPointsTab places it above the alliance members missing from the
 * competition's member list.
 */
using EZData;
using UnityEngine;

/// <summary>
/// Control containing title like "jarls without points".
/// </summary>
public class KingdomCompetitionMembersListTitle : DynamicControl
{
	#region Fields

	private readonly Property<string> _privateTitleProperty = new Property<string>();

	#endregion

	public KingdomCompetitionMembersListTitle():base("Competitions/Kingdom/KingdomCompetitionMembersListTitle")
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

	protected override void CreateControls()
	{
		base.CreateControls();

		Title = Language.KingdomsWar.JarlsWithoutPoints;
	}
}
