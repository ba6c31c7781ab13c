using EZData;

/// <summary>
/// Alliance wall message control.
/// </summary>
public class AllianceWallMessageControl : ControlWithAvatar
{
    #region Fields
    
    private readonly int _allianceId;

    protected readonly Data.AllianceWallMessageData _messageData;

    #endregion

    #region Constructors

    public AllianceWallMessageControl(int allianceId, Data.AllianceWallMessageData messageData) : base("AlliancePanel/AllianceWallMessageControl")
    {
        _allianceId = allianceId;
        _messageData = messageData;
    }

    #endregion

    #region Events

    /// <summary>
    /// Raised with the new checked state and the message key whenever the checkbox toggles.
    /// </summary>
    public event Parameter2Handler<bool, string> Clicked;
    /// <summary>
    /// Raised with the message key after the user confirms the deletion of a single message.
    /// </summary>
    public event ParameterHandler<string> RemoveClicked;

    #endregion

    #region Properties
    private readonly Property<string> _privateMessageAuthorProperty = new Property<string>();
    #endregion

    #region Properties
    private readonly Property<string> _privateMessageProperty = new Property<string>();
    #endregion

    #region Properties
    private readonly Property<bool> _privateCheckboxEnableProperty = new Property<bool>();
    #endregion

    #region Properties
    private readonly Property<bool> _privateRemoveButtonEnableProperty = new Property<bool>();
    #endregion

    #region Properties
    private readonly Property<UnityEngine.Vector3> _privateIconBlockPositionProperty = new Property<UnityEngine.Vector3>();
    #endregion

    #region Properties
    private readonly Property<string> _privateMessageDateProperty = new Property<string>();
    #endregion

    #region Properties
    private readonly Property<int> _privateMessageWidthProperty = new Property<int>();
    #endregion

    #region Properties
    private readonly Property<UnityEngine.Vector3> _privateMessagePositionProperty = new Property<UnityEngine.Vector3>();
    #endregion

    #region Properties
    private readonly Property<bool> _privateCheckedProperty = new Property<bool>();
    #endregion

    #region Properties
    private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();
    #endregion

    #region Properties

    /// <summary>
    /// Gets the message author property.
    /// </summary>
    /// <value>
    /// The message author property.
    /// </value>
    public Property<string> MessageAuthorProperty { get { return this._privateMessageAuthorProperty; } }

    /// <summary>
    /// Sets and gets the message author. 
    /// Uses MessageAuthorProperty for storage.
    /// </summary>
    /// <value>
    /// The message author.
    /// </value>
    public string MessageAuthor { get { return this.MessageAuthorProperty.GetValue(); } set { this.MessageAuthorProperty.SetValue(value); } }

    /// <summary>
    /// Gets the message property.
    /// </summary>
    /// <value>
    /// The message property.
    /// </value>
    public Property<string> MessageProperty { get { return this._privateMessageProperty; } }

    /// <summary>
    /// Sets and gets the message. 
    /// Uses MessageProperty for storage.
    /// </summary>
    /// <value>
    /// The message.
    /// </value>
    public string Message { get { return this.MessageProperty.GetValue(); } set { this.MessageProperty.SetValue(value); } }

    /// <summary>
    /// Gets the checkbox enable property.
    /// </summary>
    /// <value>
    /// The checkbox enable property.
    /// </value>
    public Property<bool> CheckboxEnableProperty { get { return this._privateCheckboxEnableProperty; } }

    /// <summary>
    /// Sets and gets the checkbox enable. 
    /// Uses CheckboxEnableProperty for storage.
    /// </summary>
    /// <value>
    /// The checkbox enable.
    /// </value>
    public bool CheckboxEnable { get { return this.CheckboxEnableProperty.GetValue(); } set { this.CheckboxEnableProperty.SetValue(value); } }

    /// <summary>
    /// Gets the remove button enable property.
    /// </summary>
    /// <value>
    /// The remove button enable property.
    /// </value>
    public Property<bool> RemoveButtonEnableProperty { get { return this._privateRemoveButtonEnableProperty; } }

    /// <summary>
    /// Sets and gets the remove button enable. 
    /// Uses RemoveButtonEnableProperty for storage.
    /// </summary>
    /// <value>
    /// The remove button enable.
    /// </value>
    public bool RemoveButtonEnable { get { return this.RemoveButtonEnableProperty.GetValue(); } set { this.RemoveButtonEnableProperty.SetValue(value); } }

