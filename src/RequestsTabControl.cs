/*
 * Shows incoming and outgoing alliance requests in two tabs, each holding a request control
 * resolved for its MessageType. CreateControls subscribes to RequestsInfo and Clean unsubscribes.
 * Each event recounts the requests by type and writes the totals onto the tab buttons' counters.
 * The incoming tab starts selected.
 */
using Braredex.Vikings.Server.API;

public class RequestsTabControl : DynamicControl
{
	protected DynamicControl Layout;

	private TabControl _tabs;

	private int _incomingRequestsCount;

	private int _outcomingRequestsCount;

	public RequestsTabControl() : base("EmptyControlWithBackground")
	{
	}

	public override void Clean()
	{
		base.Clean();
		CoreBase.Server.Alliance.RequestsInfo -= UserRequestsInfoHandler;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleHeight = IsFlexibleWidth = true;
		_incomingRequestsCount = 0;
		_outcomingRequestsCount = 0;
		CoreBase.Server.Alliance.RequestsInfo += UserRequestsInfoHandler;
		TopBorder();
		AddTopSpacing();
		Layout = this.AddChild<FlexibleHorizontalLayout>();
		AddTabSpacing();
		_tabs = Layout.AddChild<TabControl>(new TabControl("AlliancePanel/AllianceTabButton"));
		AddTabSpacing();
		AllianceUserRequestsControl control = IoCSetup.Resolve<AllianceUserRequestsControl>(MessageType.Incoming);
		_tabs.AddTab(control).Text = Language.Alliance_PlayerNotIn_Dialog.SubTab_Inbox;
		AllianceUserRequestsControl control2 = IoCSetup.Resolve<AllianceUserRequestsControl>(MessageType.Outgoing);
		_tabs.AddTab(control2).Text = Language.Alliance_PlayerNotIn_Dialog.SubTab_Outbox;
		_tabs.SetSelectedIndex(0, false);
	}

	protected virtual void TopBorder()
	{
	}

	protected virtual void AddTopSpacing()
	{
		this.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(16));
	}

	protected virtual void AddTabSpacing()
	{
		Layout.AddChild<SpacingControl>(new SpacingControl(16, 2));
	}

	private void UpdateTabsCounters()
	{
		// Tab indexes follow AddTab order: 0 is incoming and 1 is outgoing.
		TabButton tabButton = _tabs.GetTabButton(0);
		tabButton.Counter = _incomingRequestsCount;
		tabButton.UpdateCounter();
		tabButton = _tabs.GetTabButton(1);
		tabButton.Counter = _outcomingRequestsCount;
		tabButton.UpdateCounter();
	}

	private void UserRequestsInfoHandler(Data.AllianceRequestEventData requests)
	{
		// Both counts restart at zero on every event, so each event's list replaces the earlier
		// totals. Example: two incoming and one outgoing request give counters 2 and 1. Requests
		// of any other type count toward neither.
		_incomingRequestsCount = _outcomingRequestsCount = 0;
		foreach (Data.AllianceRequestData request in requests.List)
		{
			if (request.Type == MessageType.Incoming)
			{
				_incomingRequestsCount++;
			}
			if (request.Type == MessageType.Outgoing)
			{
				_outcomingRequestsCount++;
			}
		}
		UpdateTabsCounters();
	}
}
