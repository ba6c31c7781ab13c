/*
 * Builds the kingdom competition rating view and pages pair ratings into it from the server.
 * CreateControls lays out the fixed controls, puts a waiting load-more control in the scroll and
 * sends the first GetRatingInfo request. EventRatingHandler handles each response: it builds the
 * scroll's blocks the first time, refreshes them later, and adds a clickable load-more control
 * while fewer pair blocks exist than Total. LoadMoreHandler subscribes again and asks for the next
 * page. _from and _membersPerPage carry the paging state between these calls, and each request is
 * matched by one subscription that removes itself.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// Super content containing pairs tab
/// </summary>
public class KingdomCompetitionContent : DynamicControl
{
	#region Fields

	private CompetitionData _competitionData;
	private int _from;
	private int _membersPerPage;
	private CompetitionLoadMoreControl _loadMore;
	private KingdomsCompetitionOtherWars _otherPairs;

	protected KingdomsCompetitionZeroValuesHintBlock _zeroValuesHintBlock;

	#endregion

	#region .ctor

	public KingdomCompetitionContent() : base(null)
	{
	}

	#endregion

	#region DynamicControl implementation

	public override void Clean()
	{
		base.Clean();
		// Removes the rating subscription in case the control is cleaned while a request is still
		// pending; removing a handler that is not attached has no effect.
		CoreBase.Server.Competitions.EventRating -= EventRatingHandler;
	}
	#endregion

	#region SpacingAndBorders
	protected virtual void TopBorder()
	{
	}

	protected virtual void AddTopSpacing()
	{
		AddChild<VBorderSpacingControl>(new VBorderSpacingControl(16));
	}

	protected virtual void AddSmallSpacing()
	{
		AddChild<VBorderSpacingControl>(new VBorderSpacingControl(7));
	}

	protected virtual void AddBottomSpacing()
	{
		AddChild<VBorderSpacingControl>(new VBorderSpacingControl(16));
	}

	protected virtual void AddSmallScrollSpacing()
	{
		Scroll.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(8));
	}

	protected virtual void AddBigScrollSpacing()
	{
		Scroll.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(12));
	}
	#endregion

	#region ControlsCreation
	protected virtual void AddTimeControl()
	{
		AddChild<CompetitionTimeEllapsedControl>();
	}

	protected virtual void AddZeroValueHint()
	{
		AddSmallSpacing();
		_zeroValuesHintBlock = AddChild<KingdomsCompetitionZeroValuesHintBlock>();
		_zeroValuesHintBlock.Visible = false;
	}

	protected Scroll Scroll;
	#endregion

	#region Overrides of DynamicControl

	protected virtual void UpdateZeroValueHint()
	{
		// Indexes the dictionary directly; CreateControls only builds the view after TryGetValue
		// found this timer id. The hint is shown only when the status is in progress or ended and
		// no pair in either list has points; nothing here hides it again.
		var competitionData = CoreBase.Game.User.Competitions[_competitionData.TimerId];
		if (competitionData.CompetitionStatus == CompetitionStatus.Ended || competitionData.CompetitionStatus == CompetitionStatus.InProgress)
		{
			if (!HasNonZeroPoints(_competitionData.OwnKingdomsPair) && !HasNonZeroPoints(_competitionData.OtherKingdomsPairs))
			{
				_zeroValuesHintBlock.TryShow();
			}
		}
	}

	/// <summary>
	/// Returns true at the first pair whose two totals add up to more than zero: points 0 and 0 do
	/// not count, but 3 and 0 do. An empty list gives false.
	/// </summary>
	protected bool HasNonZeroPoints(List<CompetitionKingdomsPair> pair)
	{
		for (int i = 0; i < pair.Count; i++)
		{
		    if (pair[i].KingdomPoints1 + pair[i].KingdomPoints2 > 0)
		    {
                return true;	        
		    }	    
		}
		return false;
	}

	protected virtual void AddScroll()
	{
		Scroll = AddChild<Scroll>();
		Scroll.Sticked = false;
	}


	protected override void CreateControls()
	{
		base.CreateControls();
		// Calculate flexible dimensions.
		IsFlexibleHeight = IsFlexibleWidth = true;

		// Without an opened competition, or when the user's competitions lack its timer id, this
		// returns before adding any child or sending a request.
		_competitionData = CoreBase.Game.User.CompetitionOpened;
		if (_competitionData == null)
		{
			return;
		}

		CompetitionData competition;
		if (!CoreBase.Game.User.Competitions.TryGetValue(_competitionData.TimerId, out competition))
		{
			return;
		}

		TopBorder();
		AddTopSpacing();

		_from = 0;
		_membersPerPage = 10;

		AddTimeControl();
		AddZeroValueHint();
		AddSmallSpacing();

		AddScroll();

		AddBottomSpacing();

		_loadMore = Scroll.AddChild<CompetitionLoadMoreControl>();
		_loadMore.LoadingText = Language.Mail_Dialog.LoadingMessages;
		_loadMore.IsWaiting = true;

		Update();

		CoreBase.Server.Competitions.EventRating += EventRatingHandler;
		CoreBase.Server.Competitions.GetRatingInfo(_competitionData.TimerId, CompetitionLeagueType.Overall, _from, _membersPerPage, false, false);
	}

	private void EventRatingHandler(CompetitionData competitionData)
	{
		CoreBase.Server.Competitions.EventRating -= EventRatingHandler;

		_competitionData = competitionData;

		if (_loadMore != null)
		{
			_loadMore.Clicked -= LoadMoreHandler;
			_loadMore.Clean();
			_loadMore = null;
		}

		// Trace with Total 25: the first response moves _from to 10, and load more asks for 10
		// from 10. The next moves _from to 20, and load more asks for 25 - 20 = 5. That response
		// moves _from to 30, which exceeds 25, so _membersPerPage becomes 30 - 25 = 5.
		_from += _membersPerPage;
		if (_from > _competitionData.Total)
		{
			_membersPerPage = _from - _competitionData.Total;
		}

		UpdateZeroValueHint();

		// The first response adds either the rating info and statistics blocks or the
		// not-participating block, then the other-pairs list; later responses only call UpdateView
		// on that list.
		if (_otherPairs == null)
		{
			if (CoreBase.Game.CompetitionsManager.KingdomCompetitionIsMember)
			{
				Scroll.AddChild(IoCSetup.Resolve<KingdomsCompetitionRatingInfoBlock>());
				AddSmallScrollSpacing();

				Scroll.AddChild(IoCSetup.Resolve<KingdomCompetitionStatisticsList>());
				AddBigScrollSpacing();
			}
			else
			{
				Scroll.AddChild(IoCSetup.Resolve<KingdomsCompetitionIsNotParticipateBlock>(false));
				AddSmallScrollSpacing();
			}

			_otherPairs = Scroll.AddChild<KingdomsCompetitionOtherWars>();
		}
		else
			_otherPairs.UpdateView();

		Scroll.Update();

		// A clickable load-more control goes at the end of the scroll only while the other-pairs
		// list has fewer children than Total.
		if (_otherPairs.ChildCount < _competitionData.Total)
		{
			_loadMore = Scroll.AddChild<CompetitionLoadMoreControl>();
			_loadMore.Clicked += LoadMoreHandler;
			_loadMore.IsWaiting = false;
		}

		Update();
	}

	private void LoadMoreHandler()
	{
		if (_loadMore != null)
		{
			_loadMore.IsWaiting = true;
		}

		CoreBase.Server.Competitions.EventRating += EventRatingHandler;
		CoreBase.Server.Competitions.GetRatingInfo(_competitionData.TimerId, CompetitionLeagueType.Overall, _from, _from + _membersPerPage <= _competitionData.Total ? _membersPerPage : _competitionData.Total - _from, false, false);
	}
	#endregion
}
