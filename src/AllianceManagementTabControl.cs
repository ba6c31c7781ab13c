/*
 * Builds the alliance management menu for the player's own alliance: a scroll of menu blocks keyed
 * by an integer index, with extra entries for the leader. A block selection is routed to the
 * matching panel or dialog. CreateControls lays out the control, builds the menu, subscribes to
 * member and request events and then asks the server for the request list. Request events keep the
 * counters on blocks 12 and 13 current, and a member change for the current user rebuilds the
 * menu. Disbanding the alliance takes two confirmation dialogs before the server call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Data;
using Braredex.Vikings.Server.API;
using UnityEngine;
using MessageType = Braredex.Vikings.Server.API.MessageType;

public class AllianceManagementTabControl : DynamicControl
{
	/// <summary>
	/// Created on the first build and reused afterwards; later calls to CreateScroll only empty it.
	/// </summary>
	private Scroll _scroll;
	/// <summary>
	/// Maps each menu index to its block and is replaced on every CreateScroll. The counter and
	/// request handlers look up keys 12 and 13, which every build includes.
	/// </summary>
	private Dictionary<int, AllianceMenuBlockControl> _blocks;
	/// <summary>
	/// Set when a block is selected and cleared by a deferred callback, so selections that arrive
	/// before then are ignored.
	/// </summary>
	private bool _SelectedBlockInProgress;

	public AllianceManagementTabControl()
		: base("EmptyControlWithBackground")
	{
	}

	/// <summary>
	/// Exposes the menu scroll to subclasses.
	/// </summary>
	protected Scroll Scroll
	{
		get
		{
			return _scroll;
		}
	}

	/// <summary>
	/// Removes the three subscriptions made in CreateControls.
	/// </summary>
	public override void Clean()
	{
		base.Clean();
		CoreBase.Game.AllianceManager.AllianceMemberChanged -= AllianceMemberChangedHandler;
		CoreBase.Server.Alliance.RequestsInfo -= RequestsInfoHandler;
		CoreBase.Server.Alliance.RequestsRemove -= RequestsRemoveHandler;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleHeight = IsFlexibleWidth = true;

		TopBorder();
		AddTopSpacing();

		CreateScroll();

		AddBottomSpacing();
		Update();

		// The subscriptions come after CreateScroll, so the handlers find _blocks already filled.
		// The request list asked for next arrives through RequestsInfoHandler.
		CoreBase.Game.AllianceManager.AllianceMemberChanged += AllianceMemberChangedHandler;
		CoreBase.Server.Alliance.RequestsInfo += RequestsInfoHandler;
		CoreBase.Server.Alliance.RequestsRemove += RequestsRemoveHandler;
		CoreBase.Server.Alliance.GetAllianceRequests();
	}

	/// <summary>
	/// Empty hook that subclasses may fill; the spacing hooks below add 16 above and 14 below the
	/// menu.
	/// </summary>
	protected virtual void TopBorder()
	{
	}

	protected virtual void AddTopSpacing()
	{
		AddChild<VBorderSpacingControl>(new VBorderSpacingControl(16));
	}

	protected virtual void AddBottomSpacing()
	{
		AddChild<VBorderSpacingControl>(new VBorderSpacingControl(14));
	}

	protected virtual void AddBeforeScrollSpacing()
	{
	}

	private void CreateScroll()
	{
		// On the first build _scroll is still null and not among the children, so a new Scroll is
		// added. On rebuilds the existing one is emptied, so blocks are not duplicated.
		if (!_childs.Contains(_scroll))
		{
			_scroll = AddChild<Scroll>(new Scroll());
		}
		else
		{
			_scroll.CleanChilds();
		}

		// Indexes 11 to 16 are shown to every member, and the switch in BlockSelectedHandler
		// handles the same numbers.
		List<int> menuIndexes = new List<int> { 11, 12, 13, 14, 15, 16 };

		// A leader also gets 0, 17 and 18 appended after them, which gives nine blocks in the
		// order 11–16, 0, 17, 18.
		if (CoreBase.Game.User.AllianceRole == AllianceMemberRoleType.Leader)
		{
			menuIndexes.Add(0);
			menuIndexes.Add(17);
			menuIndexes.Add(18);
		}

		_blocks = new Dictionary<int, AllianceMenuBlockControl>();
		AddBeforeScrollSpacing();
		for (int i = 0; i < menuIndexes.Count; i++)
		{
			int blockIndex = menuIndexes[i];
			AllianceMenuBlockControl block = _scroll.AddChild<AllianceMenuBlockControl>(new AllianceMenuBlockControl(blockIndex, 0, "AlliancePanel/AllianceMenuBlockControl"));
			_blocks.Add(blockIndex, block);
			block.Selected += BlockSelectedHandler;
			// Only the first block, which is 11 for every role, drops its top line.
			if (i == 0)
			{
				block.DisableTopLine = true;
			}
		}

		Update();
	}

	private void RemoveAllianceFirstStep()
	{
		// Yes moves on to the second confirmation; No steps back once, closing this dialog.
		PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouSureYouWantToDisbandClanAllResourcesExpendedOnItsCreationWillBeLost, RemoveAllianceSecondStep, Language.Common.Yes, () => PanelManager.Back(), Language.Common.Noo); 
	}

	private void RemoveAllianceSecondStep()
	{
		// No steps back twice here, because both confirmation dialogs are open at this point.
		PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouSureYouWantToDisbandClan, DoRemoveAlliance, Language.Common.Yes, () => 
		{
			PanelManager.Back();
			PanelManager.Back();
		}, Language.Common.Noo); 
	}

	protected virtual void DoRemoveAlliance()
	{
		// The server receives a system message template formatted with the alliance name. Then the
		// dissolve sound plays and every panel is closed.
		CoreBase.Server.Alliance.DeleteAlliance(string.Format(Language.Types_Of_System_Messages.Message[4].ToString(), CoreBase.Game.User.Alliance.Name));
		SoundManager.Instance.PlaySoundByName("alliance_dissolved", string.Empty);
		PanelManager.CloseAll();
	}

	private void AllianceMemberChangedHandler(AllianceMemberEventData data)
	{
		if (IsCreated)
		{
			// Only the first entry of the event is checked. When it is the current user, the menu
			// is rebuilt, so a role change can add or remove the leader entries, and the request
			// counters are fetched again.
			if (data.List[0].User.Id == CoreBase.Game.User.Id)
			{
				CreateScroll();
				CoreBase.Server.Alliance.GetAllianceRequests();
			}
		}
	}

	private void BlockSelectedHandler(int type)
	{
		// Debounce: further selections are dropped until the callback passed to Helper.WaitFrame
		// resets the flag.
		if (_SelectedBlockInProgress) return;

		_SelectedBlockInProgress = true;
		Helper.WaitFrame(3, () => { _SelectedBlockInProgress = false; }, null);

		switch (type)
		{
			case 0:
				PanelManager.OpenAllianceRulesPanel(AllianceRulesPanel.Mode.Edit);
				break;

			case 11:
				PanelData data11 = new PanelData();
				data11.Set("caption", Language.Alliance_PlayerIn_Dialog.EnlistmentToClan);
				PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AllianceStatusChangeDialog>(), data11, -1);
				break;

			case 12:
				PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AllianceIncomingRequestsPanel>(), null, -1);
				// The counter subscription is made only when the panel can be found right after it
				// is opened.
				var incominPanel = PanelManager.Instance.GetPanel<AllianceIncomingRequestsPanel>();
				if (incominPanel != null)
				{
					incominPanel.UpdateCounters += UpdateIncomingCountersHandler;
				}
				break;

			case 13:
				PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AllianceOutcomingRequestsPanel>(), null, -1);

				// Sometimes outcoming panel not created at this time
				AllianceOutcomingRequestsPanel outcomingPanel = PanelManager.Instance.GetPanel<AllianceOutcomingRequestsPanel>();
				if (outcomingPanel != null)
				{
					outcomingPanel.UpdateCounters += UpdateOutcomingCountersHandler;
				}
				break;

			case 14:
				PanelData data14 = new PanelData();
				data14.Set("caption", Language.Alliance_PlayerIn_ChangeName_Screen.Win_Name);
				PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AllianceChangeNameDialog>(), data14, -1);
				break;

			case 15:

				PanelData data15 = new PanelData();
				data15.Set("caption", Language.Alliance_PlayerIn_Dialog.EditClanEmblem);
				data15.Set("saveGerb", true);
				data15.Set("gerb", CoreBase.Game.User.Alliance.Gerb);
				data15.Set("wasClanMember", true);
				PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AllianceCrestEditDialog>(), data15, -1);
				break;

			case 16:
				PanelData data17 = new PanelData();
				data17.Set("caption", Language.Alliance_PlayerIn_Dialog.ChangeDescription);
				PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AllianceChangeDescriptionDialog>(), data17, -1);
				break;

			case 17:
				// When the current city has a phantom, handing over leadership is refused with a
				// warning instead.
				if (CoreBase.Game.User.CurrentCity.CityPhantom != null)
				{
					PanelManager.OpenAlertDialog(Language.Message.Attention, (string)Language.Message.Warnings[107], PanelManager.Back, Language.Common.Close);
				}
				else
				{
					PanelManager.OpenChangeLeaderPanel(false);
				}
				break;

			case 18:
				// With a phantom city, the leave warning is shown instead of the two-step disband
				// confirmation.
				if (CoreBase.Game.User.CurrentCity.CityPhantom != null)
				{
					PanelManager.OpenAllianceLeaveWarning();
				}
				else
				{
					RemoveAllianceFirstStep();
				}
				break;
		}
	}


	private void UpdateIncomingCountersHandler(int count)
	{
		AllianceMenuBlockControl block;
		if (_blocks.TryGetValue(12, out block))
		{
			block.Count = count;
		}
	}

	private void UpdateOutcomingCountersHandler(int count)
	{
		AllianceMenuBlockControl block;
		if (_blocks.TryGetValue(13, out block))
		{
			block.Count = count;
		}
	}

	/// <summary>
	/// Returns true when the request's user is already listed among the alliance members, and in
	/// that case also cancels the request on the server. Returns false when the member list is
	/// missing or no member matches.
	/// </summary>
	private static bool CheckRequest(AllianceRequestData data)
	{
		if (null == CoreBase.Game.User.AllianceMembers)
		{
			return false;
		}

		List<AllianceMemberData> alliances = CoreBase.Game.User.AllianceMembers.List;
		foreach (AllianceMemberData member in alliances)
		{
			if (member.User.Id == data.User.Id)
			{
				CoreBase.Server.Alliance.CancelRequestToUser(data.Key);
				return true;
			}
		}
		return false;
	}

	private void RequestsRemoveHandler(AllianceRequestEventData v)
	{
			// Lowers the block 12 counter by one for each removal event, never below zero.
			AllianceMenuBlockControl block12 = _blocks[12];
			if (block12.Count > 0)
			{
			   block12.UpdateCount(block12.Count - 1);
			}
	}

	private void RequestsInfoHandler(AllianceRequestEventData data)
	{
		// Starts at -1, so block 13 is updated only when at least one Incoming-type request
		// survives CheckRequest; otherwise its count is left as it is.
		int countOutcoming = -1;
		int countIncoming = 0;

		foreach (AllianceRequestData d in data.List)
		{
			switch (d.Type)
			{
				case MessageType.Incoming:
					// Requests that CheckRequest cancels are not counted.
					if (!CheckRequest(d))
					{
						if (countOutcoming < 0) countOutcoming = 0;
						countOutcoming++;
					}
					break;
				case MessageType.Outgoing:
					countIncoming++;
					break;
			}
		}

		AllianceMenuBlockControl block12 = _blocks[12];

		// A full list replaces the block 12 counter, while a partial update adds to it. Example:
		// with the counter at 3 and two Outgoing-type entries, a list sets it to 2 and an update
		// sets it to 5.
		if (data.IsList)
		{
			block12.UpdateCount(countIncoming);
		}
		else
		{
			block12.UpdateCount(block12.Count + countIncoming);
		}

		if (countOutcoming >= 0)
		{
			AllianceMenuBlockControl block13 = _blocks[13];
			block13.UpdateCount(countOutcoming);
		}
	}
}
