/*
 * Builds the my-alliance tab: a scroll holding the alliance info block, the description, a menu
 * title and one menu block per menu type. Clicking a block opens the panel or action for its type.
 * Blocks are kept in _blocks by type so the help-request and assault handlers can update the
 * counters on blocks 6 and 8. CreateScroll fills _blocks before those handlers first run. It runs
 * again whenever an AllianceMemberChanged event concerns the user, so the menu follows the user's
 * current role. Clean removes all three subscriptions.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class MyAllianceTabControl : DynamicControl
{
	protected Scroll _scroll;

	private Dictionary<int, AllianceMenuBlockControl> _blocks;

	public MyAllianceTabControl() : base("EmptyControlWithBackground")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleHeight = IsFlexibleWidth = true;
		TopBorder();
		AddSpacing();
		CreateScroll();
		AddSpacing();
		Parent.Update();
		CoreBase.Game.AllianceManager.AllianceHelpRequestsChanged += HelpRequestsChangedHandler;
		CoreBase.Game.AssaultManager.AssaultCountUpdate += AssaultCountUpdateHandler;
		CoreBase.Game.AllianceManager.AllianceMemberChanged += AllianceMemberChangedHandler;
		// Both handlers are called once directly, so the counters show current values before any
		// event arrives.
		HelpRequestsChangedHandler();
		AssaultCountUpdateHandler();
	}

	protected virtual void TopBorder()
	{
	}

	protected virtual void AddSpacing()
	{
		this.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(14));
	}

	protected virtual void AddScrollTopSpacing()
	{
		_scroll.AddChild<SpacingControl>(new SpacingControl(0, 16));
	}

	protected virtual void AddScrollSpacing()
	{
		_scroll.AddChild<SpacingControl>(new SpacingControl(0, 10));
	}

	protected virtual void AddScrollBlockSpacing()
	{
		_scroll.AddChild<SpacingControl>(new SpacingControl(0, 10));
	}

	protected virtual void AddMenuTitleBlock()
	{
		_scroll.AddChild<AllianceMenuTitleControl>();
	}

	protected virtual void AddDescriptionBlock()
	{
		_scroll.AddChild<AllianceDescriptionBlock>(IoCSetup.Resolve<AllianceDescriptionBlock>());
	}

	public override void Clean()
	{
		base.Clean();
		CoreBase.Game.AllianceManager.AllianceHelpRequestsChanged -= HelpRequestsChangedHandler;
		CoreBase.Game.AssaultManager.AssaultCountUpdate -= AssaultCountUpdateHandler;
		CoreBase.Game.AllianceManager.AllianceMemberChanged -= AllianceMemberChangedHandler;
	}

	private void CreateScroll()
	{
		// On the first call _scroll is null and not a child, so a new scroll is added. Later calls
		// clear and refill that same scroll.
		if (!_childs.Contains(_scroll))
		{
			_scroll = this.AddChild<Scroll>(new Scroll());
		}
		else
		{
			_scroll.CleanChilds();
		}
		AddScrollTopSpacing();
		_scroll.AddChild<MyAllianceInfoBlockControl>(IoCSetup.Resolve<MyAllianceInfoBlockControl>());
		AddScrollSpacing();
		AddDescriptionBlock();
		AddMenuTitleBlock();
		AddScrollBlockSpacing();
		// The list order is the on-screen order of the menu blocks.
		List<int> items = new List<int>()
		{
			0,
			7,
			2,
			3,
			4,
			9,
			6,
			8,
			10
		};
		_blocks = new Dictionary<int, AllianceMenuBlockControl>();
		for (int index = 0; index < items.Count; index++)
		{
			// Type 9 is added only for leaders and commanders. Other users get no block and no
			// _blocks entry for it.
			if (items[index] == 9 && (CoreBase.Game.User.AllianceRole != AllianceMemberRoleType.Leader && CoreBase.Game.User.AllianceRole != AllianceMemberRoleType.Commander))
			{
				continue;
			}
			AllianceMenuBlockControl block = _scroll.AddChild<AllianceMenuBlockControl>(new AllianceMenuBlockControl(items[index], 0, "AlliancePanel/AllianceMenuBlockControl"));
			// Dictionary.Add throws on a duplicate key, so each type may appear only once in the
			// list.
			_blocks.Add(items[index], block);
			block.Selected += BlockSelectedHandler;
		}
		Parent.Update();
	}

	private void AllianceMemberChangedHandler(Data.AllianceMemberEventData data)
	{
		// Only the first entry of the event list is checked, so changes to other members never
		// rebuild the menu.
		if (data.List[0].User.Id == CoreBase.Game.User.Id)
		{
			CreateScroll();
		}
	}

	private void BlockSelectedHandler(int type)
	{
		switch (type)
		{
		case 0:
			PanelManager.OpenAllianceRulesPanel(AllianceRulesPanel.Mode.None);
			break;
		case 2:
		{
			PanelData modalPanelData = new PanelData();
			modalPanelData.Set("alliance", CoreBase.Game.User.Alliance);
			PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AllianceWallPanel>(), modalPanelData);
			break;
		}
		case 3:
		{
			PanelData modalPanelData = new PanelData();
			modalPanelData.Set("allianceId", CoreBase.Game.User.Alliance.Id);
			PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AllianceStatisticsPanel>(), modalPanelData);
			break;
		}
		case 4:
			PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AllianceBattleMailPanel>());
			break;
		case 5:
			PanelManager.Instance.OpenPanel(typeof(AllianceGiftsPanel));
			break;
		case 6:
		{
			PanelData modalPanelData = new PanelData();
			modalPanelData.Set("allianceId", CoreBase.Game.User.Alliance.Id);
			PanelManager.Instance.OpenPanel(typeof(AllianceHelpPanel), modalPanelData);
			break;
		}
		case 7:
		{
			PanelData modalPanelData = new PanelData();
			modalPanelData.Set("allianceId", CoreBase.Game.User.Alliance.Id);
			PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AllianceMarketMainMenuPanel>(), modalPanelData);
			break;
		}
		case 8:
		{
			Data.BuildingData building = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.MilitaryBlock, CoreBase.Game.User.CurrentCityId);
			// Without a military block that has a current level, an alert explains the
			// requirement, and its close action plays a sound and goes back. Otherwise assault
			// info opens.
			if (building == null || building.CurrentLevelBuilding == null)
			{
				PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.ForCreateOnslaughtOrJoinNeedWarBloc, () =>
				{
					SoundManager.Instance.PlaySoundByName("window_close");
					PanelManager.Back();
				}, Language.Common.Close);
			}
			else
			{
				PanelManager.OpenAssaultInfo();
			}
			break;
		}
		case 9:
			PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AllianceMessageToAllPanel>());
			break;
		case 10:
			// When the current city has a phantom, a warning opens instead of leaving the alliance
			// directly.
			if (CoreBase.Game.User.CurrentCity.CityPhantom != null)
			{
				PanelManager.OpenAllianceLeaveWarning();
			}
			else
			{
				CoreBase.Game.AllianceManager.LeaveAlliance();
			}
			break;
		}
	}

	private void HelpRequestsChangedHandler()
	{
		// _blocks is indexed directly, so type 6 must be listed. It is always added, whatever the
		// user's role.
		_blocks[6].UpdateCount(CoreBase.Game.User.AllianceHelpRequests.Count);
	}

	private void AssaultCountUpdateHandler()
	{
		// JoinCount is shown only when block 8 exists and the user's assault count is set.
		if (_blocks.ContainsKey(8) && CoreBase.Game.User.AssaultCount != null)
		{
			_blocks[8].UpdateCount(CoreBase.Game.User.AssaultCount.JoinCount);
		}
	}
}
