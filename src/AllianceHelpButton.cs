/*
 * Map button that shows the user's alliance help request count and, when clicked, opens the
 * alliance help panel for the user's alliance. Three events share one refresh handler, which
 * recounts the requests, sets visibility and asks the common GUI to re-lay out the bottom-right
 * buttons.
 */
using EZData;

public class AllianceHelpButton : OutdoorMapControl {
    public Property<int> CountProperty {
        get { return _privateCountProperty; }
    }
    private readonly Property<int> _privateCountProperty = new Property<int>();

    public int Count {
        get { return CountProperty.GetValue(); }
        set { CountProperty.SetValue(value); }
    }

    public Property<bool> ClickEffectEnableProperty {
        get { return _privateClickEffectEnableProperty; }
    }
    private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();

    public bool ClickEffectEnable {
        get { return ClickEffectEnableProperty.GetValue(); }
        set { ClickEffectEnableProperty.SetValue(value); }
    }

    public void Click() {
        SoundManager.Instance.PlaySoundByName("click_base");

        var data = new PanelData();
        data.Set("allianceId", Core.Game.User.Alliance.Id);

        PanelManager.Instance.OpenPanel(typeof (AllianceHelpPanel), data);
    }

    public void ClickStart() {
        ClickEffectEnable = true;
    }

    public void ClickEnd() {
        ClickEffectEnable = false;
    }

    public override void Init() {
        base.Init();

        // Game start and view switches also trigger a refresh, because visibility depends on the
        // current view as well as on the count.
        Core.Game.AllianceManager.AllianceHelpRequestsChanged += RequestChangedHandler;
        Core.Game.GameStarted += RequestChangedHandler;
        ViewSwitcher.Instance.Changed += RequestChangedHandler;
    }

    private void RequestChangedHandler() {
        if (Core.Game.User == null) {
            return;
        }
        Count = Core.Game.User.AllianceHelpRequests.Count;
        // Visible only in the city view with at least one request. For example, 3 requests in any
        // other view give Count 3 but a hidden button.
        Visible = ViewSwitcher.Instance.CurrentViewType == GUILocationType.City && Count > 0;

        Ngui.gui.Common.UpdateRightBottomButtons();
    }

    private struct ScreenParam {
        public ScreenParam(int offset, int height) : this() {
            Offset = offset;
            Height = height;
        }

        public int Offset { get; private set; }
        public int Height { get; private set; }
    }
}
