/*
 * Keeps the user's VIP status in step with server VIP events and raises Changed after each one.
 * The handler stores the incoming data, points and status, and starts a timer when the status is
 * active. It then plays a sound and opens a new-level dialog when an update raises the status id
 * or a tutorial is running.
 */
using Data;
using Braredex.Vikings;

public class
    VipStatusManager : BaseManager {

    public event ParameterHandler<VipStatusData> Changed;

    public VipStatusData statusTime {
        get { return User.VipStatusData; }
    }

    public VipStatusManager() {
        CoreBase.Server.VipStatus.Changed += VipStatusChangedHandler;
    }

    private void VipStatusChangedHandler( UpdateTypes type, VipStatusEventData data ) {
        var statusData = data != null ? data.VipStatusData : null;
        var state = false;
        // state is true only for an Update whose id is higher than the stored one, for example
        // stored 2 and incoming 3; it is computed before the stored data is replaced.
        if (type == UpdateTypes.Update && statusData != null && User.VipStatusData != null) {
            state = User.VipStatusData.Id < statusData.Id;
        }

        if (statusData != null) {
            User.VipStatusData = statusData;
            User.VipPoints = statusData.Points;
        }
        // A null payload sets the status to InActive but leaves the previous data and points in
        // place.
        User.VipStatus = statusData != null ? statusData.Status : VipStatusType.InActive;

        if (statusData != null && User.VipStatus == VipStatusType.Active) {
            AddTimer(User.VipStatusData);
        }

        if( Changed != null ) {
            Changed( User.VipStatusData );
        }
        
        if (state) {
            CreateDialog();
        }
        else if (TutorialManager.Instance.IsTutorialActive) {
            CreateDialog();
        }
    }

    private void CreateDialog() {
        SoundManager.Instance.PlaySoundByName( "level_up", string.Empty );
        var data = new PanelData();
        data.Set("isAnimation", true);
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<VipAccountNewLevelDialog>(), data, -1f);
    }    
}
