/*
 * Shows the current user's alliance members grouped under role headers, with a loading row until
 * the member list is available. Adding or removing a member rebuilds the whole list one frame
 * later. A member-change event instead updates the existing rows in place. The scroll hides rows
 * that are off screen through ItemVisibleChangedHandler.
 */
using System;
using System.Collections.Generic;
using Data;
using UnityEngine;

public class AllianceMembersTabControl : DynamicControl
{
	/// <summary>
	/// This is the same list object as the user's alliance member list, so sorting it also reorders
	/// that list.
	/// </summary>
	private List<Data.AllianceMemberData> _members;
	protected Scroll _scroll;

	/// <summary>
	/// Loading row inside the scroll; set to null once the members are shown.
	/// </summary>
	private MailLoadMore _isLoading;

	public AllianceMembersTabControl()
		: base("EmptyControlWithBackground")
	{
	}

	/// <summary>
	/// Removes the three subscriptions made in CreateControls.
	/// </summary>
	public override void Clean()
	{
		base.Clean();
		CoreBase.Server.Alliance.AllianceAddMember -= AllianceAddMemberHandler;
		CoreBase.Server.Alliance.AllianceMemberRemoved -= AllianceMemberRemovedHandler;
		CoreBase.Game.AllianceManager.AllianceMemberChanged -= AllianceMemberUpdateHandler;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleHeight = IsFlexibleWidth = true;

		TopBorder();
		AddTopSpacing();

		_scroll = AddChild<Scroll>();
		_scroll.DisableInvisibleItems = true;
		_scroll.ItemVisibleChanged += ItemVisibleChangedHandler;

		AddBottomSpacing();

		// Stays in its waiting state until UpdateMembersList finds a member list.
		_isLoading = _scroll.AddChild<MailLoadMore>();
		_isLoading.LoadingText = Language.Mail_Dialog.LoadingMessages;
		_isLoading.IsWaiting = true;

		CoreBase.Server.Alliance.AllianceAddMember += AllianceAddMemberHandler;
		CoreBase.Server.Alliance.AllianceMemberRemoved += AllianceMemberRemovedHandler;
		CoreBase.Game.AllianceManager.AllianceMemberChanged += AllianceMemberUpdateHandler;

		UpdateMembersList();
	}

	protected virtual void TopBorder()
	{
	}

	protected virtual void AddTopSpacing()
	{
		AddChild<VBorderSpacingControl>(new VBorderSpacingControl(14));
	}

	protected virtual void AddBottomSpacing()
	{
		AddChild<VBorderSpacingControl>(new VBorderSpacingControl(14));
	}

	private void UpdateMembersList()
	{
		_members = CoreBase.Game.User.AllianceMembers.List;
		// With no list yet, the loading row stays and nothing else changes.
		if (null == _members) return;

		if (_isLoading != null)
		{
			_isLoading.Clean();
			_isLoading = null;
		}

		_scroll.CleanChilds();
		_scroll.ResetPosition(Vector2.zero);

		// Sorting by role puts the members of one role next to each other, so each header below is
		// added once, just before the first member of its role. Example: the roles Leader, Member,
		// Member give a Leader header, the leader row, a Member header and then two member rows.
		_members.Sort((x, y) => x.Role.CompareTo(y.Role));
		AllianceRoleListControl header1 = null;
		AllianceRoleListControl header2 = null;
		AllianceRoleListControl header3 = null;
		AllianceRoleListControl header4 = null;
		AllianceRoleListControl header5 = null;
		for (int i = 0; i < _members.Count; i++)
		{
			if (_members[i].Role == Braredex.Vikings.Server.API.AllianceMemberRoleType.Leader && null == header1)
			{
				header1 = _scroll.AddChild<AllianceRoleListControl>(new AllianceRoleListControl(Braredex.Vikings.Server.API.AllianceMemberRoleType.Leader));
			}
			else if (_members[i].Role == Braredex.Vikings.Server.API.AllianceMemberRoleType.Co_Leader && null == header2)
			{
				header2 = _scroll.AddChild<AllianceRoleListControl>(new AllianceRoleListControl(Braredex.Vikings.Server.API.AllianceMemberRoleType.Co_Leader));
			}
			else if (_members[i].Role == Braredex.Vikings.Server.API.AllianceMemberRoleType.Elder && null == header3)
			{
				header3 = _scroll.AddChild<AllianceRoleListControl>(new AllianceRoleListControl(Braredex.Vikings.Server.API.AllianceMemberRoleType.Elder));
			}
			else if (_members[i].Role == Braredex.Vikings.Server.API.AllianceMemberRoleType.Member && null == header4)
			{
				header4 = _scroll.AddChild<AllianceRoleListControl>(new AllianceRoleListControl(Braredex.Vikings.Server.API.AllianceMemberRoleType.Member));
			}
			else if (_members[i].Role == Braredex.Vikings.Server.API.AllianceMemberRoleType.Newbie && null == header5)
			{
				header5 = _scroll.AddChild<AllianceRoleListControl>(new AllianceRoleListControl(Braredex.Vikings.Server.API.AllianceMemberRoleType.Newbie));
			}

			AllianceMemberInfoControl allianceMemberInfo = _scroll.AddChild<AllianceMemberInfoControl>(IoCSetup.Resolve<AllianceMemberInfoControl>(_members[i], false));
		}

		Update();
	}

	private void AllianceAddMemberHandler(AllianceMemberEventData data)
	{
		// The rebuild is deferred by one frame through Helper.Wait1Frame rather than run inside
		// the event.
		Helper.Wait1Frame(UpdateMembersList);
	}

	private void AllianceMemberRemovedHandler(UserData data)
	{
		Helper.Wait1Frame(UpdateMembersList);
	}

	private void ItemVisibleChangedHandler(DynamicControl control, bool isVisible)
	{
		// Only member rows and role headers are toggled; other children are left as they are.
		AllianceMemberInfoControl infoControl = control as AllianceMemberInfoControl;
		if (infoControl != null)
		{
			infoControl.Instance.SetActive(isVisible);
		}
		else
		{
			var roleControl = control as AllianceRoleListControl;
			if (roleControl != null) roleControl.Instance.SetActive(isVisible);
		}
	}

	private void AllianceMemberUpdateHandler(AllianceMemberEventData data)
	{
		// Rows are matched by member id and updated in place. Headers are skipped, and each row
		// takes the first matching entry.
		for (int i = 0; i < _scroll.ChildCount; i++)
		{
			var allianceMemberInfo = _scroll.GetChild(i) as AllianceMemberInfoControl;
			if (allianceMemberInfo == null) continue;

			for (int j = 0; j < data.List.Count; j++)
			{
				if (data.List[j].User.Id == allianceMemberInfo.MemberId)
				{
					allianceMemberInfo.UpdateInfo(data.List[j]);
					break;
				}
			}
		}
	}
}
