/*
 * Shows details of one reinforcement read from Data under "reinforce": an info block and an army
 * block in a scroll, then a send-back button. Confirming the send-back prompt asks the server to
 * return that reinforcement and goes back; declining only goes back. While open, it goes back by
 * itself when a removal report names this reinforcement in its city.
 */
using System;
using System.Collections.Generic;
using Data;

public class EmbassyItemSelectedContent : DynamicControl
{
	private Scroll _scroll;

	public EmbassyItemSelectedContent() : base(null)
	{
	}

	protected override void CreateControls()
	{
		IsFlexibleWidth = IsFlexibleHeight = true;
		base.CreateControls();

		var bg = AddChild<BackgroundControl>(new BackgroundControl(14));
		bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(20));
		_scroll = bg.AddChild<Scroll>();

		FillPanel();

		var reinforce = Data.Get<ReinforceData>("reinforce");
		var btn = bg.AddChild<EmbassySendBackButton>();
		// The reinforcement is read once here and captured by the handler, so the prompt names the
		// player known when the view was built.
		btn.Clicked +=
			() =>
			{
				PanelManager.OpenAlertDialog(Language.Message.Attention,
					string.Format(Language.Message.YouSureYouWantToRefuseFromReinforcementsOfJarlNAndSendHisForcesBack,
						reinforce.User.Name), () => SendBack(), Language.Common.Yes,
					() => PanelManager.Back(), Language.Common.Noo);
			};
		bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(11));
		CoreBase.Game.MarchManager.DefenceChanged += DefenceChangedHandler;
	}

	private void SendBack()
	{
		var reinforce = Data.Get<ReinforceData>("reinforce");
		CoreBase.Server.March.ReturnDefence(Data.CityId, reinforce.Key);
		PanelManager.Back();
	}

	public override void Clean()
	{
		CoreBase.Game.MarchManager.DefenceChanged -= DefenceChangedHandler;
		base.Clean();
	}

	private void DefenceChangedHandler(UpdateTypes type, int cityId, List<string> list)
	{

		if (Data == null)
			return;

		if (Data.CityId != cityId)
			return;

		var reinforce = Data.Get<ReinforceData>("reinforce");

		if (!list.Contains(reinforce.Key))
			return;

		// Only Remove reports close the view; Update reports leave it as it is.
		if (type == UpdateTypes.Remove)
		{
			PanelManager.Back();
		}
	}

	private void FillPanel()
	{
		var reinforce = Data.Get<ReinforceData>("reinforce");

		ScrollAddChild(IoCSetup.Resolve<ReinforceInfoBlock>(reinforce));
		ScrollAddChild(new VBorderSpacingControl(8));
		ScrollAddChild(IoCSetup.Resolve<ReinforceArmyBlock>(reinforce));
		ScrollAddChild(new VBorderSpacingControl(20));
	}

	private void ScrollAddChild(DynamicControl control)
	{
		_scroll.AddChild(control);
	}

}
