/*
 * Player menu opened from a chat line, exposing its texts, textures, positions and press-effect
 * flags as EZData properties for the prefab's bindings. The constructor takes the chat record from
 * panel data, and CreateControls fills the fixed labels, loads the avatar, follows name changes
 * and requests the author's statistics. When the statistics arrive and the author belongs to an
 * alliance, alliance info is requested. The alliance name is filled in from that response, and the
 * crest is shown once the author is found among its members. Blacklist, mail and info actions wait
 * for those statistics, and copy-name writes the author's name into the chat input field.
 */
using System;
using Data;
using UnityEngine;

public class ChatPlayerInformationBlock : DynamicControl
{
    /// <summary>
    /// Read from the ChatData key of the panel data; every label and the statistics request come
    /// from this record.
    /// </summary>
    protected ChatData _chatData;
    /// <summary>
    /// Null until InfoGetted runs; the blacklist, message and player info actions do nothing while
    /// it is null.
    /// </summary>
    private UserStatistic _statistic;
    /// <summary>
    /// Set by AllianceGetted and 0 until then; OpenAlliance requests info for whatever id it holds.
    /// </summary>
    private int _allianceId;
    /// <summary>
    /// Each EZData property below backs one public pair: an XProperty getter for binding and a
    /// plain X accessor that reads and writes its value.
    /// </summary>
    private readonly EZData.Property<string> _privateCloseTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privatePlayerNameProperty = new EZData.Property<string>();
    private readonly EZData.Property<bool> _privateAllianceVisibilityProperty = new EZData.Property<bool>();
    private readonly EZData.Property<string> _privateAllianceTitleProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateAllianceNameProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateCopyTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateSendMessageTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateBlackListTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<Texture2D> _privateIconProperty = new EZData.Property<Texture2D>();
    private readonly EZData.Property<Texture2D> _privateAvatarProperty = new EZData.Property<Texture2D>();
    private readonly EZData.Property<Texture2D> _privateFormTextureProperty = new EZData.Property<Texture2D>();
    private readonly EZData.Property<bool> _privateClickNameEffectEnableProperty = new EZData.Property<bool>();
    private readonly EZData.Property<bool> _privateClickMessageEffectEnableProperty = new EZData.Property<bool>();
    private readonly EZData.Property<bool> _privateClickEffectEnableProperty = new EZData.Property<bool>();
    private readonly EZData.Property<bool> _privateClickBlackListEffectEnableProperty = new EZData.Property<bool>();
    private readonly EZData.Property<string> _privateKingdomNameProperty = new EZData.Property<string>();
    private readonly EZData.Property<Vector3> _privateIconPositionProperty = new EZData.Property<Vector3>();
    private readonly EZData.Property<Vector3> _privateLabelsPositionProperty = new EZData.Property<Vector3>();
    private readonly EZData.Property<string> _privateAllianceLabelProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateKingdomLabelProperty = new EZData.Property<string>();
    public ChatPlayerInformationBlock(PanelData data) : base("ChatPanel/ChatPlayerMenu")
    {
        _chatData = data.Get<ChatData>("ChatData");
    }

    public EZData.Property<string> CloseTextProperty
    {
        get { return this._privateCloseTextProperty; }
    }

    public string CloseText
    {
        get { return this.CloseTextProperty.GetValue(); }
        set { this.CloseTextProperty.SetValue(value); }
    }

    public EZData.Property<string> PlayerNameProperty
    {
        get { return this._privatePlayerNameProperty; }
    }

    public string PlayerName
    {
        get { return this.PlayerNameProperty.GetValue(); }
        set { this.PlayerNameProperty.SetValue(value); }
    }

    public EZData.Property<bool> AllianceVisibilityProperty
    {
        get { return this._privateAllianceVisibilityProperty; }
    }

    public bool AllianceVisibility
    {
        get { return this.AllianceVisibilityProperty.GetValue(); }
        set { this.AllianceVisibilityProperty.SetValue(value); }
    }

    public EZData.Property<string> AllianceTitleProperty
    {
        get { return this._privateAllianceTitleProperty; }
    }

    public string AllianceTitle
    {
        get { return this.AllianceTitleProperty.GetValue(); }
        set { this.AllianceTitleProperty.SetValue(value); }
    }

    public EZData.Property<string> AllianceNameProperty
    {
        get { return this._privateAllianceNameProperty; }
    }

