/*
 * Renders one mail message, choosing the outgoing or incoming prefab from the message direction
 * and filling the bound message, date, time and type properties when created. The avatar shows the
 * current player on outgoing messages and the other user on incoming ones. Clicking an incoming
 * avatar or the detail button requests that user's statistics, and when they arrive the enemy
 * player panel opens on its info tab if this block's panel is still active. A clicked location in
 * the message moves the kingdom view there.
 */
using System;
using Braredex.Vikings.Server.API;

public class MailMessageBlock : ControlWithAvatar
{
    public enum MessageType
    {
        Normal,
        IsEnemyDialog,
        IsNotEnemyDialog
    }
    private readonly Data.MailMessageData _msg;
    private readonly Data.UserData _user;
    private MailDirection _direction;

    /// <summary>
    /// Measured height of the message widget. It is reset to -1 whenever Message changes and
    /// measured again in PreferableSize.
    /// </summary>
    private int _messageHeight;

    private readonly EZData.Property<string> _privateMessageProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateDateProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateTimeProperty = new EZData.Property<string>();
    /// <summary>
    /// Stores MessageType as an int; Type casts in both directions.
    /// </summary>
    private readonly EZData.Property<int> _privateTypeProperty = new EZData.Property<int>();

    public MailMessageBlock(Data.MailMessageData msg, Data.UserData user) : 
        base(msg.Direction == MailDirection.Out ? "EnemyPlayerPanel/OutMessageBlock" : "EnemyPlayerPanel/InMessageBlock")
    {
        _msg = msg;
        _user = user;
    }

    public EZData.Property<string> MessageProperty
    {
        get
        {
            return _privateMessageProperty;
        }
    }

    public string Message
    {
        get
        {
            return MessageProperty.GetValue();
        }
        set
        {
            MessageProperty.SetValue(value);
            _messageHeight = -1;
        }
    }

    public EZData.Property<string> DateProperty
    {
        get
        {
            return _privateDateProperty;
        }
    }

    public string Date
    {
        get
        {
            return DateProperty.GetValue();
        }
        set
        {
            DateProperty.SetValue(value);
        }
    }

    public EZData.Property<string> TimeProperty
    {
        get
        {
            return _privateTimeProperty;
        }
    }

    public string Time
    {
        get
        {
            return TimeProperty.GetValue();
        }
        set
        {
            TimeProperty.SetValue(value);
        }
    }

    public EZData.Property<int> TypeProperty
    {
        get
        {
            return _privateTypeProperty;
        }
    }

    public MessageType Type
    {
        get
        {
            return (MessageType)TypeProperty.GetValue();
        }
        set
        {
            TypeProperty.SetValue((int)value);
        }
    }

    public void AvatarClick()
    {
        // Only incoming messages react, so clicks on the player's own avatar do nothing.
        if (_direction != MailDirection.In)
        {
            return;
        }
        switch (Type)
        {
            case MessageType.Normal:
                OpenEnemyPlayerPanel(_user.Id);
                break;
            case MessageType.IsEnemyDialog:
                // In the enemy-dialog case, the statistics come from the "user" data entry instead
                // of a server request; without that entry the click is ignored.
                Data.UserStatistic userStatistic = GetData<Data.UserStatistic>("user");
                if (userStatistic == null)
                    return;
                // Goes back one panel before showing the enemy panel.
                PanelManager.Back();
                PanelManager.ShowEnemyPlayerPanel(userStatistic, global::EnemyPlayerPanel.EnemyPlayerPanelTab.Info);
                break;
        }
    }

    private void OpenEnemyPlayerPanel(int userId)
    {
        // Subscribes before sending the request so that the reply cannot be missed.
        CoreBase.Game.EnemyManager.StatisticReceived += EnemyManager_StatisticReceived;
        CoreBase.Game.EnemyManager.RequestStatistic(userId);
    }

    public void ElementClick(object param)
    {
        var location = param as Point;
        // Anything that is not a Point comes out null from the as cast and is ignored.
        if (location == default(Point))
            return;
        CoreBase.Game.KingdomManager.NavigateToLocation(location, true);
    }

    public override Point PreferableSize
    {
        get
        {
            // Measures the rendered bounds of bg/messageEx and passes their height to the size
            // controller as messageHeight before the base computes the size.
            var top = Instance.transform.Find("bg/messageEx");
            var bounds = NGUIMath.CalculateRelativeWidgetBounds(top);
            _messageHeight = (int)bounds.size.y;
            _preferableSizeController.SetParameter("messageHeight", _messageHeight);
            return base.PreferableSize;
        }
    }

    public override void Clean()
    {
        base.Clean();
        // Drops a pending statistics subscription if no reply arrived before cleanup.
        CoreBase.Game.EnemyManager.StatisticReceived -= EnemyManager_StatisticReceived;
    }

    public void DetailBtnClick()
    { 
        if (_user != null)
        {
            OpenEnemyPlayerPanel(_user.Id);   
        }
    }

    private void EnemyManager_StatisticReceived(Data.UserStatistic v)
    {
        // The handler removes itself first, so each request opens at most one panel.
        CoreBase.Game.EnemyManager.StatisticReceived -= EnemyManager_StatisticReceived;
        // If the player has moved to another panel in the meantime, the reply is ignored.
        if(PanelManager.Instance.ActivePanel == ParentPanel)
            PanelManager.ShowEnemyPlayerPanel(v, global::EnemyPlayerPanel.EnemyPlayerPanelTab.Info);
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // Every creation starts as Normal; other types are set from outside.
        Type = MessageType.Normal;
        Message = _msg.Message;  
        _direction = _msg.Direction;
        // Date and time are shown in local time, as dd/MM/yyyy and 24-hour HH:mm.
        DateTime localTime = _msg.Date.ToLocalTime();
        Date = String.Format("{0:dd}/{0:MM}/{0:yyyy}", localTime);
        Time = String.Format("{0:HH}:{0:mm}", localTime);
        InitializeAvatar(_msg.Direction, _user);
    }

    protected virtual void InitializeAvatar(MailDirection direction, Data.UserData user)
    {
        InitAvatar(direction == MailDirection.Out ? CoreBase.Game.User.Avatar : user.Photo);
    }
}
