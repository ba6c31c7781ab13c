/*
 * Lists the current city's ReinforceMarch entries in a scroll and rebuilds the whole list whenever
 * the march manager reports a reinforce change for that city. Queue changes drive the tab: each
 * one refreshes the garrison count and may raise ProgressStarted or ProgressFinished, judged by
 * IsProgressActive. Both manager subscriptions are made in CreateControls, after the first fill,
 * and are removed in Clean.
 */
using System.Collections.Generic;

/// <summary>
/// The command centre's garrisons tab: the troops other jarls keep in the city, one row each; a
/// tap opens one. Its tab counts the garrisons and shows progress while a garrison march moves.
/// </summary>
public class CommandCenterGarrisonContent : DynamicControl, ITabProgressContent
{
	/// <summary>
	/// Set in CreateControls and set to null in Clean. ReinforceChangedHandler checks it, so a push
	/// that arrives after Clean does nothing.
	/// </summary>
	private Scroll _scroll;

	public CommandCenterGarrisonContent()
		: base("EmptyControl")
	{
	}

	public event EmptyHandler ProgressStarted;

	public event EmptyHandler ProgressFinished;

	public TabButton TabButton { get; set; }

	/// <summary>
	/// True when any march of the current city is a garrison with time left. A garrison march at
	/// RemainingTime 0 does not count.
	/// </summary>
	public bool IsProgressActive
	{
		get
		{
			foreach (var march in CoreBase.Game.User.CurrentCity.March.Values)
			{
				if (DataHelper.IsGarrison(march) && march.RemainingTime > 0) return true;
			}
			return false;
		}
	}

	public void UpdateCounter()
	{
		// Nothing is updated until a tab button has been assigned.
		if (TabButton == null)
		{
			return;
		}
		// The count comes from DataHelper for the current city, not from the rows in the list.
		TabButton.Counter = DataHelper.CountGarissons(CoreBase.Game.User.CurrentCityId);
		TabButton.UpdateCounter();
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleWidth = IsFlexibleHeight = true;
		AddChild(new TopBorderControl(true));
		_scroll = AddChild<Scroll>();
		Fill();
		CoreBase.Game.MarchManager.ReinforceChanged += ReinforceChangedHandler;
		CoreBase.Game.MarchManager.QueueChanged += QueueChangedHandler;
	}

	public override void Clean()
	{
		// Unsubscribing comes first, so the manager stops calling into a control that is being
		// cleaned.
		CoreBase.Game.MarchManager.ReinforceChanged -= ReinforceChangedHandler;
		CoreBase.Game.MarchManager.QueueChanged -= QueueChangedHandler;
		_scroll = null;
		base.Clean();
	}

	private void Fill()
	{
		// Rebuilds from scratch: the old rows are removed, then each reinforce gets one row
		// followed by a spacer of 7. The counter is refreshed last.
		_scroll.CleanChilds();
		foreach (var reinforce in CoreBase.Game.User.CurrentCity.ReinforceMarch.Values)
		{
			var item = new CommandCenterGarrisonReinforceItem(reinforce);
			item.Clicked += ReinforceClickedHandler;
			_scroll.AddChild(item);
			_scroll.AddChild(new VBorderSpacingControl(7));
		}
		UpdateCounter();
	}

	private void ReinforceClickedHandler(Data.ReinforceData reinforce)
	{
		// Taps while a panel is still opening are ignored, so a double tap opens only one detail
		// panel.
		if (PanelManager.Instance.IsPanelOpening)
		{
			return;
		}
		var data = new PanelData();
		data.CityId = CoreBase.Game.User.CurrentCityId;
		// The detail panel receives the current city and the tapped reinforce under the key
		// "reinforce".
		data.Set("reinforce", reinforce);
		PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<CommandCenterReinforceDetailPanel>(), data);
	}

	private void ReinforceChangedHandler(UpdateTypes type, int cityId, List<string> keys)
	{
		// Pushes for other cities are ignored, and so are any that arrive after Clean.
		if (_scroll != null && cityId == CoreBase.Game.User.CurrentCityId)
		{
			Fill();
		}
	}

	private void QueueChangedHandler(UpdateTypes type, int cityId, List<string> keys)
	{
		// The counter is refreshed on every queue change, but the events fire only when the state
		// changes. For example, with two garrison marches running, removing one leaves
		// IsProgressActive true, so ProgressFinished waits for the second.
		UpdateCounter();
		if (type == UpdateTypes.Add && IsProgressActive && ProgressStarted != null)
		{
			ProgressStarted();
		}
		else if (type == UpdateTypes.Remove && !IsProgressActive && ProgressFinished != null)
		{
			ProgressFinished();
		}
	}
}