    public string AllianceName
    {
        get { return this.AllianceNameProperty.GetValue(); }
        set { this.AllianceNameProperty.SetValue(value); }
    }

    public EZData.Property<string> CopyTextProperty
    {
        get { return this._privateCopyTextProperty; }
    }

    public string CopyText
    {
        get { return this.CopyTextProperty.GetValue(); }
        set { this.CopyTextProperty.SetValue(value); }
    }

    public EZData.Property<string> SendMessageTextProperty
    {
        get { return this._privateSendMessageTextProperty; }
    }

    public string SendMessageText
    {
        get { return this.SendMessageTextProperty.GetValue(); }
        set { this.SendMessageTextProperty.SetValue(value); }
    }

    public EZData.Property<string> BlackListTextProperty
    {
        get { return this._privateBlackListTextProperty; }
    }

    public string BlackListText
    {
        get { return this.BlackListTextProperty.GetValue(); }
        set { this.BlackListTextProperty.SetValue(value); }
    }

    public EZData.Property<Texture2D> IconProperty
    {
        get { return this._privateIconProperty; }
    }

    public Texture2D Icon
    {
        get { return this.IconProperty.GetValue(); }
        set { this.IconProperty.SetValue(value); }
    }

    public EZData.Property<Texture2D> AvatarProperty
    {
        get { return this._privateAvatarProperty; }
    }

    public Texture2D Avatar
    {
        get { return this.AvatarProperty.GetValue(); }
        set { this.AvatarProperty.SetValue(value); }
    }

    public EZData.Property<Texture2D> FormTextureProperty
    {
        get { return this._privateFormTextureProperty; }
    }

    public Texture2D FormTexture
    {
        get { return this.FormTextureProperty.GetValue(); }
        set { this.FormTextureProperty.SetValue(value); }
    }

    public EZData.Property<bool> ClickNameEffectEnableProperty
    {
        get { return this._privateClickNameEffectEnableProperty; }
    }

    public bool ClickNameEffectEnable
    {
        get { return this.ClickNameEffectEnableProperty.GetValue(); }
        set { this.ClickNameEffectEnableProperty.SetValue(value); }
    }

    public EZData.Property<bool> ClickMessageEffectEnableProperty
    {
        get { return this._privateClickMessageEffectEnableProperty; }
    }

    public bool ClickMessageEffectEnable
    {
        get { return this.ClickMessageEffectEnableProperty.GetValue(); }
        set { this.ClickMessageEffectEnableProperty.SetValue(value); }
    }

    public EZData.Property<bool> ClickEffectEnableProperty
    {
        get { return this._privateClickEffectEnableProperty; }
    }

    public bool ClickEffectEnable
    {
        get { return this.ClickEffectEnableProperty.GetValue(); }
        set { this.ClickEffectEnableProperty.SetValue(value); }
    }

    public EZData.Property<bool> ClickBlackListEffectEnableProperty
    {
        get { return this._privateClickBlackListEffectEnableProperty; }
    }

    public bool ClickBlackListEffectEnable
    {
        get { return this.ClickBlackListEffectEnableProperty.GetValue(); }
        set { this.ClickBlackListEffectEnableProperty.SetValue(value); }
    }

    public EZData.Property<string> KingdomNameProperty
    {
        get { return this._privateKingdomNameProperty; }
    }

    public string KingdomName
    {
        get { return this.KingdomNameProperty.GetValue(); }
        set { this.KingdomNameProperty.SetValue(value); }
    }

    public EZData.Property<Vector3> IconPositionProperty
    {
        get { return this._privateIconPositionProperty; }
    }

    public Vector3 IconPosition
    {
        get { return this.IconPositionProperty.GetValue(); }
        set { this.IconPositionProperty.SetValue(value); }
    }

    public EZData.Property<Vector3> LabelsPositionProperty
    {
        get { return this._privateLabelsPositionProperty; }
    }

    public Vector3 LabelsPosition
    {
        get { return this.LabelsPositionProperty.GetValue(); }
        set { this.LabelsPositionProperty.SetValue(value); }
    }

    public EZData.Property<string> AllianceLabelProperty
    {
        get { return this._privateAllianceLabelProperty; }
    }

    public string AllianceLabel
    {
        get { return this.AllianceLabelProperty.GetValue(); }
        set { this.AllianceLabelProperty.SetValue(value); }
    }

