/*
 * Lists the members of a given alliance under role headers, using the member data passed to the
 * constructor. It subscribes to no server events, so the list is built once in CreateControls.
 * Off-screen rows are hidden through ItemVisibleChangedHandler.
 */
using System;
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class EnemyAllianceMembersTabControl : DynamicControl
{
	private readonly AllianceData _allianceData;

	private List<Data.AllianceMemberData> _members;
	private Scroll _scroll;
	
	public EnemyAllianceMembersTabControl(AllianceData allianceData)
		: base("EmptyControlWithBackground")
	{
		_allianceData = allianceData;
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

		// The alliance's own member list is used and sorted in place, first by name here and then
		// by role in UpdateMembersList.
		_members = _allianceData.Members.List;
		_members.Sort((mmb1, mmb2) => string.Compare(mmb1.User.Name, mmb2.User.Name));

		UpdateMembersList();
	}

	protected virtual void TopBorder()
	{
	}

	protected virtual void AddTopSpacing()
	{
		AddChild<VBorderSpacingControl>(new VBorderSpacingControl(16));
	}

	protected virtual void AddBottomSpacing()
	{
		AddChild<VBorderSpacingControl>(new VBorderSpacingControl(16));
	}

	private void UpdateMembersList()
	{
		// Returns with the scroll untouched when the alliance has no member list.
		if (null == _members) return;

		_scroll.CleanChilds();
		_scroll.ResetPosition(Vector2.zero);

		// Members of one role end up next to each other, so each role header is added once, right
		// before the first member with that role.
		_members.Sort((x, y) => x.Role.CompareTo(y.Role));

		AllianceRoleListControl header1 = null;
		AllianceRoleListControl header2 = null;
		AllianceRoleListControl header3 = null;
		AllianceRoleListControl header4 = null;
		AllianceRoleListControl header5 = null;

		for (int i = 0; i < _members.Count; i++)
		{
			if (_members[i].Role == AllianceMemberRoleType.Leader && null == header1)
			{
				header1 = _scroll.AddChild<AllianceRoleListControl>(new AllianceRoleListControl(AllianceMemberRoleType.Leader));
			}
			else if (_members[i].Role == AllianceMemberRoleType.Co_Leader && null == header2)
			{
				header2 = _scroll.AddChild<AllianceRoleListControl>(new AllianceRoleListControl(AllianceMemberRoleType.Co_Leader));
			}
			else if (_members[i].Role == AllianceMemberRoleType.Elder && null == header3)
			{
				header3 = _scroll.AddChild<AllianceRoleListControl>(new AllianceRoleListControl(AllianceMemberRoleType.Elder));
			}
			else if (_members[i].Role == AllianceMemberRoleType.Member && null == header4)
			{
				header4 = _scroll.AddChild<AllianceRoleListControl>(new AllianceRoleListControl(AllianceMemberRoleType.Member));
			}
			else if (_members[i].Role == AllianceMemberRoleType.Newbie && null == header5)
			{
				header5 = _scroll.AddChild<AllianceRoleListControl>(new AllianceRoleListControl(AllianceMemberRoleType.Newbie));
			}

			// Passes true where the own alliance's members tab passes false.
			AllianceMemberInfoControl allianceMemberInfo = _scroll.AddChild<AllianceMemberInfoControl>(IoCSetup.Resolve<AllianceMemberInfoControl>(_members[i], true));
		}		
		
		Update();
	}

	/// <summary>
	/// Toggles the game object of member rows and role headers as the scroll reports their
	/// visibility; other children are ignored.
	/// </summary>
	private void ItemVisibleChangedHandler(DynamicControl control, bool isVisible)
	{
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
}
