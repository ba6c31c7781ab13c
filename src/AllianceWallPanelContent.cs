/*
 * Shows an alliance's wall messages in a scroll, with an action bar below, and keeps them in step
 * with the server. CreateControls builds the empty layout, wires the bar's events, subscribes to
 * alliance and wall events and then requests the wall list. Each WallMessageChanged event resets
 * the selection and then adds or removes rows. _messagesList holds message data newest first, and
 * _messagesByKey maps each key to its row control; AddMessages rebuilds both together. Row clicks
 * update the bar's CheckedCount, and each deletion is sent to the server and followed by a fresh
 * list request. Clean removes the subscriptions made in CreateControls.
 */
using System;
using Data;
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using EZData;

public class AllianceWallPanelContent : DynamicControl
{
    #region Fields
    private readonly AllianceData _allianceData;
    private Scroll _scroll;
    /// <summary>
    /// Message data kept newest first; an added message whose Key is already present is skipped.
    /// </summary>
    private List<AllianceWallMessageData> _messagesList;
    /// <summary>
    /// One row control per message key; check-all and IsAllChecked compare against its Count.
    /// </summary>
    private Dictionary<string, AllianceWallMessageControl> _messagesByKey;
    private AllianceWallInteractiveBlockControl _interactiveBlock;
    private NoBlock _noMessagesBlock;
    #endregion

    #region Constructors

    public AllianceWallPanelContent(AllianceData allianceData) : base(null)
    {
        _allianceData = allianceData;
    }
    #endregion

    protected Scroll Scroll { get { return _scroll; } }

    #region Methods
    public override void Clean()
    {
        base.Clean();

        CoreBase.Server.Alliance.WallMessageChanged -= WallMessageChangedHandler;
        CoreBase.Game.AllianceManager.AllianceChanged -= AllianceChangedHandler;

        if (_interactiveBlock != null)
        {
            _interactiveBlock.WriteMessage -= WriteMessageHandler;
            _interactiveBlock.CheckAll -= CheckAllHandler;
            _interactiveBlock.Uncheck -= UncheckAllHandler;
            _interactiveBlock.Remove -= RemoveHandler;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        IsFlexibleWidth = IsFlexibleHeight = true;

        AddTopSpacing();

        _noMessagesBlock = new NoBlock(Language.Alliance_PlayerIn_MessageToAllClanParticipants_Screen.NoMessagesOnWall);
        _noMessagesBlock.IsFlexibleHeight = true;
        // Stays hidden until a wall event leaves the scroll without children.
        _noMessagesBlock.Visible = false;
        AddChild(_noMessagesBlock);

        _scroll = AddChild<Scroll>();

        _messagesList = new List<AllianceWallMessageData>();
        _messagesByKey = new Dictionary<string, AllianceWallMessageControl>();

        AddBottomSpacing();

        _interactiveBlock = new AllianceWallInteractiveBlockControl(_allianceData);
        _interactiveBlock.WriteMessage += WriteMessageHandler;
        _interactiveBlock.CheckAll += CheckAllHandler;
        _interactiveBlock.Uncheck += UncheckAllHandler;
        _interactiveBlock.Remove += RemoveHandler;
        AddChild(_interactiveBlock);

        Update();

        CoreBase.Game.AllianceManager.AllianceChanged += AllianceChangedHandler;
        // Subscribed before WallList is sent so the reply is not missed.
        CoreBase.Server.Alliance.WallMessageChanged += WallMessageChangedHandler;
        CoreBase.Server.Alliance.WallList(_allianceData.Id);
    }

    protected virtual void AddTopSpacing()
    {
        AddChild(new SpacingControl(0, 16));
    }

    protected virtual void AddBottomSpacing()
    {
        AddChild(new SpacingControl(0, 6));
    }

    protected virtual void AddScrollMessagesSpacing()
    {
    }

    /// <summary>
    /// Add messages.
    /// </summary>
    /// <param name="messages">
    /// The messages.
    /// </param>
    private void AddMessages(AllianceWallMessageEventData messages)
    {
        // An Add event with an empty list clears every stored message instead of keeping them.
        if (messages.List.Count > 0) {
            foreach (AllianceWallMessageData message in messages.List) {
                bool hasMessage = false;
                for (int j = 0; j < _messagesList.Count; j++) {
                    // A linear search by key, so merging n new messages into m stored ones takes
                    // up to n·m comparisons.
                    if (_messagesList[j].Key == message.Key) {
                        hasMessage = true;
                        break;
                    }
                }

                if (hasMessage) {
						// сообщение уже есть
                    continue;
                }

                _messagesList.Add(message);
            }

            // Sorted by Date in descending order, so the latest message comes first.
            _messagesList.Sort((x, y) => y.Date.CompareTo(x.Date));
        }
        else {
            _messagesList.Clear();
        }

        // All rows are rebuilt from the list on every add, so any previous check marks are lost.
        _scroll.CleanChilds();
        _messagesByKey.Clear();

        for (int i = 0; i < _messagesList.Count; i++) {
            AllianceWallMessageData item = _messagesList[i];

            AllianceWallMessageControl control = IoCSetup.Resolve<AllianceWallMessageControl>(_allianceData.Id, item);
            control.RemoveClicked += RemoveClickedHandler;
            control.Clicked += MessageClickHandler;
            // AddChild returns the control, which is stored under its key for later checking and
            // removal.
            _messagesByKey[item.Key] = _scroll.AddChild(control);

            AddScrollMessagesSpacing();
        }
    }

    /// <summary>
    /// Remove messages.
    /// </summary>
    /// <param name="messages">
    /// The messages.
    /// </param>
    private void RemoveMessages(AllianceWallMessageEventData messages)
    {
        foreach (AllianceWallMessageData message in messages.List) {
            int listIndex = -1;

            for (int index = 0; index < _messagesList.Count; index++) {
                if (_messagesList[index].Key == message.Key) {
                    listIndex = index;
                    break;
                }
            }

            // Keys that are not currently shown are ignored.
            if (listIndex == -1) {
                continue;
            }

            _messagesList.RemoveAt(listIndex);

            // AddMessages creates list entries and rows together, so a key found in the list also
            // has a row here.
            _messagesByKey[message.Key].Clean();
            _messagesByKey.Remove(message.Key);
        }
    }

    protected virtual void OpenAlertDialog()
    {
        PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.MessageDeleted, PanelManager.Back, Language.Common.Close);
    }

