/*
 * Holds an AllianceSearchItemControl in a fixed-size slot, 768×212 by default, so the row can be
 * built and torn down on demand without losing its request-sent state. Enable creates the inner
 * row through IoCSetup from the stored data, and Disable cleans it and drops it. BlockSendRequest
 * stores the new state and forwards it when a row exists. CreateControls sets a top-left pivot and
 * enables at once.
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class AllianceSearchItemControlContainer : FixedSizeDynamicContent {
    private readonly AllianceData _allianceData;
    /// <summary>
    /// Kept here as well as in the row, so that a row rebuilt by Enable after Disable starts in the
    /// latest blocked state.
    /// </summary>
    private bool _alreadySendRequest;
    private AllianceSearchItemControl _allianceSearchItem;

    public AllianceSearchItemControlContainer(AllianceData allianceData, bool alreadySendRequest, int width = 768, int height = 212)
        : base(null, new Point(width, height)) {
        _allianceData = allianceData;
        _alreadySendRequest = alreadySendRequest;
    }

    /// <summary>
    /// Does nothing while a row exists, so repeated calls never add a second child.
    /// </summary>
    public void Enable() {
        if (_allianceSearchItem != null)
            return;
        _allianceSearchItem = this.AddChild<AllianceSearchItemControl>(IoCSetup.Resolve<AllianceSearchItemControl>(_allianceData, _alreadySendRequest));
    }

    /// <summary>
    /// Clean also removes the row's AllianceInfo subscription. A second call finds null and only
    /// clears the field again.
    /// </summary>
    public void Disable() {
        if (_allianceSearchItem != null) {
            _allianceSearchItem.Clean();
        }
        _allianceSearchItem = null;
     }

    /// <summary>
    /// With no live entry the new state is only stored, so a later Enable builds the entry with
    /// it.
    /// </summary>
    public void BlockSendRequest(bool block) {
        _alreadySendRequest = block;
        if (_allianceSearchItem == null)
            return;
        _allianceSearchItem.BlockSendRequest(block);
    }

    protected override void CreateControls() {
        base.CreateControls();
        UIWidget.pivot = UIWidget.Pivot.TopLeft;
        Enable();
    }
}