    /// <summary>
    /// Gets the icon block position property.
    /// </summary>
    /// <value>
    /// The icon block position property.
    /// </value>
    public Property<UnityEngine.Vector3> IconBlockPositionProperty { get { return this._privateIconBlockPositionProperty; } }

    /// <summary>
    /// Sets and gets the icon block position. 
    /// Uses IconBlockPositionProperty for storage.
    /// </summary>
    /// <value>
    /// The icon block position.
    /// </value>
    public UnityEngine.Vector3 IconBlockPosition { get { return this.IconBlockPositionProperty.GetValue(); } set { this.IconBlockPositionProperty.SetValue(value); } }

    /// <summary>
    /// Gets the message date property.
    /// </summary>
    /// <value>
    /// The message date property.
    /// </value>
    public Property<string> MessageDateProperty { get { return this._privateMessageDateProperty; } }

    /// <summary>
    /// Sets and gets the message date. 
    /// Uses MessageDateProperty for storage.
    /// </summary>
    /// <value>
    /// The message date.
    /// </value>
    public string MessageDate { get { return this.MessageDateProperty.GetValue(); } set { this.MessageDateProperty.SetValue(value); } }

    /// <summary>
    /// Gets the message width property.
    /// </summary>
    /// <value>
    /// The message width property.
    /// </value>
    public Property<int> MessageWidthProperty { get { return this._privateMessageWidthProperty; } }

    /// <summary>
    /// Sets and gets the message width. 
    /// Uses MessageWidthProperty for storage.
    /// </summary>
    /// <value>
    /// The message width.
    /// </value>
    public int MessageWidth { get { return this.MessageWidthProperty.GetValue(); } set { this.MessageWidthProperty.SetValue(value); } }

    /// <summary>
    /// Gets the message position property.
    /// </summary>
    /// <value>
    /// The message position property.
    /// </value>
    public Property<UnityEngine.Vector3> MessagePositionProperty { get { return this._privateMessagePositionProperty; } }

    /// <summary>
    /// Sets and gets the message position. 
    /// Uses MessagePositionProperty for storage.
    /// </summary>
    /// <value>
    /// The message position.
    /// </value>
    public UnityEngine.Vector3 MessagePosition { get { return this.MessagePositionProperty.GetValue(); } set { this.MessagePositionProperty.SetValue(value); } }

    /// <summary>
    /// Gets the checked property.
    /// </summary>
    /// <value>
    /// The checked property.
    /// </value>
    public Property<bool> CheckedProperty { get { return this._privateCheckedProperty; } }

    /// <summary>
    /// Sets and gets the checked. 
    /// Uses CheckedProperty for storage.
    /// </summary>
    /// <value>
    /// The checked.
    /// </value>
    public bool Checked { get { return this.CheckedProperty.GetValue(); } set { this.CheckedProperty.SetValue(value); } }

    /// <summary>
    /// Gets the click effect enable property.
    /// </summary>
    /// <value>
    /// The click effect enable property.
    /// </value>
    public Property<bool> ClickEffectEnableProperty { get { return this._privateClickEffectEnableProperty; } }

    /// <summary>
    /// Sets and gets the click effect enable. 
    /// Uses ClickEffectEnableProperty for storage.
    /// </summary>
    /// <value>
    /// The click effect enable.
    /// </value>
    public bool ClickEffectEnable { get { return this.ClickEffectEnableProperty.GetValue(); } set { this.ClickEffectEnableProperty.SetValue(value); } }
    #endregion

    #region Methods

    public void RemoveButtonClick()
    {
        PanelManager.OpenAlertDialog(
            Language.Message.Attention,
            Language.Message.YouSureYouWantToDeleteMessage,
            () =>
            {
                PanelManager.Back();
                if (RemoveClicked != null)
                {
                    // The dialog is closed before the event fires, so a handler that opens its own
                    // dialog is not closed by this Back.
                    RemoveClicked(_messageData.Key);
                }
            },
            GetLeftBtnText(),
            PanelManager.Back,
            GetRightBtnText(),
            true);
    }

    public void CheckboxClick()
    {
        // The checkbox state is flipped here before the owner is told, so the owner receives the
        // new value.
        Checked = !Checked;
        if (Clicked != null) Clicked(Checked, _messageData.Key);
    }

