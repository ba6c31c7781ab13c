/*
 * Shows the ranking rows of one league of the user's opened competition inside a scroll, fetched
 * from the server one page at a time. CreateControls builds the timer, the league tabs, the scroll
 * and a waiting load-more row, then sends the first rating request. EventRatingHandler takes each
 * accepted reply, appends rows sorted by place, and adds a new load-more row while rows are still
 * missing. LoadMoreHandler asks for the next page starting at _from, and LeagueSelectedHandler
 * clears the scroll and starts paging again at zero. _ratingPending and _staleReplies keep a
 * single EventRating subscription across overlapping requests, so only the reply to the latest
 * request is used.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class CompetitionLeagueInfoContent : DynamicControl
{
	private CompetitionLeagueType _leagueType;
	private CompetitionData _competitionData;

	private int _from;
	private int _membersPerPage;

	/// <summary>
	/// True from sending a rating request until EventRatingHandler accepts a reply and detaches
	/// itself.
	/// </summary>
	private bool _ratingPending;
	/// <summary>
	/// Number of upcoming replies that belong to superseded requests and must be dropped. For
	/// example, switching league while one request is pending sets it to 1, so the old reply is
	/// swallowed and the new one is used.
	/// </summary>
	private int _staleReplies;

	private Scroll _scroll;
	private CompetitionLoadMoreControl _loadMore;
	
	public CompetitionLeagueInfoContent(CompetitionLeagueType leagueType)
		: base(null)
	{
		_leagueType = leagueType;
	}

	protected virtual void AddBorderSpacing()
	{
		this.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(16));
	}

	protected virtual void AddSmallSpacing()
	{
		this.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(7));
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		IsFlexibleHeight = IsFlexibleWidth = true;

		_competitionData = CoreBase.Game.User.CompetitionOpened;
		// With no opened competition, or no matching entry in the user's competitions, the control
		// stays empty and no request is sent.
		if (_competitionData == null)
		{
			return;
		}

		CompetitionData competitionData = CoreBase.Game.User.Competitions[_competitionData.TimerId];
		if (competitionData == null)
		{
			return;
		}

		AddBorderSpacing();

		_from = 0;
		_membersPerPage = 10;

		// None is turned into League1 before it reaches the tabs and the request, so both agree on
		// which league is shown.
		if (_leagueType == CompetitionLeagueType.None)
		{
			_leagueType = CompetitionLeagueType.League1;
		}

		this.AddChild<CompetitionTimeEllapsedControl>();

		AddSmallSpacing();

		CompetitionLeaguesListControl competitionLeaguesListControl = this.AddChild<CompetitionLeaguesListControl>(IoCSetup.Resolve<CompetitionLeaguesListControl>(_leagueType));
		competitionLeaguesListControl.LeagueSelected += LeagueSelectedHandler;

		AddSmallSpacing();

		_scroll = this.AddChild<Scroll>();
		_scroll.Sticked = false;
		_scroll.DisableInvisibleItems = true;
		_scroll.ItemVisibleChanged += ItemVisibleChangedHandler;

		AddBorderSpacing();

		_loadMore = _scroll.AddChild<CompetitionLoadMoreControl>();
		_loadMore.LoadingText = Language.Mail_Dialog.LoadingMessages;
		_loadMore.IsWaiting = true;

		Update();

		// The handler is attached just before the request and detaches itself on the reply to the
		// latest request, so each request is answered once.
		_ratingPending = true;
		CoreBase.Server.Competitions.EventRating += EventRatingHandler;
		CoreBase.Server.Competitions.GetRatingInfo(_competitionData.TimerId, _leagueType, _from, _membersPerPage, true, _competitionData.TimerId == CoreBase.Game.CompetitionsManager.KingdomBattleCompetitionId);
	}

	private void AddMembers()
	{
		CompetitionData competitionData = CoreBase.Game.User.Competitions[_competitionData.TimerId];
		if (competitionData == null)
		{
			return;
		}

		switch (competitionData.CompetitionsType)
		{
			case CompetitionsType.Solo:
				AddSoloCompetitionMembers(competitionData.CompetitionsType);
				break;
			case CompetitionsType.Clan:
			case CompetitionsType.SupremeBattle:
			case CompetitionsType.KingdomWars:
				AddAllianceCompetitionMembers(competitionData.CompetitionsType);
				break;
		}
	}

	private void AddSoloCompetitionMembers(CompetitionsType type)
	{
		_competitionData.Members.Sort((x, y) => x.Place.CompareTo(y.Place));
		List<UserCompetitionMemberData> membersData = _competitionData.Members;
		for (int i = 0; i < membersData.Count; i++)
		{
			CompetitionRatingItemsList competitionRatingItemsList = IoCSetup.Resolve<CompetitionRatingItemsList>(membersData[i], _competitionData, type);
			_scroll.AddChild<CompetitionRatingItemsList>(competitionRatingItemsList);
		}
	}

	private void AddAllianceCompetitionMembers(CompetitionsType type)
	{
		_competitionData.Alliances.Sort((x, y) => x.Place.CompareTo(y.Place));
		List<AllianceCompetitionMemberData> membersData = _competitionData.Alliances;
		for (int i = 0; i < membersData.Count; i++)
		{
			CompetitionRatingItemsList competitionRatingItemsList = IoCSetup.Resolve<CompetitionRatingItemsList>(membersData[i], _competitionData, type);
			_scroll.AddChild<CompetitionRatingItemsList>(competitionRatingItemsList);
		}
	}

	private void EventRatingHandler(CompetitionData competitionData)
	{
		// A counted stale reply is used up without detaching, so the handler stays attached for
		// the reply to the latest request.
		if (_staleReplies > 0)
		{
			_staleReplies--;
			return;
		}

		CoreBase.Server.Competitions.EventRating -= EventRatingHandler;
		_ratingPending = false;

		_competitionData = competitionData;

		// The old load-more row is removed before the new rows are added, so any replacement added
		// below ends up last in the scroll.
		if (_loadMore != null)
		{
			_loadMore.Clicked -= LoadMoreHandler;
			_loadMore.Clean();
			_loadMore = null;
		}
		// With 10 per page, the first reply moves _from from 0 to 10. If _from passes Total, the
		// page size becomes the overshoot: _from 30 with Total 25 gives 5.
		_from += _membersPerPage;
		if (_from > _competitionData.Total)
		{
			_membersPerPage = _from - _competitionData.Total;
		}
		AddMembers();

		_scroll.Update();

		if (_scroll.ChildCount < _competitionData.Total)
		{
			_loadMore = _scroll.AddChild<CompetitionLoadMoreControl>();
			_loadMore.Clicked += LoadMoreHandler;
			_loadMore.IsWaiting = false;
		}

		Helper.Wait1Frame(Update);
	}

	private void LoadMoreHandler()
	{
		if (_loadMore != null)
		{
			_loadMore.IsWaiting = true;
		}

		_ratingPending = true;
		CoreBase.Server.Competitions.EventRating += EventRatingHandler;
		// The count is clipped at Total. With Total 25 and _from 20, 20 + 10 exceeds 25, so 5 rows
		// are asked for.
		CoreBase.Server.Competitions.GetRatingInfo(_competitionData.TimerId, _leagueType, _from, _from + _membersPerPage <= _competitionData.Total ? _membersPerPage : _competitionData.Total - _from, true, _competitionData.TimerId == CoreBase.Game.CompetitionsManager.KingdomBattleCompetitionId);
	}

	private void LeagueSelectedHandler(CompetitionLeagueType leagueType)
	{
		_leagueType = leagueType;
		_scroll.CleanChilds();
		_scroll.ResetPosition(Vector2.zero);

		if (_loadMore != null)
		{
			_loadMore.Clicked -= LoadMoreHandler;
			_loadMore.Clean();
			_loadMore = null;
		}

		_from = 0;
		_membersPerPage = 10;

		_loadMore = _scroll.AddChild<CompetitionLoadMoreControl>();
		_loadMore.LoadingText = Language.Mail_Dialog.LoadingMessages;
		_loadMore.IsWaiting = true;

		Helper.Wait1Frame(Update);

		// While a reply is still outstanding the handler is already attached, and adding it again
		// would run it twice per reply. Counting the outstanding reply as stale drops it instead.
		if (_ratingPending)
		{
			_staleReplies++;
		}
		else
		{
			CoreBase.Server.Competitions.EventRating += EventRatingHandler;
		}
		_ratingPending = true;
		CoreBase.Server.Competitions.GetRatingInfo(_competitionData.TimerId, _leagueType, _from, _membersPerPage, true, _competitionData.TimerId == CoreBase.Game.CompetitionsManager.KingdomBattleCompetitionId);
	}

	private void ItemVisibleChangedHandler(DynamicControl control, bool visible)
	{
		// Only RatingListItem rows react to scroll visibility; other children, such as the
		// load-more row, are ignored.
		RatingListItem ratingListItem = control as RatingListItem;
		if (ratingListItem == null)
		{
			return;
		}
		ratingListItem.SetContentVisible(visible);
	}
}
