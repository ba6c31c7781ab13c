/*
 * Shows one sent reinforcement of a city. CreateControls builds a background with a scroll that
 * holds an info block and an army block for the ReinforceData stored under "reinforce", then adds
 * a send-back button and a bottom border. The virtual Add methods are layout hooks that subclasses
 * can override. The panel subscribes to the march manager's ReinforceChanged in CreateControls and
 * unsubscribes in Clean. It leaves with an alert once its reinforcement is removed.
 */
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;

public class CommandCenterReinforceDetailPanel : CaptionPanel
{
    protected override void CreateControls()
    {
        base.CreateControls();

        Caption = Language.CommandCenter_Dialog.SentReinforcements;

        DynamicControl bg = AddBackground();

        var reinforceData = Data.Get<ReinforceData>("reinforce");

        Scroll scroll = AddScrollAndInfoBlock(bg, reinforceData);

        AddScrollSpacing(scroll);

        var army = scroll.AddChild<ReinforceArmyBlock>(IoCSetup.Resolve<ReinforceArmyBlock>(reinforceData));

        var sendBackButton = AddSendBackButton(bg, army);

        // Sending back goes straight to MarchManager.ReturnReinforce with no confirmation dialog.
        // Closing the panel is left to ReinforceChangedHandler, which reacts to the Remove update.
        sendBackButton.Clicked += () =>
        {
            MarchManager.ReturnReinforce(Data.CityId, reinforceData.Key);
        };

        AddBackgroundBottomBorder(bg);

        CoreBase.Game.MarchManager.ReinforceChanged += ReinforceChangedHandler;
    }

    protected virtual DynamicControl AddBackground()
    {
        var bg = AddChild<BackgroundControl>(new BackgroundControl(16));
        bg.AddChild<SpacingControl>(new SpacingControl(0, 17));

        return bg;
    }

    protected virtual void AddScrollSpacing(DynamicControl layout)
    {
        layout.AddChild<SpacingControl>(new SpacingControl(1, 8));
    }

    protected virtual void AddBackgroundBottomBorder(DynamicControl bg)
    {
        bg.AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(12));
        bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(11));
    }

    protected virtual Scroll AddScrollAndInfoBlock(DynamicControl bg, ReinforceData reinforceData)
    {
        var scroll = bg.AddChild<Scroll>();
        scroll.AddChild<ReinforceInfoBlock>(IoCSetup.Resolve<ReinforceInfoBlock>(reinforceData));

        return scroll;
    }

    /// <summary>
    /// The base version ignores both parameters and appends the button to bg. The army block is
    /// passed in only for overrides.
    /// </summary>
    protected virtual ReinforceSendBackButton AddSendBackButton(DynamicControl bg, DynamicControl scroll)
    {
        return bg.AddChild<ReinforceSendBackButton>();
    }

    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.MarchManager.ReinforceChanged -= ReinforceChangedHandler;
    }

    /// <summary>
    /// Leaves only on a Remove update for this panel's city whose key list contains this
    /// reinforcement's key. Creates, updates and other reinforcements are ignored.
    /// </summary>
    private void ReinforceChangedHandler(UpdateTypes type, int cityId, List<string> list)
    {
        if (type != UpdateTypes.Remove)
            return;
        if (cityId != Data.CityId)
            return;
        var data = Data.Get<ReinforceData>("reinforce");
        if (!list.Contains(data.Key))
            return;
        PanelManager.BackWithAlert();
    }
}