    /// <summary>
    /// Check messages.
    /// </summary>
    /// <param name="check">
    /// The check.
    /// </param>
    private void CheckAll(bool check)
    {
        foreach (KeyValuePair<string, AllianceWallMessageControl> item in _messagesByKey) {
            item.Value.Checked = check;
        }

        // The count becomes either every row or none; for example, 7 rows checked gives 7.
        _interactiveBlock.CheckedCount = check ? _messagesByKey.Count : 0;
        _interactiveBlock.UpdateState();
    }

    /// <summary>
    /// Alliance changed handler.
    /// </summary>
    /// <param name="v">
    /// The update type.
    /// </param>
    private void AllianceChangedHandler(UpdateTypes v)
    {
        // When the alliance is removed, every panel is closed rather than only this one.
        if (v == UpdateTypes.Remove) {
            PanelManager.CloseAll();
        }
    }

    private void WallMessageChangedHandler(UpdateTypes type, AllianceWallMessageEventData messages)
    {
        // The selection is reset before any change, so the checked count never refers to rows that
        // are about to be rebuilt or removed.
        ResetSelection();

        switch (type) {
            case UpdateTypes.Add:
                AddMessages(messages);
                break;
            case UpdateTypes.Remove:
                RemoveMessages(messages);
                break;
        }

        _scroll.Visible = !(_scroll.ChildCount == 0);
        _noMessagesBlock.Visible = _scroll.ChildCount == 0;

        Update();
    }

    private void WriteMessageHandler()
    {
        SoundManager.Instance.PlaySoundByName("click_base", string.Empty);

        PanelData panelData = new PanelData();
        panelData.Set("caption", Language.Common.WriteMessage);
        panelData.Set("allianceId", _allianceData.Id);

        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AllianceWallWriteMessageDialog>(), panelData);
    }

    private void CheckAllHandler()
    {
        // Toggles the state: the first press checks all rows and the next unchecks them.
        _interactiveBlock.IsAllChecked = !_interactiveBlock.IsAllChecked;
        CheckAll(_interactiveBlock.IsAllChecked);
    }

    private void UncheckAllHandler()
    {
        CheckAll(false);
    }

    private void ResetSelection()
    {
        _interactiveBlock.ResetSelection();

        foreach (AllianceWallMessageControl item in _messagesByKey.Values) {
            item.Checked = false;
        }
    }

    private void RemoveHandler()
    {
        List<string> deleteList = new List<string>();

        // This reads the rows' Checked flags, not CheckedCount, which the bar has already set to
        // zero before raising Remove.
        foreach (KeyValuePair<string, AllianceWallMessageControl> item in _messagesByKey) {
            if (item.Value.Checked) {
                deleteList.Add(item.Key);
            }
        }

        if (deleteList.Count > 0) {
            CoreBase.Server.Alliance.WallRemoveMessage(_allianceData.Id, deleteList);
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.MessagesDeleted, PanelManager.Back, Language.Common.Close);

            // The list is requested again so the wall refreshes from the server's reply.
            CoreBase.Server.Alliance.WallList(_allianceData.Id);
        }

        _interactiveBlock.CheckedCount = 0;
        _interactiveBlock.UpdateState();
    }

    private void RemoveClickedHandler(string key)
    {
        // Ignores keys whose rows are no longer shown.
        if (!_messagesByKey.ContainsKey(key)) {
            return;
        }

        CoreBase.Server.Alliance.WallRemoveMessage(_allianceData.Id, new List<string>(1) {key});

        OpenAlertDialog();

        CoreBase.Server.Alliance.WallList(_allianceData.Id);
    }

    private void MessageClickHandler(bool isChecked, string key)
    {
        // Each toggle adds or subtracts one. IsAllChecked is true only when the count is non-zero
        // and equals the number of rows, as with 3 of 3.
        _interactiveBlock.CheckedCount = isChecked ? _interactiveBlock.CheckedCount + 1 : _interactiveBlock.CheckedCount - 1;
        _interactiveBlock.IsAllChecked = _interactiveBlock.CheckedCount != 0 && _interactiveBlock.CheckedCount == _messagesByKey.Count;
        _interactiveBlock.UpdateState();
    }
    #endregion
}
