/*
 * Lists the alliance members' points for the opened kingdom competition through a chain of
 * requests. If no competition is opened, it first waits for Opened, as the ratings tab does.
 * Initialize then asks for the competition's alliance members, their handler asks for the user's
 * alliance requests, and that last handler builds the scroll. Each handler removes its own
 * subscription before moving on, and Clean removes all three in case the tab closes partway
 * through the chain.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Tab containing the alliance members' points in the kingdoms battle
/// </summary>
public class KingdomCompetitionMembersPointsTab : DynamicControl
{
	#region Fields
	private CompetitionData _competitionData;

	/// <summary>
	/// Null until UserRequestsInfoHandler creates it, so AddScrollSpacing only works after that
	/// point.
	/// </summary>
	protected Scroll Scroll;	
	#endregion

	public KingdomCompetitionMembersPointsTab():base("EmptyControlWithBackground")
	{
	}

	#region DynamicControl implementation

	public override void Clean()
	{
		base.Clean();
		CoreBase.Game.CompetitionsManager.Opened -= EventOpenHandler;

		CoreBase.Server.Competitions.CompetitionAllianceMembers -= CompetitionAllianceMembersHandler;
		CoreBase.Server.Alliance.RequestsInfo -= UserRequestsInfoHandler;
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		IsFlexibleHeight = IsFlexibleWidth = true;	

		TopBorder();
		AddTopSpacing();

		// An unknown timer id opens the events list and returns before Update; the top spacing has
		// already been added by then.
		if (CoreBase.Game.User.CompetitionOpened == null)
		{
			int timerId = Data.Get<int>("timerId");

			if (!CoreBase.Game.User.Competitions.ContainsKey(timerId))
			{
				PanelManager.OpenEventsListPanel();
				return;
			}

			CoreBase.Game.CompetitionsManager.Opened += EventOpenHandler;
			CoreBase.Server.Competitions.GetOpenInfo(timerId);
		}
		else
			Initialize();

		Update();
	}

	protected virtual void TopBorder()
	{
	}

	protected virtual void AddBottomSpacing()
	{
		AddChild<VBorderSpacingControl>(new VBorderSpacingControl(16));
	}

	protected virtual void AddTopSpacing()
	{
		AddChild<VBorderSpacingControl>(new VBorderSpacingControl(16));
	}

	protected virtual void AddScrollSpacing()
	{
		Scroll.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(8));
	}

	private void Initialize()
	{
		var competition = CoreBase.Game.User.CompetitionOpened;
		if (competition == null)
		{
			return;
		}

		CompetitionData presentation;
		if (!CoreBase.Game.User.Competitions.TryGetValue(competition.TimerId, out presentation))
		{
			return;
		}

		CoreBase.Server.Competitions.CompetitionAllianceMembers += CompetitionAllianceMembersHandler;
		CoreBase.Server.Competitions.GetAllianceMembers(competition.TimerId);
	}
	
	private void EventOpenHandler(CompetitionData competitionData)
	{
		CoreBase.Game.CompetitionsManager.Opened -= EventOpenHandler;

		Initialize();
		Update();
	}
	#endregion

	private void CompetitionAllianceMembersHandler(CompetitionData competition)
	{			
		CoreBase.Server.Competitions.CompetitionAllianceMembers -= CompetitionAllianceMembersHandler;
		
		_competitionData = competition;

		CoreBase.Server.Alliance.RequestsInfo += UserRequestsInfoHandler;
		CoreBase.Server.Alliance.GetUserRequests();
	}
	
	private void UserRequestsInfoHandler(Data.AllianceRequestEventData alliance)
	{
		CoreBase.Server.Alliance.RequestsInfo -= UserRequestsInfoHandler;
		// The event's own data is not read; it only moves the chain on, and nothing is built while
		// _competitionData is null.
		if (_competitionData == null)
		{
			return;
		}
		Scroll = AddChild<Scroll>();
	    Scroll.Sticked = false;
		//Optimization
		Scroll.ItemVisibleChanged += ItemVisibleChangedHandler;
		// With DisableInvisibleItems set, the scroll reports visibility changes, and
		// ItemVisibleChangedHandler activates or deactivates each member row's game object.
		Scroll.DisableInvisibleItems = true;

		var members = _competitionData.Members;
		// Orders members by points, highest first: points 50 and 120 give 120 first.
		members.Sort((x, y) => y.Points.CompareTo(x.Points));
		foreach (var member in members)
		{
		        Scroll.AddChild(new CompetitionAllianceMemberControl(member));
		}

	    var allianceMembers = CoreBase.Game.User.AllianceMembers.List;
	    // The section for members without points is built only when the two counts differ; with
	    // equal counts it is skipped. Each alliance member whose user id matches no competition
	    // member is added after the title, in the order given by string.Compare on names.
	    if (members.Count != allianceMembers.Count)
	    {
	        Scroll.AddChild<KingdomCompetitionMembersListTitle>();

	        AddScrollSpacing();

	        allianceMembers.Sort((mmb1, mmb2) => string.Compare(mmb1.User.Name, mmb2.User.Name));
	        for (int i = 0; i < allianceMembers.Count; i++)
	        {
	            bool jarlIsAdded = false;
	            for (int j = 0; j < members.Count; j++)
	            {
	                if (members[j].User.Id == allianceMembers[i].User.Id)
	                {
	                    jarlIsAdded = true;
	                    break;
	                }
	            }

	            if (!jarlIsAdded)
	            {
	                Scroll.AddChild(new CompetitionAllianceMemberControl(allianceMembers[i]));
	            }

            }
	    }

		AddBottomSpacing();	
		Update();
	}

	#region Event Handlers

	private void ItemVisibleChangedHandler(DynamicControl control, bool isVisible)
	{
		// Children other than member rows, such as the title, are ignored.
		var item = control as CompetitionAllianceMemberControl;
		if (item == null)
		{
			return;
		}

		item.Instance.SetActive(isVisible);
	}
	#endregion
}
