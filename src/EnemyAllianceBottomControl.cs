/*
 * Bottom bar for another alliance's screen, with a join or request button and a write-to-leader
 * button. `CreateControls` sets the texts and computes `CanWrite` and `CanSendRequest`. It checks
 * that the leader and the user share a kingdom, and a user with no alliance must also wait for the
 * server's list of requests. That list arrives through `UserRequestsInfoHandler`, and every change
 * to the requests triggers a fresh fetch. `Clean` removes both subscriptions that `CreateControls`
 * adds.
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API;

public class EnemyAllianceBottomControl : DynamicControl
{
	private readonly AllianceData _allianceData;

	private readonly Property<string> _privateEnterAllianceBtnTextProperty = new Property<string>();
	private readonly Property<string> _privateWriteLeaderBtnTextProperty = new Property<string>();
	private readonly Property<bool> _privateCanWriteProperty = new Property<bool>();
	private readonly Property<bool> _privateCanSendRequestProperty = new Property<bool>();

	public EnemyAllianceBottomControl(AllianceData allianceData) : base("AlliancePanel/EnemyAllianceBottomControl")
	{
		_allianceData = allianceData;
	}

	public Property<string> EnterAllianceBtnTextProperty
	{
		get { return _privateEnterAllianceBtnTextProperty; }
	}

	public string EnterAllianceBtnText
	{
		get { return EnterAllianceBtnTextProperty.GetValue(); }
		set { EnterAllianceBtnTextProperty.SetValue(value); }
	}

	public Property<string> WriteLeaderBtnTextProperty
	{
		get { return _privateWriteLeaderBtnTextProperty; }
	}

	public string WriteLeaderBtnText
	{
		get { return WriteLeaderBtnTextProperty.GetValue(); }
		set { WriteLeaderBtnTextProperty.SetValue(value); }
	}

	public Property<bool> CanWriteProperty
	{
		get { return _privateCanWriteProperty; }
	}

	public bool CanWrite
	{
		get { return CanWriteProperty.GetValue(); }
		set { CanWriteProperty.SetValue(value); }
	}

	public Property<bool> CanSendRequestProperty
	{
		get { return _privateCanSendRequestProperty; }
	}

	public bool CanSendRequest
	{
		get { return CanSendRequestProperty.GetValue(); }
		set { CanSendRequestProperty.SetValue(value); }
	}

	public void EnterAllianceBtnClick()
	{
		// A user who is already in any alliance only gets a warning, worded for another clan or
		// for this same clan, and no request is sent.
		if (CoreBase.Game.User.Alliance != null)
		{
			if (CoreBase.Game.User.Alliance.Id != _allianceData.Id)
			{
				PanelManager.OpenAlertDialog(Language.Message.Warnings,
											 string.Format(
													 Language.Message.
															   YouCantBeInSeveralClansAtTheSameTimeToJoinThisClanYouHaveToLeave,
													 "[" + CoreBase.Game.User.Alliance.Tag + "] " +
													 CoreBase.Game.User.Alliance.Name), PanelManager.Back,
											 Language.Common.Close);
			}
			else
			{
				PanelManager.OpenAlertDialog(Language.Message.Warnings, Language.Message.YouAreAlreadyInThisClan,
											 PanelManager.Back, Language.Common.Close);
			}

			return;
		}

		// The full check uses equality with `MaxMembers`.
		if (_allianceData.MembersCount == _allianceData.MaxMembers)
		{
			PanelManager.OpenAlertDialog(Language.Alliance_PlayerNotIn_Dialog.ClanIsFull, (string)Language.Message.Warnings[38],
										 PanelManager.Back, Language.Common.Close);
			return;
		}

		// The button is disabled before sending; only `UserRequestsInfoHandler` can enable it
		// again.
		CanSendRequest = false;
		CoreBase.Server.Alliance.SendRequestToAlliance(_allianceData.Id, Language.Types_Of_System_Messages.Message[13]);
	}

	public void WriteLeaderBtnClick()
	{
		if (!CanWrite)
		{
			return;
		}

		SoundManager.Instance.PlaySoundByName("click_base", string.Empty);

		PanelData data = new PanelData();
		// The panel receives the leader under the "leader" key.
		data.Set("leader", _allianceData.Leader);
		PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<EnemyAllianceLeaderWriteMailPanel>(), data);
	}

	public override void Clean()
	{
		base.Clean();
		CoreBase.Server.Alliance.RequestsInfo -= UserRequestsInfoHandler;
		CoreBase.Game.AllianceManager.RequestsChanged -= RequestsChangedHandler;
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		// Opened alliances get the join text; every other status gets the request text.
		EnterAllianceBtnText = _allianceData.AllianceStatus == AllianceStatusType.Opened ? Language.Common.JoinClan : Language.Common.SendRequest;
		WriteLeaderBtnText = Language.Common.WriteToLeader;

		// Writing is blocked only when the user belongs to an alliance and is this alliance's
		// leader.
		CanWrite = CoreBase.Game.User.Alliance == null || _allianceData.Leader.Id != CoreBase.Game.User.Id;

		CoreBase.Server.Alliance.RequestsInfo += UserRequestsInfoHandler;
		CoreBase.Game.AllianceManager.RequestsChanged += RequestsChangedHandler;
		// The leader's kingdom is the phantom city's Z when there is one, else the location's
		// `KingdomId`. It must match the user's phantom Z, when the user has a phantom, and the
		// current city's `KingdomId`. For example, leader 3 and user city 3 with no phantom
		// passes, but a user phantom Z of 5 fails. A failure disables requests and returns before
		// the server is asked.
		if (_allianceData.Leader.CityPhantom != null)
		{
			if ((CoreBase.Game.User.CurrentCity.CityPhantom != null && _allianceData.Leader.CityPhantom.Point.Z != CoreBase.Game.User.CurrentCity.CityPhantom.Point.Z) || _allianceData.Leader.CityPhantom.Point.Z != CoreBase.Game.User.CurrentCity.KingdomId)
			{
				CanSendRequest = false;
				return;
			}
		}
		else
		{
			if ((CoreBase.Game.User.CurrentCity.CityPhantom != null && _allianceData.Leader.Location.KingdomId != CoreBase.Game.User.CurrentCity.CityPhantom.Point.Z) || _allianceData.Leader.Location.KingdomId != CoreBase.Game.User.CurrentCity.KingdomId)
			{
				CanSendRequest = false;
				return;
			}
		}
		if (CoreBase.Game.User.Alliance == null)
		{
			// With no alliance the button starts off, and the server reply decides it.
			CanSendRequest = false;
			CoreBase.Server.Alliance.GetUserRequests();
		}
		else
		{
			CanSendRequest = _allianceData.Id != CoreBase.Game.User.Alliance.Id;
		}
	}

	private void UserRequestsInfoHandler(AllianceRequestEventData data)
	{
		if (data == null || data.List == null || _allianceData == null)
		{
			return;
		}

		// Starting value: true unless the user is already a member of this alliance.
		bool canSendRequest = CoreBase.Game.User.Alliance == null || _allianceData.Id != CoreBase.Game.User.Alliance.Id;

		for (int i = 0; i < data.List.Count; i++)
		{
			AllianceRequestData request = data.List[i];

			// Requests naming another alliance, directly or through the requesting user's
			// alliance, are skipped, as are accepted ones. Any other request, including one with a
			// null alliance, blocks a new request.
			if (request.Alliance != null && request.Alliance.Id != _allianceData.Id)
			{
				continue;
			}

			if (request.User.Alliance != null && request.User.Alliance.Id != _allianceData.Id)
			{
				continue;
			}

			if(request.Type == MessageType.AllianceRequestAccept)
			{
				continue;
			}

			canSendRequest = false;
			break;
		}
		if (canSendRequest)
		{
			// Same kingdom test as in `CreateControls`, applied again because this handler sets
			// the final value.
			if (_allianceData.Leader.CityPhantom != null)
			{
				if ((CoreBase.Game.User.CurrentCity.CityPhantom != null && _allianceData.Leader.CityPhantom.Point.Z != CoreBase.Game.User.CurrentCity.CityPhantom.Point.Z) || _allianceData.Leader.CityPhantom.Point.Z != CoreBase.Game.User.CurrentCity.KingdomId)
				{
					canSendRequest = false;
				}
			}
			else
			{
				if ((CoreBase.Game.User.CurrentCity.CityPhantom != null && _allianceData.Leader.Location.KingdomId != CoreBase.Game.User.CurrentCity.CityPhantom.Point.Z) || _allianceData.Leader.Location.KingdomId != CoreBase.Game.User.CurrentCity.KingdomId)
				{
					canSendRequest = false;
				}
			}
		}
		else {
			canSendRequest = false;
		}
		CanSendRequest = canSendRequest;
		// Recomputed here as well, with the same rule as in `CreateControls`.
		CanWrite = CoreBase.Game.User.Alliance == null || _allianceData.Leader.Id != CoreBase.Game.User.Id;
	}

	private void RequestsChangedHandler()
	{
		// Only asks for a fresh list; the result comes back through `UserRequestsInfoHandler`.
		CoreBase.Server.Alliance.GetUserRequests();
	}
}
