/*
 * Drives the two-button block for a world location. On the player's own location, the main button
 * closes all panels and switches the GUI to the city, and the dignity button opens the dignity
 * selection panel. On creation the block requests the alliance wonder state once and listens for
 * location updates. Each reply stores a field that UpdateControls reads, then calls Update to
 * redraw. The dignity button appears only to the alliance leader viewing their own city while the
 * wonder belongs to their alliance. Clean removes both handlers.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class EnterCityButtonBlock : OneButtonBlock
{
    private Data.WonderStateData _wonderState;
    private DignityId _dignityId;
    private object _dignityLocation;
    private DignityId _dignityLocationId;

    private readonly Property<bool> _privateCenterButtonVisibleProperty = new Property<bool>();
    private readonly Property<Vector3> _privateCenterBtnPositionProperty = new Property<Vector3>();
    private readonly Property<bool> _privateDignityVisibleProperty = new Property<bool>();
    private readonly Property<bool> _privateDignityButtonEnabledProperty = new Property<bool>();
    private readonly Property<string> _privateDignityTextProperty = new Property<string>();

    public EnterCityButtonBlock()
        : base("World/TwoButtonBlock")
    { }

    public Property<bool> CenterButtonVisibleProperty { get { return _privateCenterButtonVisibleProperty; } }

    public bool CenterButtonVisible { get { return CenterButtonVisibleProperty.GetValue(); } set { CenterButtonVisibleProperty.SetValue(value); } }

    public Property<Vector3> CenterBtnPositionProperty
    {
        get { return _privateCenterBtnPositionProperty; }
    }

    public Vector3 CenterBtnPosition { get { return CenterBtnPositionProperty.GetValue(); } set { CenterBtnPositionProperty.SetValue(value); } }

    public Property<bool> DignityVisibleProperty
    {
        get { return _privateDignityVisibleProperty; }
    }

    public bool DignityVisible { get { return DignityVisibleProperty.GetValue(); } set { DignityVisibleProperty.SetValue(value); } }

    public Property<bool> DignityButtonEnabledProperty
    {
        get { return _privateDignityButtonEnabledProperty; }
    }

    public bool DignityButtonEnabled { get { return DignityButtonEnabledProperty.GetValue(); } set { DignityButtonEnabledProperty.SetValue(value); } }

    public Property<string> DignityTextProperty
    {
        get { return _privateDignityTextProperty; }
    }

    public string DignityText { get { return DignityTextProperty.GetValue(); } set { DignityTextProperty.SetValue(value); } }

    public void DignityClick()
    {
        PanelManager.ShowDignitySelectPanel(Data.WorldLocation.Data.User);
    }

    public override void ButtonClick()
    {
        PanelManager.CloseAll();
        CoreBase.GuiManager.ChangeLocation(GUILocationType.City);
    }

    protected virtual Vector3 BtnPositionLeft { get { return new Vector3(-139, -38, 0); } }

    protected virtual Vector3 BtnPositionCenter { get { return new Vector3(0, -38, 0); } }

    protected override void UpdateControls()
    {
        var location = Data.WorldLocation.Data;
        // The dignity id is reloaded from the location only when the shown location object or its
        // DignityId changes, so an id set by LocationReceivedHandler survives later redraws of the
        // same location.
        if (!ReferenceEquals(location, _dignityLocation) || location.DignityId != _dignityLocationId)
        {
            _dignityLocation = location;
            _dignityLocationId = location.DignityId;
            _dignityId = location.DignityId;
        }

        base.UpdateControls();

        Data.WorldLocationData dataWorldLocation = Data.WorldLocation;
        Visible = dataWorldLocation.IsMyLocation;
        // Visible is false for locations the player does not own, and in that case the button
        // label is left as it was.
        if (Visible) Text = Language.Common.Review;

        DignityVisible = HasDignityMechanics;
        // When the dignity button shows, the main button moves to the left slot (x -139) instead
        // of the center (x 0); both slots sit at y -38.
        CenterBtnPosition = HasDignityMechanics ? BtnPositionLeft : BtnPositionCenter;
        // The button is enabled only after the wonder state has arrived, while the wonder is
        // neither destroyed nor in process, and when the location's dignity is the alliance
        // wonder.
        DignityButtonEnabled = _wonderState != null
                               && _wonderState.State != WonderLocationState.Destroyed
                               && _wonderState.State != WonderLocationState.InProcess
                               && _dignityId == DignityId.AllianceWonder;
    }

    private void GetWonderData()
    {
        // The handler is attached before the request is sent so the reply cannot arrive unhandled.
        // The wonder is requested by the Z of the location's point.
        CoreBase.Server.Alliance.UpdateWonderState += WonderStateRecieveHandler;
        CoreBase.Server.Alliance.RequestWonderState((Data.WorldLocation).Point.Z);
    }

    private void WonderStateRecieveHandler(Data.WonderStateData state)
    {
        // Detaching on the first reply means the wonder state is loaded once per created block.
        CoreBase.Server.Alliance.UpdateWonderState -= WonderStateRecieveHandler;

        _wonderState = state;
        Update();
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        CenterButtonVisible = true;
        DignityText = Language.Common.Title;

        GetWonderData();
        CoreBase.Game.KingdomManager.LocationReceived += LocationReceivedHandler;
    }

    private void LocationReceivedHandler(Data.LocationData v)
    {
        if (Data == null)
        {
            return;
        }

        // Updates for other users' locations are ignored. An update with no user passes this check
        // and is applied.
        if (v.User != null && Data.WorldLocation.Data.User.Id != v.User.Id)
        {
            return;
        }
        _dignityId = v.DignityId;
        Update();
    }

    public override void Clean()
    {
        base.Clean();

        CoreBase.Game.KingdomManager.LocationReceived -= LocationReceivedHandler;
        // The wonder handler is removed here too, which covers a block cleaned up before its
        // wonder reply arrived.
        CoreBase.Server.Alliance.UpdateWonderState -= WonderStateRecieveHandler;
    }

    protected bool HasDignityMechanics
    {
        get
        {
            return Data.WorldLocation.Data.Type == LocationType.City
                   && Data.WorldLocation.IsMyLocation
                   && CoreBase.Game.User.Alliance != null
                   && _wonderState != null
                   && CoreBase.Game.User.Alliance.Id == _wonderState.AllianceId
                   && CoreBase.Game.User.Alliance.Leader.Id == CoreBase.Game.User.Id;
        }
    }
}
