/*
 * Shows one reinforcement stationed with a city or among wonder defenders, using the ReinforceData
 * and flags stored in Data. "withTop" adds a top block. "showHero" chooses between a full
 * info-and-army layout with a send-back button and a units-only layout without one.
 * "isWonderPanel" limits who may send back and decides which server call does it. The panel
 * subscribes to ReinforceChanged on creation, unsubscribes in Clean, and leaves with an alert once
 * its reinforcement is removed.
 */
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;

public class EmbassyReinforceDetailPanel : CaptionPanel
{
    protected override void CreateControls()
    {
        base.CreateControls();

        Caption = Language.Embassy_Dialog.Connected_Win_Name;
        var reinforce = Data.Get<ReinforceData>("reinforce");
        DynamicControl bg = AddBackgroundControl();
        AddTopBorder(bg);

        if (Data.Get<bool>("withTop"))
        {
            AddTopBlock(bg, reinforce);
        }

        Scroll scroll = bg.AddChild<Scroll>();

        AddScrollSpacing(scroll);

        if (!Data.Get<bool>("showHero"))
        {
            AddWithoutHeroBlocks(bg, scroll, reinforce);
        }
        else
        {
            var army = AddWithHeroBlocks(bg, scroll, reinforce);

            // The button appears outside a wonder panel. On a wonder panel it appears only when
            // the reinforcement belongs to the current user or the user is the alliance Leader.
            if (!Data.Get<bool>("isWonderPanel") || (Data.Get<bool>("isWonderPanel") && (reinforce.User.Id == CoreBase.Game.User.Id || CoreBase.Game.User.AllianceRole == AllianceMemberRoleType.Leader)))
            {
                var sendBackButton = AddSendBackButton(bg, army);
                sendBackButton.Clicked += () =>
                {
                    // Yes runs SendBack; No only calls PanelManager.Back, which closes the dialog.
                    PanelManager.OpenAlertDialog(Language.Message.Attention, string.Format(Language.Message.YouSureYouWantToRefuseFromReinforcementsOfJarlNAndSendHisForcesBack, reinforce.User.Name), SendBack, Language.Common.Yes, PanelManager.Back, Language.Common.Noo);
                };     
            }
        }


        AddBottomSpacing(bg);

        CoreBase.Game.MarchManager.ReinforceChanged += ReinforceChangedHandler;
    }

    protected virtual void AddTopBorder(DynamicControl bg)
    {
        bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(16));
    }

    /// <summary>
    /// Empty hook: the base panel adds nothing even when withTop is set.
    /// </summary>
    protected virtual void AddTopBlock(DynamicControl bg, ReinforceData reinforce)
    {

    }

    protected virtual DynamicControl AddBackgroundControl()
    {
        var bg = AddChild<BackgroundControl>(new BackgroundControl(16));
        return bg;
    }

    protected virtual void AddScrollSpacing(DynamicControl scroll)
    {
        scroll.AddChild<SpacingControl>(new SpacingControl(0, 5));
    }

    protected virtual DynamicControl AddWithHeroBlocks(DynamicControl bg, Scroll scroll, ReinforceData reinforce)
    {
        scroll.AddChild<ReinforceInfoBlock>(IoCSetup.Resolve<ReinforceInfoBlock>(reinforce));

        scroll.AddChild<SpacingControl>(new SpacingControl(1, 8));

        var army = scroll.AddChild<ReinforceArmyBlock>(IoCSetup.Resolve<ReinforceArmyBlock>(reinforce));
        return army;
    }

    protected virtual void AddWithoutHeroBlocks(DynamicControl bg, Scroll scroll, ReinforceData reinforce)
    {
        scroll.AddChild<ReinforceArmyUnitsBlock>(new ReinforceArmyUnitsBlock(reinforce));
    }

    protected virtual EmbassySendBackButton AddSendBackButton(DynamicControl bg, DynamicControl scroll)
    {
        return bg.AddChild<EmbassySendBackButton>();
    }

    protected virtual void AddBottomSpacing(DynamicControl bg)
    {
        bg.AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(12));
        bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(11));
    }

    /// <summary>
    /// A Leader removing another user's wonder defender uses RemoveOtherWonderDefender. A user's
    /// own defender, or any defender when the user is not Leader, goes through
    /// RemoveWonderDefender. Outside the wonder panel, the reinforcement is returned by city and
    /// key.
    /// </summary>
    private void SendBack()
    {
        var reinforce = Data.Get<ReinforceData>("reinforce");

        if (Data.Get<bool>("isWonderPanel"))
        {
            if (reinforce.User.Id != CoreBase.Game.User.Id && CoreBase.Game.User.AllianceRole == AllianceMemberRoleType.Leader)
                CoreBase.Server.Alliance.RemoveOtherWonderDefender(reinforce.ReinforceId);
            else
                CoreBase.Server.Alliance.RemoveWonderDefender(reinforce.ReinforceId);
        }
        else
            CoreBase.Server.March.ReturnDefence(Data.CityId, reinforce.Key);

        // Two Backs: the first matches the one the No button uses to close the dialog, and the
        // second leaves this panel.
        PanelManager.Back();
        PanelManager.Back();
    }

    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.MarchManager.ReinforceChanged -= ReinforceChangedHandler;
    }

    /// <summary>
    /// Only a Remove for this city whose list includes this reinforcement's key closes the panel.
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
