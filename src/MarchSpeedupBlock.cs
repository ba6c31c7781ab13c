/*
 * Keeps a speedup panel in step with one march, found by city id and queue key. CreateControls
 * subscribes to march queue changes and alliance changes and loads the march at once; Clean has to
 * remove both handlers. Every queue change reloads the march, and if the march is gone the panel
 * goes back. UpdateProgressTime marks a returning march as reverse progress, and DirectionEvent
 * passes the direction to listeners on each load.
 */
using System;
using System.Collections.Generic;
using Data;
using EZData;
using Braredex.Vikings.Server.API;
using MarchDirection = Braredex.Vikings.Server.API.MarchDirection;

public class MarchSpeedupBlock : SpeedupBlock {
    /// <summary>
    /// This is a bindable flag, true while the march is returning.
    /// </summary>
    private readonly Property<bool> _privateProgressIsReverseProperty = new Property<bool>();

    public MarchSpeedupBlock() : base() {
    }

    public Property<bool> ProgressIsReverseProperty {
        get { return _privateProgressIsReverseProperty; }
    }

    public bool ProgressIsReverse {
        get { return ProgressIsReverseProperty.GetValue(); }
        set { ProgressIsReverseProperty.SetValue(value); }
    }

    protected override void CreateControls() {
        base.CreateControls();
        CoreBase.Game.MarchManager.QueueChanged += QueueChangedHandler;
        CoreBase.Game.AllianceManager.AllianceChanged += AllianceChangedHandler;
        UpdateData();
    }

    public override void Clean() {
        base.Clean();
        CoreBase.Game.MarchManager.QueueChanged -= QueueChangedHandler;
        CoreBase.Game.AllianceManager.AllianceChanged -= AllianceChangedHandler;
    }

    private void QueueChangedHandler(UpdateTypes type, int cityId, List<String> list) {
        UpdateData();
    }

    /// <summary>
    /// Only alliance removal matters here. With no march loaded the panel goes back; a march with
    /// an assault id closes all panels; any other march leaves the panel open.
    /// </summary>
    private void AllianceChangedHandler(UpdateTypes type) {
        if (type != UpdateTypes.Remove) {
            return;
        }
        var marchdata = _queueData as MarchData;
        if (marchdata == null) {
            PanelManager.Back();
            return;
        }
        if (String.IsNullOrEmpty(marchdata.AssaultId)) {
            return;
        }
        PanelManager.CloseAll();
    }
    
    private void UpdateData() {
        if (Data == null) {
            return;
        }
        MarchData data = DataHelper.GetMarchData(Data.CityId, Data.QueueKey);
        _queueData = data;
        if (_queueData == null) {
            PanelManager.Back();
            return;
        }
        Description = Language.City_Dialog.MarchIsPerformed;
        // The event fires on every reload, not only when the direction changes.
        if (DirectionEvent != null) {
            DirectionEvent(data.Direction);
        }
    }

    protected override void UpdateProgressTime() {
        if (_queueData == null) return;

        // The flag is set before the base update, so it matches the current direction when the
        // progress time is refreshed.
        ProgressIsReverse = (_queueData as MarchData).Direction == MarchDirection.Return;

        base.UpdateProgressTime();
    }

    public event ParameterHandler<MarchDirection> DirectionEvent;
}
