/*
 * Builds the clan store main menu: an info block, followed by a scroll list of three menu blocks.
 * Each block is keyed by an id that BlockSelectedHandler maps back to the panel it opens. The
 * control subscribes to AllianceChanged while it is built and unsubscribes in Clean, and it closes
 * every panel when the alliance is removed.
 */
using System.Collections.Generic;

public class AllianceMarketMainMenuPanelContent : DynamicControl
{
	protected Scroll _scroll;

	/// <summary>
	/// Without a background, the base receives a null template name.
	/// </summary>
	public AllianceMarketMainMenuPanelContent(bool useBackground)
		: base(useBackground ? "EmptyControlWithBackground" : null)
	{
	}

	public override void Clean()
	{
		CoreBase.Game.AllianceManager.AllianceChanged -= AllianceChangedHandler;

		base.Clean();
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		IsFlexibleWidth = IsFlexibleHeight = true;
		AddTopSpacing();

		AddChild<AllianceMarketMainMenuInfoBlock>(new AllianceMarketMainMenuInfoBlock());

		_scroll = AddChild<Scroll>();
		var data = new List<int>
		{
			19, // buy
			20, // procure
			21 // history
		};
		for (var i = 0; i < data.Count; i++)
		{
			var block = new AllianceMarketMenuBlockControl(data[i]);
			// Spacing goes before each block, so the first block is also offset from the top of
			// the scroll.
			AddScrollspacing();
			block.Selected += BlockSelectedHandler;
			_scroll.AddChild(block);
		}

		CoreBase.Game.AllianceManager.AllianceChanged += AllianceChangedHandler;
		Update();
	}

	protected virtual void AddTopSpacing()
	{
		AddChild<VBorderSpacingControl>(new VBorderSpacingControl(16));
	}

	protected virtual void AddScrollspacing()
	{
		_scroll.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(5));
	}

	void AllianceChangedHandler(UpdateTypes v)
	{
		if (v == UpdateTypes.Remove)
		{
			PanelManager.CloseAll();
		}
	}

	void BlockSelectedHandler(int type)
	{
		// Ids outside 19 to 21 open nothing.
		switch (type)
		{
			case 19: PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AllianceMarketPanel>(), new PanelData());
				break;
			case 20: PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AllianceCatalogPanel>(), new PanelData());
				break;
			case 21: PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AllianceMarketHistoryPanel>(), new PanelData());
				break;
		}
	}

}
