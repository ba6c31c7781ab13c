/*
 * An abstract caption panel showing one march, read from Data under the "march" key. Subclasses
 * provide the background container and the bottom border. CreateControls builds the background,
 * adds march details into it, adds the border, subscribes to queue changes, adds a hidden fighting
 * notice and sets the caption. On each queue change it switches visibility between the details and
 * the fighting notice by march direction and refreshes the caption, and Clean removes the
 * subscription.
 */
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;

public abstract class CommandCenterMarchDetailPanel : CaptionPanel
{
	private DynamicControl _fighting;

	protected DynamicControl _background;

	public override void Clean()
	{
		base.Clean();
		CoreBase.Game.MarchManager.QueueChanged -= QueueChangedHandler;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// CreateBackgrond must assign _background, because the next line adds a child to it.
		CreateBackgrond();
		_background.AddChild<CommandCenterMarchDetails>(IoCSetup.Resolve<CommandCenterMarchDetails>(Data.Get<MarchBaseData>("march")), -1);
		AddBottomBorder();
		CoreBase.Game.MarchManager.QueueChanged += QueueChangedHandler;
		CreateFightingControl();
		UpdateCaption();
	}

	protected abstract void CreateBackgrond();

	private void QueueChangedHandler(UpdateTypes v1, int v2, List<string> v3)
	{
		MarchBaseData marchBaseData = Data.Get<MarchBaseData>("march");
		// Only TargetFighting shows the fighting notice; every other direction shows the details
		// background.
		if (marchBaseData.Direction == MarchDirection.TargetFighting)
		{
			_background.Visible = false;
			_fighting.Visible = true;
		}
		else
		{
			_background.Visible = true;
			_fighting.Visible = false;
		}
		UpdateCaption();
	}

	private void CreateFightingControl()
	{
		_fighting = new BackgroundControl();
		_fighting.Visible = false;
		AddChild<DynamicControl>(_fighting, -1);
		VerticalLayout item = _fighting.AddChild<VerticalLayout>(IoCSetup.Resolve<VerticalLayout>(), -1);
		TextWithOrnament item2 = new TextWithOrnament(Language.InvadersReport_Dialog.HeroFigthWithInvaders, "[838181]", "Common/TextWithOrnament30Font");
		item.AddChild<TextWithOrnament>(item2, -1);
	}

	private void UpdateCaption()
	{
		MarchBaseData marchBaseData = Data.Get<MarchBaseData>("march");
		// Supply marches get the garrisons title and all other directions get the marches title.
		if (marchBaseData.Direction == MarchDirection.Supply)
		{
			Caption = Language.CommandCenter_Dialog.Tab_Garrisons;
		}
		else
		{
			Caption = Language.CommandCenter_Dialog.Tab_Marches;
		}
	}

	protected abstract void AddBottomBorder();
}