    public EZData.Property<string> KingdomLabelProperty
    {
        get { return this._privateKingdomLabelProperty; }
    }

    public string KingdomLabel
    {
        get { return this.KingdomLabelProperty.GetValue(); }
        set { this.KingdomLabelProperty.SetValue(value); }
    }

    /// <summary>
    /// Plays the close sound and returns to the previous panel; SendMessage also calls this before
    /// opening the mail tab.
    /// </summary>
    public void Close()
    {
        SoundManager.Instance.PlaySoundByName("window_close");
        PanelManager.Back();
    }

    /// <summary>
    /// Removes every server and name-update subscription this block may have made, so responses
    /// arriving after cleanup no longer reach it.
    /// </summary>
    public override void Clean()
    {
        base.Clean();
        CoreBase.Server.Enemy.UserStatisticReceivedEvent -= InfoGetted;
        CoreBase.Server.Alliance.AllianceInfo -= AllianceGetted;
        CoreBase.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;
        CoreBase.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;
        _chatData.NameUpdateEvent -= ChatDataOnNameUpdateEvent;
    }

    /// <summary>
    /// This and the other Press pairs set a flag on press and clear it on release, driving the
    /// bound press effect.
    /// </summary>
    public void PressStart()
    {
        ClickEffectEnable = true;
    }

    public void PressEnd()
    {
        ClickEffectEnable = false;
    }

    /// <summary>
    /// Opens the blacklist dialog for the statistics user, so it only acts after InfoGetted has
    /// stored them.
    /// </summary>
    public void AddToBlackList()
    {
        if (_statistic == null)
        {
            return;
        }

        PanelManager.OpenAddBlacklistUserDialog(_statistic.User);
    }

    /// <summary>
    /// Closes this menu first, then opens the enemy player panel on its Mail tab.
    /// </summary>
    public void SendMessage()
    {
        if (_statistic == null)
        {
            return;
        }

        Close();
        PanelManager.ShowEnemyPlayerPanel(_statistic, EnemyPlayerPanel.EnemyPlayerPanelTab.Mail);
    }

    public void OpenPlayerInfo()
    {
        if (_statistic == null)
        {
            return;
        }

        PanelManager.ShowEnemyPlayerPanel(_statistic, EnemyPlayerPanel.EnemyPlayerPanelTab.Info);
    }

    /// <summary>
    /// Reads the chat input control and record that BaseMessage stored under ChatContoll and
    /// ChatData. It inserts first and last name joined by a space and trimmed, so a missing last
    /// name leaves no trailing space, then goes back to the previous panel.
    /// </summary>
    public void CopyName()
    {
        ChatInputFieldControl controll = Data.Get<ChatInputFieldControl>("ChatContoll");
        ChatData chatData = Data.Get<ChatData>("ChatData");
        UIInputEx UIInput = controll.Instance.gameObject.GetComponentInChildren<UIInputEx>();
        UIInput.OnSelectEvent();
        var name = chatData.FirstName + " " + chatData.LastName;
        UIInput.InsertWithSpacing(name.Trim(), true, true);
        UIInput.OnSelectEvent();
        PanelManager.Back();
    }

    public void PressNameStart()
    {
        ClickNameEffectEnable = true;
    }

    public void PressNameEnd()
    {
        ClickNameEffectEnable = false;
    }

    public void PressMessageStart()
    {
        ClickMessageEffectEnable = true;
    }

    public void PressMessageEnd()
    {
        ClickMessageEffectEnable = false;
    }

    public void PressBlackListStart()
    {
        ClickBlackListEffectEnable = true;
    }

    public void PressBlackListEnd()
    {
        ClickBlackListEffectEnable = false;
    }

