/*
 * Lists the user's competitions in a scrolling panel: special entries first, then active, upcoming
 * and ended sections. CreateControls builds the background, fills it through UpdateEvents and
 * subscribes to four competitions-manager events, which Clean removes. UpdateEvents rebuilds the
 * whole background. If at least one competition is not Ended, it adds a fresh Scroll that
 * AddEventsList fills; otherwise it shows a message block. Additions, status changes and deletions
 * of listed timer ids each trigger a full rebuild. The scroll enables or disables item containers
 * as they enter or leave view.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class CompetitionsListPanel : CaptionPanel
{
	private BackgroundControl _background;

	protected Scroll _scroll;

	private DynamicControl _messageBlock;

	/// <summary>
	/// Maps each shown competition's timer id to its row; EventDeleteHandler uses it to skip
	/// rebuilds for competitions that are not listed.
	/// </summary>
	private Dictionary<int, DynamicControl> _events;

	public CompetitionsListPanel()
    {
	}

	public override void Clean()
	{
		base.Clean();
		CoreBase.Game.CompetitionsManager.Added -= new ParameterHandler<List<int>>(this.EventsAddedHandler);
		CoreBase.Game.CompetitionsManager.Deleted -= new ParameterHandler<int>(this.EventDeleteHandler);
		CoreBase.Game.CompetitionsManager.UpdatePoints -= new ParameterHandler<CompetitionData>(this.EventUpdatePointsHandler);
		CoreBase.Game.CompetitionsManager.UpdateStatus -= new ParameterHandler<CompetitionData>(this.EventUpdateStatusHandler);
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		base.IsFlexibleHeight = (base.IsFlexibleWidth = true);
		base.DontCleanPanel = true;
		base.PanelCaption = Language.DailyCompetitions_Dialog.Win_Name;
		this.TopBorder();
		this._background = base.AddChild<BackgroundControl>();
		this.TopBackgroundSpacing();
		// The list is built before subscribing, so change events arrive only once the background
		// exists.
		this.UpdateEvents();
		CoreBase.Game.CompetitionsManager.Added += new ParameterHandler<List<int>>(this.EventsAddedHandler);
		CoreBase.Game.CompetitionsManager.Deleted += new ParameterHandler<int>(this.EventDeleteHandler);
		CoreBase.Game.CompetitionsManager.UpdatePoints += new ParameterHandler<CompetitionData>(this.EventUpdatePointsHandler);
		CoreBase.Game.CompetitionsManager.UpdateStatus += new ParameterHandler<CompetitionData>(this.EventUpdateStatusHandler);
	}

	/// <summary>
	/// TopBorder, TopScrollBorder and TopItemsBorder are empty hooks here; the spacing hooks add
	/// fixed vertical gaps of 26 above the background, 16 at the top and bottom of the list, and 6
	/// in the scroll.
	/// </summary>
	protected virtual void TopBorder()
	{
	}

	protected virtual void TopBackgroundSpacing()
	{
		this._background.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(26), -1);
	}

	protected virtual void TopBorderSpacing()
	{
		this._background.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(16), -1);
	}

	protected virtual void BottomBorderSpacing()
	{
		this._background.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(16), -1);
	}

	protected virtual void ScrollSpacing()
	{
		this._scroll.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(6), -1);
	}

	protected virtual void TopScrollBorder()
	{
	}

	protected virtual void TopItemsBorder(int index, int total)
	{
	}

	private void UpdateEvents()
	{
		if (this._background != null)
		{
			// Clearing the background's children starts every rebuild from an empty background.
			this._background.CleanChilds();
			this.TopBorderSpacing();
		}
		// Only competitions not yet Ended count toward showing a list; with none, the
		// NoDailyQuests message is shown instead.
		int num = 0;
		foreach (KeyValuePair<int, CompetitionData> current in CoreBase.Game.User.Competitions)
		{
			if (current.Value.CompetitionStatus != CompetitionStatus.Ended)
			{
				num++;
			}
		}
		if (num > 0)
		{
			if (this._scroll != null)
			{
				this._scroll.CleanChilds();
			}
			if (this._background != null)
			{
				// A new Scroll replaces _scroll on every rebuild. DisableInvisibleItems together
				// with ItemVisibleChanged lets rows outside the view be disabled.
				this._scroll = this._background.AddChild<Scroll>();
				this._scroll.Sticked = false;
				this._scroll.ItemVisibleChanged += new Parameter2Handler<DynamicControl, bool>(this.ItemVisibleChangedHandler);
				this._scroll.DisableInvisibleItems = true;
			}
			if (this._messageBlock != null)
			{
				// A message block left from an earlier empty state is removed, and the scroll
				// position is reset to the origin.
				this._messageBlock.Clean();
				this._messageBlock = null;
				if (this._scroll != null)
				{
					this._scroll.ResetPosition(default(Vector2));
				}
			}
			if (this._scroll != null)
			{
				this.TopScrollBorder();
				this.ScrollSpacing();
			}
			this.AddEventsList();
		}
		else
		{
			if (this._events != null)
			{
				this._events.Clear();
			}
			if (this._messageBlock != null)
			{
				this._messageBlock.Clean();
				this._messageBlock = null;
			}

			if (this._background != null)
			{
				this._messageBlock = this._background.AddChild<MessageBlock>(new MessageBlock(Language.DailyCompetitions_Dialog.NoDailyQuests, null), -1);
			}
			if (this._messageBlock != null)
			{
				this._messageBlock.IsFlexibleHeight = true;
			}
		}
		if (this._scroll != null)
		{
			this._scroll.Update();
		}
		if (this._background != null)
		{
			this.BottomBorderSpacing();
		}
		this.Update();
	}

	private void AddEventsList()
	{
		if (this._events != null)
		{
			this._events.Clear();
		}
		this._events = new Dictionary<int, DynamicControl>();
		List<CompetitionData> list = new List<CompetitionData>();
		List<CompetitionData> list2 = new List<CompetitionData>();
		List<CompetitionData> list3 = new List<CompetitionData>();
		List<CompetitionData> list4 = new List<CompetitionData>();
		List<CompetitionData> list5 = new List<CompetitionData>();
		foreach (KeyValuePair<int, CompetitionData> current in CoreBase.Game.User.Competitions)
		{
			// StartPhantomLeague competitions are never listed. One competition can land in
			// several lists: a started JCSArena goes into both the active list and the special
			// list. A WorldWar in any status goes into the special list as well as its status
			// list.
			if (current.Value.CompetitionStatus != CompetitionStatus.StartPhantomLeague)
			{
				if (current.Value.CompetitionStatus == CompetitionStatus.Started)
				{
					list.Add(current.Value);
				}
				if (current.Value.CompetitionStatus == CompetitionStatus.Preparation)
				{
					list2.Add(current.Value);
				}
				if (current.Value.CompetitionStatus == CompetitionStatus.Closed && current.Value.CompetitionsType != CompetitionsType.JCSArena)
				{
					list3.Add(current.Value);
				}
				if ((current.Value.CompetitionsType == CompetitionsType.JCSArena || current.Value.CompetitionsType == CompetitionsType.BrawlDrom) && current.Value.CompetitionStatus == CompetitionStatus.Started)
				{
					list4.Add(current.Value);
				}
				if (current.Value.CompetitionsType == CompetitionsType.WorldWar || current.Value.CompetitionsType == CompetitionsType.HeroesWrath)
				{
					list5.Add(current.Value);
				}
			}
		}
		// Active, upcoming and special lists sort by ascending RemainingTime; ended ones sort by
		// ascending FinishTime.
		list.Sort(delegate(CompetitionData x, CompetitionData y)
		{
			return x.RemainingTime.CompareTo(y.RemainingTime);
		});
		list2.Sort(delegate(CompetitionData x, CompetitionData y)
		{
			return x.RemainingTime.CompareTo(y.RemainingTime);
		});
		list3.Sort(delegate(CompetitionData x, CompetitionData y)
		{
			return x.FinishTime.CompareTo(y.FinishTime);
		});
		list5.Sort(delegate(CompetitionData x, CompetitionData y)
		{
			return x.RemainingTime.CompareTo(y.RemainingTime);
		});
		list4.Sort(delegate(CompetitionData x, CompetitionData y)
		{
			return x.RemainingTime.CompareTo(y.RemainingTime);
		});
		int index = 0;
		// num is the special-entry count, passed to TopItemsBorder with a running index. For
		// example, one WorldWar entry and two arena entries give indexes 0, 1 and 2 with a total
		// of 3.
		int num = list5.Count + list4.Count;
		foreach (CompetitionData current in list5)
		{
			// Special entries use SpecialCompetitionListItemContainer and come first, with no
			// section separator.
			this._events[current.TimerId] = (DynamicControl)this._scroll.AddChild<SpecialCompetitionListItemContainer>(IoCSetup.Resolve<SpecialCompetitionListItemContainer>(new object[] { current }), -1);
			this.TopItemsBorder(index++, num);
		}
		foreach (CompetitionData current2 in list4)
		{
			this._events[current2.TimerId] = (DynamicControl)this._scroll.AddChild<SpecialCompetitionListItemContainer>(IoCSetup.Resolve<SpecialCompetitionListItemContainer>(new object[] { current2 }), -1);
			this.TopItemsBorder(index++, num);
		}
		if (list.Count > 0)
		{
			// Each section header is added whenever its list is non-empty, before IsViewableType
			// filters the rows; only the Active separator gets the extra true argument.
			this._scroll.AddChild<CompetitionListSeparator>(IoCSetup.Resolve<CompetitionListSeparator>(new object[] { Language.DailyCompetitions_Dialog.Active, true }), -1);
			if (this._scroll != null)
			{
				this.ScrollSpacing();
			}
		}
		foreach (CompetitionData current3 in list)
		{
			// Only Alliances, Users, AllianceRating and WorldWarAlliances rows appear in the
			// status sections. A timer id added twice overwrites its _events entry with the later
			// control.
			if (this.IsViewableType(current3.CompetitionsType))
			{
				CompetitionListItemContainer activeItem = IoCSetup.Resolve<CompetitionListItemContainer>(new object[] { current3 });
				this._events[current3.TimerId] = (DynamicControl)this._scroll.AddChild<CompetitionListItemContainer>(activeItem, -1);
			}
		}
		if (list2.Count > 0)
		{
			this._scroll.AddChild<CompetitionListSeparator>(IoCSetup.Resolve<CompetitionListSeparator>(new object[] { Language.DailyCompetitions_Dialog.Upcoming }), -1);
			if (this._scroll != null)
			{
				this.ScrollSpacing();
			}
		}
		foreach (CompetitionData current4 in list2)
		{
			if (this.IsViewableType(current4.CompetitionsType))
			{
				CompetitionListItemContainer upcomingItem = IoCSetup.Resolve<CompetitionListItemContainer>(new object[] { current4 });
				this._events[current4.TimerId] = (DynamicControl)this._scroll.AddChild<CompetitionListItemContainer>(upcomingItem, -1);
			}
		}
		if (list3.Count > 0)
		{
			this._scroll.AddChild<CompetitionListSeparator>(IoCSetup.Resolve<CompetitionListSeparator>(new object[] { Language.DailyCompetitions_Dialog.Ended }), -1);
			if (this._scroll != null)
			{
				this.ScrollSpacing();
			}
		}
		foreach (CompetitionData current5 in list3)
		{
			if (this.IsViewableType(current5.CompetitionsType))
			{
				CompetitionListItemContainer endedItem = IoCSetup.Resolve<CompetitionListItemContainer>(new object[] { current5 });
				this._events[current5.TimerId] = (DynamicControl)this._scroll.AddChild<CompetitionListItemContainer>(endedItem, -1);
			}
		}
	}

	private bool IsViewableType(CompetitionsType type)
	{
		return type == CompetitionsType.Alliances || type == CompetitionsType.Users || type == CompetitionsType.AllianceRating || type == CompetitionsType.WorldWarAlliances;
	}

	private void EventsAddedHandler(List<int> keys)
	{
		this.UpdateEvents();
	}

	private void EventDeleteHandler(int timerId)
	{
		// Deletions of competitions not shown are ignored; any other deletion triggers a full
		// rebuild.
		if (this._events == null || !this._events.ContainsKey(timerId))
		{
			return;
		}
		this.UpdateEvents();
	}

	/// <summary>
	/// Point updates do not change or rebuild the list.
	/// </summary>
	private void EventUpdatePointsHandler(CompetitionData competitionData)
	{
	}

	private void EventUpdateStatusHandler(CompetitionData competitionData)
	{
		this.UpdateEvents();
	}

	private void ItemVisibleChangedHandler(DynamicControl control, bool isVisible)
	{
		// Controls that are not ICompetitionItemContainer are ignored. Containers are enabled when
		// they enter view and disabled when they leave it.
		ICompetitionItemContainer competitionItemContainer = control as ICompetitionItemContainer;
		if (competitionItemContainer == null)
		{
			return;
		}
		if (isVisible)
		{
			competitionItemContainer.Enable();
			return;
		}
		competitionItemContainer.Disable();
	}
}
