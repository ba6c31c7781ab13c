/*
 * Builds one chat line from a ChatData record, shown through the BaseMessageHelper on the loaded
 * prefab. The line has an optional VIP icon, an optional alliance-rank icon, a coloured author
 * name, the time and the message text. CreateControls fills the name and message and lays them
 * out. SetActive applies sprites, time and colours when the line becomes visible, and detaches
 * from the record's name updates when it is hidden. Layout places the icons and name left to right
 * and pads the message with leading spaces so its first line starts after them. Clicking the
 * author opens either an alliance member menu or a plain player dialog, loading alliance members
 * first if needed.
 */
using System.Text;
using Data;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class BaseMessage : DynamicControl
{
    protected BaseMessageHelper _helper;
    /// <summary>
    /// Shared by every message instance to build the space padding, so UpdateElementsPosition
    /// clears it before each use.
    /// </summary>
    protected static readonly StringBuilder _spaceBuilder = new StringBuilder();
    protected ChatData _chatData;
    protected ChatInputFieldControl _chatFieldControl;
    private bool _needTag;
    private AllianceMemberRoleType _rank;
    private UIWidget _nameWidget;
    /// <summary>
    /// Used for lines that show a rank icon. A non-default rank resolves to an icon name, while the
    /// default rank leaves RankSprite empty so CreateControls hides the icon. The alliance tag is
    /// never prepended here because _needTag stays false.
    /// </summary>
    public BaseMessage(ChatData chatData, ChatInputFieldControl chatFieldControl,AllianceMemberRoleType rank = default(AllianceMemberRoleType)) : base("ChatPanel/ChatMessage")
    {
        _chatData = chatData;
        _chatFieldControl = chatFieldControl;
        _rank = rank;
        RankSprite = rank != default(AllianceMemberRoleType) ? ChatIconsHelper.GetRankIconNameByRank(rank) : string.Empty;
        VipSprite = (chatData.IsVip
            ? ChatIconsHelper.GetVipIconNameByVipLevel(_chatData.VipLevel)
            : string.Empty);
    }

    /// <summary>
    /// Used for lines without a rank icon: RankSprite stays null, so CreateControls turns
    /// RankEnabled off, and needTag decides whether the alliance tag precedes the author name.
    /// </summary>
    public BaseMessage(ChatData chatData, ChatInputFieldControl chatFieldControl, bool needTag) : base("ChatPanel/ChatMessage")
    {
        _chatData = chatData;
        _chatFieldControl = chatFieldControl;
        VipSprite = (chatData.IsVip
            ? ChatIconsHelper.GetVipIconNameByVipLevel(_chatData.VipLevel)
            : string.Empty);
        _needTag = needTag;
    }

    /// <summary>
    /// This and the following layout and text accessors go straight to the helper, so they can only
    /// be used after CreateControls has found BaseMessageHelper.
    /// </summary>
    public bool RankEnabled
    {
        get { return _helper.Rank.gameObject.activeSelf; }
        set { _helper.Rank.gameObject.SetActive(value); }
    }

    public bool VipEnabled
    {
        get { return _helper.Vip.gameObject.activeSelf; }
        set { _helper.Vip.gameObject.SetActive(value); }
    }

    public string VipSprite { get; protected set; }

    public string RankSprite { get; protected set; }

    public Vector3 VipPosition
    {
        get { return _helper.Vip.transform.localPosition; }
        set { _helper.Vip.transform.localPosition = value; }
    }

    public Vector3 RankPosition
    {
        get { return _helper.Rank.transform.localPosition; }
        set { _helper.Rank.transform.localPosition = value; }
    }

    public Vector3 NamePosition
    {
        get { return _helper.Name.transform.localPosition; }
        set { _helper.Name.transform.localPosition = value; }
    }

    public Vector3 MessagePosition
    {
        get { return _helper.Message.transform.localPosition; }
        set { _helper.Message.transform.localPosition = value; }
    }

    public string Time
    {
        get { return _helper.Time.text; }
        set { _helper.Time.text = value; }
    }

    public string Name
    {
        get { return _helper.Name.text; }
        set { _helper.Name.text = value; }
    }

    public string Message
    {
        get { return _helper.Message.text; }
        set { _helper.Message.text = value; }
    }

    public Color MessageColor
    {
        get { return _helper.Message.color; }
        set { _helper.Message.color = value; }
    }

    /// <summary>
    /// Navigates the kingdom map to the Point passed by a clicked element. For a null argument or
    /// one of any other type, the as-cast yields null and the call is ignored.
    /// </summary>
    public void ElementClick(object param)
    {
        Point pos = param as Point;
        if (pos == default(Point))
        {
            return;
        }

        CoreBase.Game.KingdomManager.NavigateToLocation(pos);
    }

    /// <summary>
    /// Clicks on one's own name do nothing. With no alliance the plain player dialog opens. With an
    /// alliance whose member list is not loaded, the info is requested and AllianceInfoGetted opens
    /// the member menu when it arrives.
    /// </summary>
    public virtual void NameClick()
    {
        if (CoreBase.Game.User.Id == _chatData.UserId)
        {
            return;
        }

        SoundManager.Instance.PlaySoundByName("click_base", false, string.Empty);

        if (CoreBase.Game.User.Alliance == null)
        {
            OpenUserPanel();
        }
        else if (CoreBase.Game.User.Alliance.Members == null)
        {
            CoreBase.Game.AllianceManager.GetAllianceInfo(CoreBase.Game.User.Alliance.Id);
            CoreBase.Server.Alliance.AllianceInfo += AllianceInfoGetted;
        }
        else
        {
            this.OpenAllianceUserPanel(CoreBase.Game.User.Alliance);
        }
    }

    public override Point PreferableSize
    {
        // Passes the current message label height to the size controller as messageHeight before
        // the base class computes the size, so a message that wraps onto more lines gives a taller
        // chat line.
        get
        {
            _preferableSizeController.SetParameter("messageHeight", (int) _helper.Message.localSize.y);
            return base.PreferableSize;
        }
    }

    /// <summary>
    /// Detaches from name updates and from any pending alliance request so a cleaned line no longer
    /// reacts to them.
    /// </summary>
    public override void Clean()
    {
        base.Clean();
        _chatData.NameUpdateEvent -= OnNameUpdateHandler;
        CoreBase.Server.Alliance.AllianceInfo -= AllianceInfoGetted;
    }

    /// <summary>
    /// Returns early when the state is unchanged, which also keeps NameUpdateEvent from being
    /// subscribed twice. Hiding unsubscribes; showing reapplies sprites, the 24-hour HH:mm time,
    /// colour, layout, event forwarding and width.
    /// </summary>
    public void SetActive(bool active)
    {
        if (_helper.Content.activeSelf == active)
        {
            return;
        }

        _helper.Content.SetActive(active);

        if (!active)
        {
            _chatData.NameUpdateEvent -= OnNameUpdateHandler;
            return;
        }

        if (VipEnabled)
        {
            _helper.Vip.spriteName = VipSprite;
        }

        if (RankEnabled)
        {
            _helper.Rank.spriteName = RankSprite;
        }

        Time = _chatData.Time.ToString("HH:mm");
        UpdateMessageColor();

        _chatData.NameUpdateEvent += OnNameUpdateHandler;

        UpdateElementsPosition();
        UpdateEvents();
        UpdateMessageWidth();
    }

    /// <summary>
    /// The local user's own messages get a lighter colour than everyone else's.
    /// </summary>
    protected virtual void UpdateMessageColor()
    {
        MessageColor = _chatData.UserId == CoreBase.Game.User.Id
            ? new Color(1f, 0.894f, 0.612f)
            : new Color(0.863f, 0.647f, 0.388f);
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        _helper = Instance.GetComponent<BaseMessageHelper>();
        // When the prefab lacks the helper, the error is logged and nothing else is initialised.
        if (!_helper)
        {
            CoreBase.LogError("Failed to find BaseMessageHelper component");
            return;
        }

        RankEnabled = !string.IsNullOrEmpty(RankSprite);
        VipEnabled = !string.IsNullOrEmpty(VipSprite);

        Name = GetName();
        UpdateNameColor();
        // This unpadded text is replaced inside UpdateElementsPosition, which prepends the leading
        // spaces.
        Message = Helper.ParseChatPositions(_chatData.Message);
        UpdateElementsPosition();
        UpdateMessageWidth();
    }

    /// <summary>
    /// Red, for an author from another base kingdom, takes priority over grey; otherwise the
    /// default name colour is used. Nothing changes if content/NameLabel or its UIWidget is
    /// missing.
    /// </summary>
    protected virtual void UpdateNameColor()
    {
        Transform name = Instance.transform.Find("content/NameLabel");

        if (name)
        {
            _nameWidget = name.GetComponent<UIWidget>();
            if (_nameWidget)
            {
                if (IsRedName())
                {
                    _nameWidget.color = new Color(1f, 0f, 0f);
                }
                else if (IsGreyName())
                {
                    _nameWidget.color = new Color(0.66f, 0.66f, 0.66f);
                }
                else
                {
                    _nameWidget.color = new Color(1f, 0.521f, 0.262f);
                }
            }
        }
    }

    /// <summary>
    /// A BaseKingdomId of 0 never counts as another kingdom.
    /// </summary>
    private bool IsRedName()
    {
        if (_chatData.BaseKingdomId != 0 &&
            (_chatData.BaseKingdomId != CoreBase.Game.User.GetUserBaseKingdomId()))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Never grey for the local user's own lines; otherwise grey when exactly one of the current
    /// city and the author has a phantom.
    /// </summary>
    protected bool IsGreyName()
    {
        if (CoreBase.Game.User.Id == _chatData.UserId)
        {
            return false;
        }

        return (CoreBase.Game.User.CurrentCity.CityPhantom != null && !_chatData.HasPhantom) ||
               (CoreBase.Game.User.CurrentCity.CityPhantom == null && _chatData.HasPhantom);
    }

    /// <summary>
    /// For alliance tag X and first name Y this gives "[X] Y: "; without the tag it gives "Y: ".
    /// </summary>
    private string GetName()
    {
        return _needTag ? GetAllianceTag() + " " + _chatData.FirstName + ": " : _chatData.FirstName + ": ";
    }

    private string GetAllianceTag()
    {
        return "[" + _chatData.AllianceTag + "]";
    }

    /// <summary>
    /// Points every UIForwardEvents under content, including inactive ones, at the parent control's
    /// object so input on the line is handled by the parent.
    /// </summary>
    private void UpdateEvents()
    {
        UIForwardEvents[] events = Instance.transform.Find("content").GetComponentsInChildren<UIForwardEvents>(true);
        GameObject parent = Parent.Instance;
        if (events == null)
        {
            return;
        }

        foreach (UIForwardEvents t in events)
        {
            t.target = parent;
        }
    }

    /// <summary>
    /// After the name and layout are rebuilt, the label is updated before PreferableSize is read
    /// again. The widget is resized and the parent relaid out only if the height changed.
    /// </summary>
    private void OnNameUpdateHandler()
    {
        int oldHeight = PreferableSize.Y;
        Name = GetName();
        UpdateNameColor();
        UpdateElementsPosition();
        UpdateMessageWidth();
        _helper.Message.Update();
        if (oldHeight == PreferableSize.Y)
        {
            return;
        }

        UIWidget.height = PreferableSize.Y;
        Parent.Update();
    }

    /// <summary>
    /// Sets the message label width to the width its text actually prints at.
    /// </summary>
    protected virtual void UpdateMessageWidth()
    {
        _helper.Message.width = (int) _helper.Message.printedSize.x;
    }

    /// <summary>
    /// With both icons the VIP icon sits at x 78, the rank at 116 and the name at 148. VIP only
    /// puts the name at 116; rank only puts the rank at 78 and the name at 110; with neither, the
    /// name sits at 78.
    /// </summary>
    protected virtual void UpdateElementsPosition()
    {
        int xPos = 78;
        if (VipEnabled)
        {
            VipPosition = new Vector3(xPos, 5, 0.0f);
        }

        if (RankEnabled)
        {
            if (VipEnabled)
            {
                xPos = 78 + 38;
            }

            RankPosition = new Vector3(xPos, 0f, 0.0f);
            xPos += 32;
        }
        else
        {
            if (VipEnabled)
            {
                xPos += 38;
            }
        }

        NamePosition = new Vector3(xPos, 0f, 0.0f);
        // Padding is one space per 6 units of name width plus icon widths, rounded with
        // Math.Round's default to-even rule. A name 100 wide with both icons gives (100+38+32)/6 ≈
        // 28.3, so 28 spaces. The message label itself sits at x 78, so its first line starts
        // after the name while wrapped lines start at 78.
        _spaceBuilder.Remove(0, _spaceBuilder.Length);
        var size = _helper.Name.localSize.x;
        if (VipEnabled)
        {
            size += 38;
        }
        if (RankEnabled)
        {
            size += 32;
        }

        size = size/6f;
        for (var i = 0; i < System.Math.Round(size); i++)
        {
            _spaceBuilder.Append(" ");
        }

        Message = Helper.ParseChatPositions(_spaceBuilder + _chatData.Message);
        MessagePosition = new Vector3(78, 0f, 0.0f);
    }

    /// <summary>
    /// Unsubscribes first so the handler runs once per request.
    /// </summary>
    private void AllianceInfoGetted(Data.AllianceData alliance)
    {
        CoreBase.Server.Alliance.AllianceInfo -= AllianceInfoGetted;
        this.OpenAllianceUserPanel(alliance);
    }

    /// <summary>
    /// The key names, including the ChatContoll spelling, must match what
    /// ChatPlayerInformationBlock reads after ChatPlayerDialog and ChatPlayerBlock pass the data
    /// on.
    /// </summary>
    private void OpenUserPanel()
    {
        PanelData data = new PanelData();
        data.Set("ChatData", _chatData);
        data.Set("ChatContoll", _chatFieldControl);
        PanelManager.Instance.OpenPanel(typeof(ChatPlayerDialog), data);
    }

    /// <summary>
    /// Opens the alliance member menu when the chat author is in the given alliance's member list;
    /// otherwise falls back to the plain player dialog.
    /// </summary>
    private void OpenAllianceUserPanel(Data.AllianceData alliance)
    {
        var members = alliance.Members.List;
        for (int i = 0; i < members.Count; i++)
        {
            if (members[i].User.Id == _chatData.UserId)
            {
                PanelData data = new PanelData();
                data.Set("ChatData", _chatData);
                data.Set("ChatContoll", _chatFieldControl);
                data.Set("fromChat", true);
                data.Set("caption", Language.Alliance_PlayerIn_PlayerMenu_Screen.Win_Name);
                data.Set("allianceMemberData", members[i]);
                PanelManager.Instance.OpenPanel(typeof(AlliancePlayerMenuDialog), data);
                return;
            }
        }

        OpenUserPanel();
    }
}