    public void InfoBtnClick()
    {
        // Nothing is requested when the message or its author is missing.
        if (_messageData != null && _messageData.User != null)
        {
            // The unsubscribe before subscribing keeps repeated taps from attaching the handler
            // more than once and opening the profile several times.
            CoreBase.Game.EnemyManager.StatisticReceived -= UserStatisticReceivedHandler;
            CoreBase.Game.EnemyManager.StatisticReceived += UserStatisticReceivedHandler;

            CoreBase.Game.EnemyManager.RequestStatistic(_messageData.User.Id);
        }
    }

    public void OnPressStart()
    {
        ClickEffectEnable = true;
    }

    public void OnPressEnd()
    {
        ClickEffectEnable = false;
    }
    #endregion
    public override Point PreferableSize
    {
        get
        {
            // The height of the rendered message text goes to the size controller, so longer
            // messages produce taller rows.
            UnityEngine.Transform messagePath = MessagePath;
            UnityEngine.Bounds messageBounds = NGUIMath.CalculateRelativeWidgetBounds(messagePath);
            var messageHeight = (int)messageBounds.size.y;
            
            _preferableSizeController.SetParameter("messageHeight", messageHeight);
            
            return base.PreferableSize;
        }
    }

    protected virtual UnityEngine.Transform MessagePath
    {
        get
        {
            // This path must match the child name in the prefab; subclasses can override it for a
            // different layout.
            return Instance.transform.Find("bg/Message");
        }
    }

    public override void Clean()
    {
        base.Clean();

        // Removes a pending profile handler so a late reply does not open a panel after this
        // control is gone.
        CoreBase.Game.EnemyManager.StatisticReceived -= UserStatisticReceivedHandler;
    }

    protected virtual string GetMessageData()
    {
        // The server date is converted to device local time and formatted with the current
        // culture.
        return _messageData.Date.ToLocalTime().ToString();
    }

    protected virtual string GetLeftBtnText()
    {
        return Language.Common.Delete;
    }

    protected virtual string GetRightBtnText()
    {
        return Language.Common.Cancel;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        Checked = false;

        Braredex.Vikings.Server.API.AllianceMemberRoleType allianceRole = CoreBase.Game.User.AllianceRole;

        // Only leaders and elders get checkboxes for bulk deletion.
        bool checkboxEnable = allianceRole == Braredex.Vikings.Server.API.AllianceMemberRoleType.Leader || allianceRole == Braredex.Vikings.Server.API.AllianceMemberRoleType.Elder;
        // The delete button appears only on the user's own messages.
        bool removeButtonEnable = CoreBase.Game.User.Id == _messageData.User.Id;

        // Leaders and elders viewing another alliance's wall get no checkboxes.
        if (CoreBase.Game.User.Alliance == null || CoreBase.Game.User.Alliance.Id != _allianceId)
        {
            checkboxEnable = false;
        }

        CheckboxEnable = checkboxEnable;
        RemoveButtonEnable = removeButtonEnable;

        SetWidgetsPositionAndSize(checkboxEnable, removeButtonEnable);

        MessageDate = GetMessageData();
        MessageAuthor = DataHelper.GetUserName(_messageData.User);
        Message = _messageData.Message;
        InitAvatar(_messageData.User.Photo);
    }

    protected virtual void SetWidgetsPositionAndSize(bool checkboxEnable, bool removeButtonEnable)
    {
        // The widths add up to a base of 510, plus 50 without a checkbox and 50 without a delete
        // button, so the maximum is 610.
        MessageWidth = 510;

        if (checkboxEnable) {
            IconBlockPosition = new UnityEngine.Vector3(68,-9);
            MessageWidth = 510;
            MessagePosition = new UnityEngine.Vector3(146,-38);
        }
        else {
            IconBlockPosition = new UnityEngine.Vector3(10,-9);
            MessageWidth += 50;
            MessagePosition = new UnityEngine.Vector3(88,-38);
        }

        if (!removeButtonEnable) {
            MessageWidth += 50;
        }
    }

    private void UserStatisticReceivedHandler(Data.UserStatistic user)
    {
        // Unsubscribing takes place before the panel opens, so one request opens at most one
        // profile.
        CoreBase.Game.EnemyManager.StatisticReceived -= UserStatisticReceivedHandler;
        PanelManager.ShowEnemyPlayerPanel(user, EnemyPlayerPanel.EnemyPlayerPanelTab.Info);
    }
}
