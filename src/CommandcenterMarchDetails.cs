/*
 * Builds the detail view of one march, own or foreign. CreateControls first re-reads the march by
 * city and timer key and backs out if it is gone. It then lets the subclass prepare controls and
 * fills _scroll with one of three contents: a no-army notice when the march's values may not be
 * shown, army details with optional bonus details for non-support marches, or a resources block
 * for support marches. The watchtower level of the march's city decides whether foreign incoming
 * attacks get bonus details or a block linking to the watchtower. Removal of any march or foreign
 * march closes all panels.
 */
using Data;
using Braredex.Vikings.Server.API;
using UnityEngine;

public abstract class CommandCenterMarchDetails : MarchControl
{
    protected Scroll _scroll;
    private MarchDetailResources _marchDetailResources;

    protected CommandCenterMarchDetails(Data.MarchBaseData march)
            : base(march, "EmptyControlWithBackground")
    {
    }

    /// <summary>
    /// _scroll is never assigned in this class, so a subclass must set it by the time this returns;
    /// every branch below adds to it.
    /// </summary>
    protected abstract void PrepareControls();

    protected override void CreateControls()
    {
        base.CreateControls();

        IsFlexibleWidth = true;
        IsFlexibleHeight = true;

        Data.MarchBaseData data;
        if (IsMyMarch)
        {
            data = DataHelper.GetMarchData(Data.CityId, MarchBase.TimerKey);

        }
        else
        {
            data = DataHelper.GetForeignMarchData(Data.CityId, MarchBase.TimerKey);
        }

        // The march may have ended between opening and building. In that case PanelManager.Back is
        // called and nothing else is built.
        if (data == null)
        {
            PanelManager.Back();
            return;
        }

        PrepareControls();

        if (!DataHelper.CanShowMarchValue(MarchBase, 7))
        {
            var watchtower = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Watchtower, data.CityId);
            // Only a foreign incoming attack whose city's watchtower is below level 21 gets the
            // link block. Own marches and higher levels get the notice alone.
            bool goToWatchTower = DataHelper.IsIncomingAttackMarch(MarchBase.Type) && MarchBase as Data.ForeignMarchData != null &&
                                  watchtower.Level < 21;
            MarchDetailsNoArmy detailsNoArmy = IoCSetup.Resolve<MarchDetailsNoArmy>(goToWatchTower);
            _scroll.AddChild(detailsNoArmy);
            if (goToWatchTower)
            {
                _scroll.AddChild(new GoToBuildingBlock());
            }
        }
        else if (!DataHelper.IsSupportMarch(MarchBase.Type))
        {
            _scroll.AddChild(IoCSetup.Resolve<MarchDetailsArmy>(MarchBase));

            var watchRes = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Watchtower, data.CityId);
            AddAfterDetailsArmySpacing();
            // Own marches always get bonus details here. Foreign marches get them only when they
            // are incoming attacks and the watchtower is above 16. Example: a foreign attack at
            // level 17 shows details and, by the next check, no link block; at level 16 it shows
            // the link block instead.
            if (MarchBase as Data.ForeignMarchData == null
                || DataHelper.IsIncomingAttackMarch(MarchBase.Type) && watchRes.Level > 16)
            {
                _details = new ReportMailDetails(true) { IsExpanded = true };

                _scroll.AddChild(_details);

                _details.StateChanged += DetailsChangedHandler;

                _detailsInformation = _scroll.AddChild(IoCSetup.Resolve<ReportArmyDetailsInformation>(MarchBase));
                // Toggled once right after creation to match the expanded header.
                // DetailsChangedHandler toggles it again on every header change.
                _detailsInformation.Toggle();

                AddScrollSpacing();

                // With no bonuses, both header and body stay in the scroll but are hidden.
                if (!_detailsInformation.HasBonuses)
                {
                    _details.Visible = false;
                    _detailsInformation.Visible = false;
                }
            }

            if (DataHelper.IsIncomingAttackMarch(MarchBase.Type) && MarchBase as Data.ForeignMarchData != null &&
                watchRes.Level < 17)
            {
                _scroll.AddChild(new GoToBuildingBlock());
            }
        }
        else
        {
            _marchDetailResources = new MarchDetailResources(MarchBase);
            _scroll.AddChild(_marchDetailResources);
        }
    }


    protected virtual void AddAfterDetailsArmySpacing()
    {
        _scroll.AddChild(new VBorderSpacingControl(7));
    }

    protected virtual void AddScrollSpacing()
    {
        _scroll.AddChild(new VBorderSpacingControl(7));
    }

    private ReportMailDetails _details;
    private ReportArmyDetailsInformation _detailsInformation;

    /// <summary>
    /// Locks updates only if they are not already locked, and unlocks only what it locked, so a
    /// caller's lock survives. When the section is not Forward, the scroll jumps back to the top
    /// before it is refreshed.
    /// </summary>
    private void DetailsChangedHandler(bool visible)
    {
        var lockedUpdate = IsUpdateLocked;
        if (!lockedUpdate)
            LockUpdate();
        _detailsInformation.Toggle();

        if (!_detailsInformation.Forward)
            _scroll.ResetPosition(Vector2.zero);

        _scroll.Update();

        if (!lockedUpdate)
            LockUpdate(false);
    }

    protected override void MarchChanged(UpdateTypes type, int cityId, string key)
    {
        
        if (MarchBase == null)
            return;
        // Only the support branch creates _marchDetailResources. It is hidden once the march's
        // direction is an item or slots delivery.
        if (_marchDetailResources != null)
        {
            if (MarchBase.Direction == MarchDirection.ItemDelivery ||
                MarchBase.Direction == MarchDirection.SlotsDelivery)
            {
                _marchDetailResources.Visible = false;
            }
        }
        if (type != UpdateTypes.Remove)
            return;
        PanelManager.CloseAll();
    }

    /// <summary>
    /// Any Remove closes every panel, whatever cityId or key the event carries.
    /// </summary>
    protected override void ForeignMarchChanged(UpdateTypes type, int cityId, string key)
    {
        if (type != UpdateTypes.Remove)
            return;
        PanelManager.CloseAll();
    }
}
