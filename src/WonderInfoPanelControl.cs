/*
 * Fills the info block for a kingdom's place-of-power location from the world-location data. It
 * shows the location image, the state text and the countdown, and, when a user holds the location,
 * that user's name, avatar, alliance name and alliance crest. CreateControls sets the static parts
 * once, while FrameUpdate re-reads the location state every frame to update the status text and
 * timer. The avatar and alliance buttons send server requests and subscribe one-shot handlers that
 * remove themselves and open the enemy player or enemy alliance panel. Clean drops the statistics
 * handler if its reply never came.
 */
using System;
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class WonderInfoPanelControl : DynamicControl
{
    /// <summary>
    /// The crest icon and form textures and the icon texture's original shader are captured at the
    /// end of CreateControls, and only when a user holds the location; otherwise they stay null.
    /// </summary>
    private UITexture _iconTexture;
    
    private UITexture _formTexture;
    
    /// <summary>
    /// Looked up by shader name in CreateControls; Shader.Find returns null if that shader is not
    /// included in the build.
    /// </summary>
    private Shader _lightShader;
    
    private Shader _normalShader;

    private readonly Property<string> _privateAllianceProperty = new Property<string>();
    
    public Property<string> AllianceProperty
    {
        get
        {
            return this._privateAllianceProperty;
        }
    }
    
    public string Alliance
    {
        get
        {
            return this.AllianceProperty.GetValue();
        }
        set
        {
            this.AllianceProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateKingNameProperty = new Property<string>();
    
    public Property<string> KingNameProperty
    {
        get
        {
            return this._privateKingNameProperty;
        }
    }
    
    public string KingName
    {
        get
        {
            return this.KingNameProperty.GetValue();
        }
        set
        {
            this.KingNameProperty.SetValue(value);
        }
    }

    private readonly Property<bool> _privateEnemyBgProperty = new Property<bool>();
    
    public Property<bool> EnemyBgProperty
    {
        get
        {
            return this._privateEnemyBgProperty;
        }
    }
    
    public bool EnemyBg
    {
        get
        {
            return this.EnemyBgProperty.GetValue();
        }
        set
        {
            this.EnemyBgProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateInfoProperty = new Property<string>();
    
    public Property<string> InfoProperty
    {
        get
        {
            return this._privateInfoProperty;
        }
    }
    
    public string Info
    {
        get
        {
            return this.InfoProperty.GetValue();
        }
        set
        {
            this.InfoProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateStatusProperty = new Property<string>();
    
    public Property<string> StatusProperty
    {
        get
        {
            return this._privateStatusProperty;
        }
    }
    
    public string Status
    {
        get
        {
            return this.StatusProperty.GetValue();
        }
        set
        {
            this.StatusProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateTimeTextProperty = new Property<string>();
    
    public Property<string> TimeTextProperty
    {
        get
        {
            return this._privateTimeTextProperty;
        }
    }
    
    public string TimeText
    {
        get
        {
            return this.TimeTextProperty.GetValue();
        }
        set
        {
            this.TimeTextProperty.SetValue(value);
        }
    }

    private readonly Property<bool> _privateTimerVisibleProperty = new Property<bool>();
    
    public Property<bool> TimerVisibleProperty
    {
        get
        {
            return this._privateTimerVisibleProperty;
        }
    }
    
    public bool TimerVisible
    {
        get
        {
            return this.TimerVisibleProperty.GetValue();
        }
        set
        {
            this.TimerVisibleProperty.SetValue(value);
        }
    }

    private readonly Property<Texture2D> _privateAvatarProperty = new Property<Texture2D>();
    
    public Property<Texture2D> AvatarProperty
    {
        get
        {
            return this._privateAvatarProperty;
        }
    }
    
    public Texture2D Avatar
    {
        get
        {
            return this.AvatarProperty.GetValue();
        }
        set
        {
            this.AvatarProperty.SetValue(value);
        }
    }

    private readonly Property<Texture2D> _privateIconTextureProperty = new Property<Texture2D>();
    
    public Property<Texture2D> IconTextureProperty
    {
        get
        {
            return this._privateIconTextureProperty;
        }
    }
    
    public Texture2D IconTexture
    {
        get
        {
            return this.IconTextureProperty.GetValue();
        }
        set
        {
            this.IconTextureProperty.SetValue(value);
        }
    }

    private readonly Property<Texture2D> _privateFormTextureProperty = new Property<Texture2D>();
    
    public Property<Texture2D> FormTextureProperty
    {
        get
        {
            return this._privateFormTextureProperty;
        }
    }
    
    public Texture2D FormTexture
    {
        get
        {
            return this.FormTextureProperty.GetValue();
        }
        set
        {
            this.FormTextureProperty.SetValue(value);
        }
    }

    private readonly Property<Vector3> _privateTimerPositionProperty = new Property<Vector3>();
    
    public Property<Vector3> TimerPositionProperty
    {
        get
        {
            return this._privateTimerPositionProperty;
        }
    }
    
    public Vector3 TimerPosition
    {
        get
        {
            return this.TimerPositionProperty.GetValue();
        }
        set
        {
            this.TimerPositionProperty.SetValue(value);
        }
    }

    private readonly Property<Texture2D> _privateLocationImageProperty = new Property<Texture2D>();
    
    public Property<Texture2D> LocationImageProperty
    {
        get
        {
            return this._privateLocationImageProperty;
        }
    }
    
    public Texture2D LocationImage
    {
        get
        {
            return this.LocationImageProperty.GetValue();
        }
        set
        {
            this.LocationImageProperty.SetValue(value);
        }
    }

    private readonly Property<bool> _privateTopElementsVisibleProperty = new Property<bool>();
    
    public Property<bool> TopElementsVisibleProperty
    {
        get
        {
            return this._privateTopElementsVisibleProperty;
        }
    }
    
    public bool TopElementsVisible
    {
        get
        {
            return this.TopElementsVisibleProperty.GetValue();
        }
        set
        {
            this.TopElementsVisibleProperty.SetValue(value);
        }
    }

    private readonly Property<bool> _privateAvatarEffectEnableProperty = new Property<bool>();
    
    public Property<bool> AvatarEffectEnableProperty
    {
        get
        {
            return this._privateAvatarEffectEnableProperty;
        }
    }
    
    public bool AvatarEffectEnable
    {
        get
        {
            return this.AvatarEffectEnableProperty.GetValue();
        }
        set
        {
            this.AvatarEffectEnableProperty.SetValue(value);
        }
    }

    private readonly Property<bool> _privateAllianceEffectEnableProperty = new Property<bool>();
    
    public Property<bool> AllianceEffectEnableProperty
    {
        get
        {
            return this._privateAllianceEffectEnableProperty;
        }
    }
    
    public bool AllianceEffectEnable
    {
        get
        {
            return this.AllianceEffectEnableProperty.GetValue();
        }
        set
        {
            this.AllianceEffectEnableProperty.SetValue(value);
        }
    }
    
    public WonderInfoPanelControl()
        : base("WorldWonder/WonderInfoBlock")
    {
        this.IsFlexibleHeight = true;
    }

    /// <summary>
    /// Relies on UserInLocation being non-null for its id. The reply arrives later through
    /// StatisticReceived.
    /// </summary>
    public void InfoBtnClick()
    {
        CoreBase.Game.EnemyManager.StatisticReceived -= StatisticReceived;
        CoreBase.Game.EnemyManager.StatisticReceived += StatisticReceived;
        CoreBase.Game.EnemyManager.RequestStatistic(this.UserInLocation.Id);
    }
    
    /// <summary>
    /// Ignored while a server command is pending or a panel is opening, so no request is sent
    /// during another transition.
    /// </summary>
    public void OnAllianceClick()
    {
        if (Server.BasePlugin.IsWaitCommand || PanelManager.Instance.IsPanelOpening)
        {
            return;
        }
        // Subscribed before the request so the reply cannot be missed. The handler removes itself
        // on its first call.
        CoreBase.Server.Alliance.AllianceInfo += this.EnemyAllianceInfoHandler;
        CoreBase.Game.AllianceManager.GetAllianceInfo(this.UserInLocation.Alliance.Id);
    }
    
    /// <summary>
    /// Each pair of press start and end methods toggles the highlight effect for the avatar and
    /// clan buttons.
    /// </summary>
    public void AvatarPressStart()
    {
        this.AvatarEffectEnable = true;
    }
    
    public void AvatarPressEnd()
    {
        this.AvatarEffectEnable = false;
    }

    public void ClanPressStart()
    {
        this.AllianceEffectEnable = true;
    }
    
    public void ClanPressEnd()
    {
        this.AllianceEffectEnable = false;
    }
    
    /// <summary>
    /// Looks up the crest icon widget by hierarchy path under the content node each time it is
    /// read. Subclasses with another prefab layout can override the path.
    /// </summary>
    protected virtual UITexture IconTexturePath
    {
        get
        {
            return this.ContentTransform.Find("Top/Container/AllianceIcon/IconTexture").GetComponent<UITexture>();
        }
    }

    protected virtual UITexture FormTexturePath
    {
        get
        {
            return this.ContentTransform.Find("Top/Container/AllianceIcon/FormTexture").GetComponent<UITexture>();
        }
    }

    /// <summary>
    /// Maps the location state to a colored NGUI label. Captured reuses the Open text and color,
    /// and a state with no case leaves the previous Status in place.
    /// </summary>
    protected virtual void SetStatusText()
    {
        var data = Data.WorldLocation.Data;
        switch (data.WonderState)
        {
            case WonderLocationState.Open:
                Status = "[24160b]" + Language.Locations_Dialog.Open + "[-]";
                break;
            case WonderLocationState.Siege:
                Status = "[8D0802]" + Language.Locations_Dialog.Siege + "[-]";
                break;
            case WonderLocationState.Captured:
                Status = "[24160b]" + Language.Locations_Dialog.Open + "[-]";
                break;
            case WonderLocationState.Protected:
                Status = "[4d730f]" + Language.Locations_Dialog.UnderProtection + "[-]";
                break;
        }
    }
    
    /// <summary>
    /// Places the timer at x 264 when the countdown shows and at x 345 when it is hidden, always at
    /// y -25.
    /// </summary>
    protected virtual void SetTimerPosition(bool tVisible)
    {
        TimerPosition = new Vector3(tVisible ? 264 : 345, -25);
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        
        Info = Language.PlaceOfPower_Title_Dialog.PlaceOfPowerMostImportantLocationInCenterOfEachKingdomLeaderOfAClanThatOwnsAPlaceOfPowerItIsKonung;
        
        // The kingdom is taken from the Z coordinate of the location's point.
        var wonder = DataHelper.GetWonderByKingdom(Data.WorldLocation.Data.Point.Z);
        
        SetImage(LocationImageProperty, wonder.Icon, false);
        
        // Without a holder, only the image and the info text are set, and the crest textures and
        // shaders are never captured.
        TopElementsVisible = UserInLocation != null;
        if (UserInLocation == null)
        {
            return;
        }
        
        KingName = DataHelper.GetUserName(UserInLocation);
        // Puts the alliance tag in brackets before the name; for example, tag ABC and name North
        // give [ABC] North.
        Alliance = "[" + UserInLocation.Alliance.Tag + "] " + UserInLocation.Alliance.Name;
        
        // Uses the enemy background when the viewer has no alliance or belongs to a different one
        // than the holder.
        EnemyBg = Data.User.Alliance == null || UserInLocation.Alliance.Id != Data.User.Alliance.Id;
        
        LoadArms();
        LoadAvatar();
        this._iconTexture = IconTexturePath;
        this._formTexture = FormTexturePath;
        _normalShader = _iconTexture.shader;
        _lightShader = Shader.Find("Unlit/Transparent Light Colored");
    }

    public override void Clean() 
    {
        base.Clean();
        // Removes the statistics handler in case a request from InfoBtnClick is still waiting for
        // its reply.
        CoreBase.Game.EnemyManager.StatisticReceived -= StatisticReceived;
    }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();
        SetStatusText();
        int timeSec = Data.WorldLocation.Data.StateTimeSeconds;
        
        // The timer shows only while the wonder is Protected or under Siege and time remains. For
        // example, Siege with 90 seconds places the timer at x 264 with text from
        // SecondsToString(90, " "), while Open hides it at x 345.
        bool v = HasProgress && timeSec > 0;
        SetTimerPosition(v);
        TimerVisible = v;
        if (TimerVisible)
        {
            // Text updates only while the timer is visible, so the last value stays behind a
            // hidden timer.
            TimeText = Helper.SecondsToString(timeSec, " ");
        }
    }

    private void LoadAvatar()
    {
        Helper.LoadUserAvatar(this.UserInLocation, AvatarProperty);
    }

    private void LoadArms()
    {
        var user = UserInLocation;
        if (user == null)
        {
            return;
        }
        // The alliance arms string holds four semicolon-separated fields: crest id, form id, color
        // id and arrow, which here must only be non-empty. Any other field count or an empty field
        // leaves the crest unset.
        var arms = user.Alliance.Gerb.Split(new [] {';'});
        if (arms.Length != 4)
        {
            return;
        }
        string gerbId = arms[0];
        string formId = arms[1];
        string iconColor = arms[2];
        string arrow = arms[3];

        if (gerbId.Length <= 0 || formId.Length <= 0 || iconColor.Length <= 0 || arrow.Length <= 0)
        {
            return;
        }
        // Dictionary keys are the stored ids plus one: arms 3;1;2;x look up crest 4, color 3 and
        // form 2 within that color. Convert.ToInt32 throws FormatException on non-numeric fields.
        string gerbAssetId = CoreBase.Game.Dictionary.AllianceCrestsIcons[Convert.ToInt32(gerbId) + 1].AssetId;
        SetImage(this.IconTextureProperty, gerbAssetId);

        CrestColor crestById = (CrestColor) CoreBase.Game.Dictionary.AllianceCrestsColors[Convert.ToInt32(iconColor) + 1];
        var assetId = crestById.Forms[Convert.ToInt32(formId) + 1].AssetId;
        
        SetImage(this.FormTextureProperty, assetId);
    }

    /// <summary>
    /// Unsubscribes first; InfoBtnClick removes it before adding, so repeated taps open one panel.
    /// </summary>
    private void StatisticReceived(UserStatistic v)
    {
        CoreBase.Game.EnemyManager.StatisticReceived -= StatisticReceived;
        PanelManager.ShowEnemyPlayerPanel(v, EnemyPlayerPanel.EnemyPlayerPanelTab.Info);
    }

    private void EnemyAllianceInfoHandler(AllianceData aInfo)
    {
        // Unsubscribes first so later alliance-info replies, including ones requested elsewhere,
        // do not open this panel again.
        CoreBase.Server.Alliance.AllianceInfo -= this.EnemyAllianceInfoHandler;

        // The panel reads the alliance data under the key alliance.
        PanelData panelData = new PanelData();
        panelData.Set("alliance", aInfo);
        PanelManager.Instance.OpenPanel(typeof(EnemyAlliancePanel), panelData, -1f);
        SoundManager.Instance.PlaySoundByName("alliance",string.Empty);
    }

    /// <summary>
    /// Null when nobody holds the location. CreateControls and LoadArms check this before reading
    /// the holder's fields.
    /// </summary>
    private UserData UserInLocation
    {
        get
        {
            return this.Data.WorldLocation.Data.User;
        }
    }

    /// <summary>
    /// True for the two states that carry a countdown. FrameUpdate combines it with a positive time
    /// to decide whether to show the timer.
    /// </summary>
    private bool HasProgress
    {
        get
        {
            return (Data.WorldLocation.Data.WonderState == WonderLocationState.Protected || Data.WorldLocation.Data.WonderState == WonderLocationState.Siege);
        }
    }
}
