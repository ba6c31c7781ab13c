/*
 * Abstract dialog that shows another player's name, alliance and avatar, shared by the blacklist
 * and contacts views. The mode comes from the "type" entry in Data. UpdateControls fills the
 * captions and schedules the dialog to close if the user is no longer in the matching list. The
 * main button either asks the subclass to show its unblock confirmation or, for contacts, opens
 * the mail tab. UnblockUser lets subclasses perform the removal itself. The info and mail buttons
 * go through OpenEnemy, which requests the player's statistics and opens the enemy panel when the
 * matching reply arrives. Clean cancels any pending request.
 */
using System;
using System.Collections.Generic;
using Data;
using UnityEngine;

public abstract class UserInfoControl : DialogControl
{
    protected abstract void ShowDeblockDialog();

    private readonly EZData.Property<string> _privateAllianceCaptionProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateNameProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateAllianceProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateAllianceInfoProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateUnblockButtonTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<Texture2D> _privateAvatarProperty = new EZData.Property<Texture2D>();

    private readonly int _userId;
    private readonly string _userName;
    /// <summary>
    /// Holds at most one pending statistics request. OpenEnemy replaces it and Clean disposes it.
    /// </summary>
    private OpenEnemyPanel _openEnemyPanel;

    protected UserInfoControl(int userId, string userName)
        : base("BlackListPannel/InfoDialog/UserInfoBlockWithoutCoords")
    {
        _userId = userId;
        _userName = userName;
    }

    public EZData.Property<string> AllianceCaptionProperty
    {
        get { return _privateAllianceCaptionProperty; }
    }

    public string AllianceCaption
    {
        get { return AllianceCaptionProperty.GetValue(); }
        set { AllianceCaptionProperty.SetValue(value); }
    }

    public EZData.Property<string> NameProperty
    {
        get { return _privateNameProperty; }
    }

    public string Name
    {
        get { return NameProperty.GetValue(); }
        set { NameProperty.SetValue(value); }
    }

    public EZData.Property<string> AllianceProperty
    {
        get { return _privateAllianceProperty; }
    }

    public string Alliance
    {
        get { return AllianceProperty.GetValue(); }
        set { AllianceProperty.SetValue(value); }
    }

    public EZData.Property<string> AllianceInfoProperty
    {
        get { return _privateAllianceInfoProperty; }
    }

    public string AllianceInfo
    {
        get { return AllianceInfoProperty.GetValue(); }
        set { AllianceInfoProperty.SetValue(value); }
    }

    public EZData.Property<string> UnblockButtonTextProperty
    {
        get { return _privateUnblockButtonTextProperty; }
    }

    public string UnblockButtonText
    {
        get { return UnblockButtonTextProperty.GetValue(); }
        set { UnblockButtonTextProperty.SetValue(value); }
    }

    public EZData.Property<Texture2D> AvatarProperty
    {
        get { return _privateAvatarProperty; }
    }

    public Texture2D Avatar
    {
        get { return AvatarProperty.GetValue(); }
        set { AvatarProperty.SetValue(value); }
    }

    /// <summary>
    /// Read from Data on every access rather than cached, so it follows whatever "type" currently
    /// holds.
    /// </summary>
    private UserInfoDialogType Type
    {
        get { return this.Data.Get<UserInfoDialogType>("type"); }
    }
    
    public override void Clean()
    {
        if (_openEnemyPanel != null)
        {
            _openEnemyPanel.Dispose();
        }

        base.Clean();
    }

    protected override void UpdateControls()
    {
        base.UpdateControls();

        AllianceCaption = Language.Information_AboutOtherPlayers_Dialog.Alliance;
        // The same button means "deblock" in blacklist mode and "message" in contacts mode.
        // UnblockClick branches the same way.
        UnblockButtonText = (Type == UserInfoDialogType.Blacklist) ? Language.Common.Deblock : Language.Common.Message; 
        Name = _userName;
        
        // If the user has already been removed from the relevant list, the dialog closes itself on
        // the next frame instead of showing stale data.
        if (Type == UserInfoDialogType.Blacklist)
        {
            if (!CoreBase.Game.User.BlacklistUsers.ContainsKey(_userId))
            {
                Helper.Wait1Frame(PanelManager.Back);
            }
        }
        else
        {
            if (!CoreBase.Game.User.Contacts.ContainsKey(_userId))
            {
                Helper.Wait1Frame(PanelManager.Back);
            }
        }
    }