    /// <summary>
    /// KingdomsById must contain the author's KingdomId. The alliance block starts hidden until
    /// AllianceGetted finds the author among the members. The statistics request starts the chain
    /// of InfoGetted, then AllianceGetted.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();
        CloseText = Language.Common.Close;
        PlayerName = _chatData.FirstName;
        KingdomName = CoreBase.Game.KingdomManager.KingdomsById[_chatData.KingdomId].Name;
        KingdomLabel = Language.Common.Kingdom;
        _chatData.NameUpdateEvent += ChatDataOnNameUpdateEvent;
        AllianceVisibility = false;
        CopyText = Language.Chat_Dialog.CopyName;
        SendMessageText = Language.Chat_Dialog.SendMessage;
        BlackListText = Language.Chat_Dialog.ToBlackList;
        InitAvatar();
        CoreBase.Server.Enemy.RequestUserStatistic(_chatData.UserId);
        CoreBase.Server.Enemy.UserStatisticReceivedEvent += InfoGetted;
    }

    /// <summary>
    /// Loads the author's photo into AvatarProperty; derived classes may override where the avatar
    /// comes from.
    /// </summary>
    protected virtual void InitAvatar()
    {
        Helper.LoadUserAvatar(_chatData.Photo, AvatarProperty);
    }

    private void ChatDataOnNameUpdateEvent()
    {
        PlayerName = _chatData.FirstName;
    }

    /// <summary>
    /// Stores the statistics and unsubscribes so later statistics events are ignored. An alliance
    /// Id of 0 means no alliance, so no alliance info is requested and the alliance block stays
    /// hidden.
    /// </summary>
    private void InfoGetted(UserStatistic statistic)
    {
        _statistic = statistic;
        CoreBase.Server.Enemy.UserStatisticReceivedEvent -= InfoGetted;
        if (statistic.User.Alliance.Id != 0)
        {
            AllianceTitle = Language.Mail_Dialog.Alliance;
            CoreBase.Server.Alliance.AllianceInfo += AllianceGetted;
            CoreBase.Game.AllianceManager.GetAllianceInfo(statistic.User.Alliance.Id);
        }
    }

    /// <summary>
    /// Removing before adding keeps repeated taps from stacking handlers.
    /// </summary>
    public void OpenAlliance()
    {
        CoreBase.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;
        CoreBase.Server.Alliance.AllianceInfo += EnemyAllianceInfoHandler;
        CoreBase.Game.AllianceManager.GetAllianceInfo(_allianceId);
    }

    /// <summary>
    /// Fills the alliance name, label and id for the received data, but shows the alliance block
    /// and crest only when the chat author is a member. The Gerb string is split on ';' and needs
    /// at least 4 fields. Field 0 selects the crest icon, field 1 the form and field 2 the colour,
    /// each looked up at its number plus one. For "2;0;5;x" the icon key is 3, the colour key 6 and
    /// the form key within that colour 1.
    /// </summary>
    private void AllianceGetted(AllianceData data)
    {
        SetAllianceName(data);
        AllianceLabel = Language.Common.Alliance + ":";
        _allianceId = data.Id;
        foreach (var member in data.Members.List)
        {
            if (member.User.Id == _chatData.UserId)
            {
                AllianceVisibility = true;
                string[] arr = data.Gerb.Split(new char[] { ';' });

                if (arr.Length < 4)
                {
                    return;
                }

                string formType = arr[1];
                string colorType = arr[2];
                string crestIconAssetId =
                    CoreBase.Game.Dictionary.AllianceCrestsIcons[Convert.ToInt32(arr[0]) + 1]
                        .AssetId;
                SetImage(IconProperty, crestIconAssetId, false);
                CrestColor crestColorId =
                    (CrestColor)CoreBase.Game.Dictionary.AllianceCrestsColors[Convert.ToInt32(colorType) + 1];
                string crestFormAssetId = crestColorId.Forms[Convert.ToInt32(formType) + 1].AssetId;
                SetImage(FormTextureProperty, crestFormAssetId, false);
            }
        }

        // Unsubscribes after the member scan so further alliance info events are not handled here.
        CoreBase.Server.Alliance.AllianceInfo -= AllianceGetted;
    }

    /// <summary>
    /// The received data is not used. After unsubscribing so the panel opens only once, it opens
    /// with the id saved by AllianceGetted.
    /// </summary>
    private void EnemyAllianceInfoHandler(AllianceData allianceData)
    {
        CoreBase.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;
        var data = new PanelData();
        data.Set("allianceId", _allianceId);
        PanelManager.Instance.OpenPanel(typeof(EnemyAlliancePanel), data);
        SoundManager.Instance.PlaySoundByName("alliance", string.Empty);
    }

    /// <summary>
    /// Derived classes may override how the alliance name is shown.
    /// </summary>
    protected virtual void SetAllianceName(AllianceData data)
    {
        AllianceName = data.Name;
    }
}