    public void UnblockClick()
    {
        if (Type == UserInfoDialogType.Blacklist)
        {
            ShowDeblockDialog();
        }
        else
        {
            OpenEnemy(EnemyPlayerPanel.EnemyPlayerPanelTab.Mail);
        }
    }

    /// <summary>
    /// The server call takes a list, so the single id is wrapped. The two Back calls pop two
    /// panels, this dialog and the one above it.
    /// </summary>
    protected void UnblockUser()
    {
        List<int> singleElementBuffer = new List<int> { _userId };
        CoreBase.Server.BlackList.RemoveBlackusers(singleElementBuffer);
        PanelManager.Back();
        PanelManager.Back();
    }

    public void InfoBtnClick()
    {
        OpenEnemy(EnemyPlayerPanel.EnemyPlayerPanelTab.Info);
    }

    /// <summary>
    /// Disposing the previous request unsubscribes it first, so a late reply for an earlier click
    /// cannot also open a panel.
    /// </summary>
    protected void OpenEnemy(EnemyPlayerPanel.EnemyPlayerPanelTab tab)
    {
        if (_openEnemyPanel != null)
        {
            _openEnemyPanel.Dispose();
        }

        _openEnemyPanel = new OpenEnemyPanel(_userId, tab);
    }

    public void UpdateData(UserData userData)
    {
        // Tags shorter than three characters count as no alliance. For example, "AB" shows the
        // not-in-alliance text, while "ABC" shows the formatted name.
        if (userData.Alliance.Tag.Length >= 3)
        {
            Alliance = FormatAllianceName(userData.Alliance);
        }
        else
        {
            Alliance = GetNotInAllianceText();
        }

        Helper.LoadUserAvatar(userData, AvatarProperty);

        // Builds two color-tagged segments, the caption in one color and the alliance text in
        // another, each closed with "[-]".
        AllianceInfo = "[" + UIConsts.Instance.UserInfoControlAllianceTextColor + "]" +
            Language.Information_AboutOtherPlayers_Dialog.Alliance + "[-][" +
            UIConsts.Instance.UserInfoControlAllianceColor + "]" + Alliance + "[-]";
    }

    /// <summary>
    /// Overridable so subclasses can change the no-alliance wording and the name format.
    /// </summary>
    protected virtual string GetNotInAllianceText()
    {
        return Language.Bookmarks_Dialog.ThereIsNot;
    }

    protected virtual string FormatAllianceName(AllianceData alliance)
    {
        // For example, tag "ABC" and name "North" give "[ABC]North".
        return "[" + alliance.Tag + "]" + alliance.Name;
    }

    /// <summary>
    /// One-shot listener: it subscribes and sends the statistics request on construction, then
    /// unsubscribes after handling the first matching reply or when disposed.
    /// </summary>
    private class OpenEnemyPanel : IDisposable
    {
        private readonly EnemyPlayerPanel.EnemyPlayerPanelTab _tab;
        private readonly int _userId;
        private bool _disposed;

        public OpenEnemyPanel(int userId, EnemyPlayerPanel.EnemyPlayerPanelTab tab)
        {
            _tab = tab;
            _userId = userId;
            CoreBase.Game.EnemyManager.StatisticReceived += EnemyManager_StatisticReceived;
            CoreBase.Game.EnemyManager.RequestStatistic(_userId);
        }

        private void EnemyManager_StatisticReceived(UserStatistic v)
        {
            // Replies for other users, or null replies, are ignored and the listener keeps
            // waiting.
            if (v == null || v.User.Id != _userId)
            {
                return;
            }

            PanelManager.ShowEnemyPlayerPanel(v, _tab);
            // Disposing right after showing the panel ensures a later reply for the same user does
            // not open a second panel.
            Dispose();
        }

        public void Dispose()
        {
            // The _disposed flag makes repeated Dispose calls harmless, which matters because
            // Clean, OpenEnemy, the reply handler and the finalizer can all call it.
            if (_disposed)
            {
                return;
            }

            _disposed = true;
            CoreBase.Game.EnemyManager.StatisticReceived -= EnemyManager_StatisticReceived;
        }

        /// <summary>
        /// Fallback that unsubscribes if Dispose was never called explicitly.
        /// </summary>
        ~OpenEnemyPanel()
        {
            Dispose();
        }
    }
}
