/*
 * Shows the panel for writing a new alliance rule or editing an existing one. The rule comes from
 * the panel data under RULE_KEY; when it is absent, a new rule is added at the position under
 * POSITION_KEY. Save validates the title and text, subscribes to the rule added, rule updated and
 * server error events, and sends the request. A success event leaves the panel, while an error or
 * Clean removes the handlers. Back, close and cancel ask for confirmation when the title or text
 * differs from its starting value, then run PanelManager.Back or CloseAll.
 */
using System.Collections.Generic;

using System;
using EZData;

public class AllianceChangeRulePanel : CaptionPanel
{
    public const string RULE_KEY = "rule";
    public const string POSITION_KEY = "position";

    /// <summary>
    /// _rule is null for a new rule, and then _position holds where the rule is added.
    /// </summary>
    private Data.AllianceRuleData _rule;
    private int _position;
    private AllianceChangeRulePanelContent _content;
    private bool _saving;

    public AllianceChangeRulePanel() { }

    protected override void CreateControls()
    {
        base.CreateControls();
        DontCleanPanel = true;

        Caption = Language.ClanStatute.partStatute;

        _rule = Data.Get<Data.AllianceRuleData>(RULE_KEY);
        // _position is read only for a new rule; updates use the rule's own Position.
        if (_rule == null)
            _position = Data.Get<int>(POSITION_KEY);

        var back = new DynamicControl("EmptyControlWithBackground");
        back.IsFlexibleHeight = back.IsFlexibleWidth = true;
        AddChild(back);

        // The content is resolved with the rule, so it starts with the rule's title and text, or
        // with unset fields for a new rule.
        _content = IoCSetup.Resolve<AllianceChangeRulePanelContent>(_rule);
        AddTopSpacing(back);
        back.AddChild(_content);
        AddBottomSpacing(back);

        var buttons = IoCSetup.Resolve<AllianceChangeRuleButtons>();
        
        AddChild(buttons);

        buttons.Save += SaveHandler;
        buttons.Cancel += CancelHandler;
        
        CaptionControl.BackClickEvent += BackHandler;
        CaptionControl.CloseClickEvent += CloseHandler;
    }

    public override void Clean()
    {
        base.Clean();

        // Drops any server reply handlers still attached from a pending save.
        StopWaitingForAnswer();
    }

    private void StopWaitingForAnswer()
    {
        CoreBase.Game.AllianceManager.AllianceRuleAdded -= AllianceRuleAddedHandler;
        CoreBase.Game.AllianceManager.AllianceRuleUpdated -= AllianceRuleUpdatedHandler;
        CoreBase.Server.Error.Error -= ErrorHandler;
    }

    protected virtual void AddTopSpacing(DynamicControl back)
    {
        back.AddChild(new VBorderSpacingControl(16));
    }

    protected virtual void AddBottomSpacing(DynamicControl back)
    {
        back.AddChild(new VBorderSpacingControl(16));
    }

    private void AllianceRuleAddedHandler(Data.AllianceRuleData rule)
    {
        // Either success event leaves the panel.
        PanelManager.Back();
    }

    private void AllianceRuleUpdatedHandler(Data.AllianceRuleData rule)
    {
        PanelManager.Back();
    }

    // A refused add or update sends no success event: the panel may be left, or saved again.
    private void ErrorHandler(int errorCode)
    {
        _saving = false;
        StopWaitingForAnswer();
    }

    private void SaveHandler()
    {
        // _saving blocks repeated sends and cancel prompts until the server reply closes the
        // panel or refuses the request.
        if (_saving || IsCleaning || PanelManager.Instance.IsPanelOpening)
            return;

        SoundManager.Instance.PlaySoundByName("click_base", string.Empty);

        // The title is trimmed and passed through Helper.stripMultipleSpaces, with null or empty
        // kept as is, and this cleaned title is what gets sent. The text is only checked for
        // whitespace and is sent unchanged.
        var title = string.IsNullOrEmpty(_content.Title)
            ? _content.Title
            : Helper.stripMultipleSpaces(_content.Title.Trim());
        if (string.IsNullOrEmpty(title))
        {
            // With no title, the message also depends on the text: both missing asks for the name
            // and the content, otherwise only for the name.
            PanelManager.OpenAlertDialog(
                Language.Message.Attention,
                string.IsNullOrEmpty(_content.Text) ? Language.ClanStatute.EnterNamePartAndContent : Language.ClanStatute.EnterPartName,
                AlertCloseHandler,
                Language.Common.Close,
                null,
                null,
                true);
            return;
        }

        // Text made only of spaces, e.g. "   ", counts as missing.
        if (Helper.IsNullOrWhiteSpace(_content.Text))
        {
            PanelManager.OpenAlertDialog(
                Language.Message.Attention,
                Language.ClanStatute.EnterPartContent,
                AlertCloseHandler,
                Language.Common.Close,
                null,
                null,
                true);
            return;
        }

        _saving = true;

        // Handlers are added only here, once per save, and removed in ErrorHandler or Clean.
        CoreBase.Game.AllianceManager.AllianceRuleAdded += AllianceRuleAddedHandler;
        CoreBase.Game.AllianceManager.AllianceRuleUpdated += AllianceRuleUpdatedHandler;
        CoreBase.Server.Error.Error += ErrorHandler;

        // An existing rule is updated with its own id and position; a new one is added at
        // _position.
        if (_rule != null)
        {
            CoreBase.Server.Alliance.UpdateAllianceRule(_rule.Id, _rule.Position, title, _content.Text);
        }
        else
        {
            CoreBase.Server.Alliance.AddAllianceRule(_position, title, _content.Text);
        }
    }

    private void CancelHandler()
    {
        SoundManager.Instance.PlaySoundByName("click_base", string.Empty);
        BackHandler();
    }

    private void BackHandler()
    {
        CancelInternal(PanelManager.Back);
    }

    private void CloseHandler()
    {
        CancelInternal(PanelManager.CloseAll);
    }

    /// <summary>
    /// Compares the edits with the rule's stored title and text, or with empty strings for a new
    /// rule. Any difference opens a confirmation that runs acceptMethod with the window_close
    /// sound. Otherwise the close sound plays and acceptMethod runs at once.
    /// </summary>
    private void CancelInternal(EmptyHandler acceptMethod)
    {
        if (_saving || IsCleaning || PanelManager.Instance.IsPanelOpening)
            return;

        var currentTitle = _rule != null ? _rule.Title : string.Empty;
        var currentText = _rule != null ? _rule.Text : string.Empty;
        if (!StringEquals(_content.Title, currentTitle) || !StringEquals(_content.Text, currentText))
        {
            DoubleTextedAlertDialog.Show(
                Language.ClanStatute.SaveChangesContent,
                Language.ClanStatute.SaveChangesContent_SureContinue,
                acceptMethod,
                "window_close");
        }
        else
        {
            SoundManager.Instance.PlaySoundByName("window_close", string.Empty);
            acceptMethod();
        }
    }

    /// <summary>
    /// Null and empty count as equal, so a new rule whose fields were never typed in, e.g. null
    /// against "", is not seen as changed.
    /// </summary>
    private static bool StringEquals(string s1, string s2)
    {
        if (string.IsNullOrEmpty(s1) && string.IsNullOrEmpty(s2))
            return true;

        return string.Equals(s1, s2, StringComparison.InvariantCulture);
    }
    
    private void AlertCloseHandler()
    {
        SoundManager.Instance.PlaySoundByName("click_base", string.Empty);
        PanelManager.Back();
    }
}

public class AllianceChangeRulePanelContent : DynamicControl
{
    readonly Property<string> _privateTitleProperty = new Property<string>();
    readonly Property<string> _privateTextProperty = new Property<string>();

    /// <summary>
    /// With a null rule the fields stay unset, which StringEquals treats the same as empty.
    /// </summary>
    public AllianceChangeRulePanelContent(Data.AllianceRuleData rule)
        : base("AlliancePanel/Rules/AllianceChangeRulePanelContent")
    {
        if (rule == null)
            return;

        Title = rule.Title;
        Text = rule.Text;
    }

    public Property<string> TitleProperty { get { return _privateTitleProperty; } }
    public string Title
    {
        get { return TitleProperty.GetValue(); }
        set { TitleProperty.SetValue(value); }
    }

    public Property<string> TextProperty { get { return _privateTextProperty; } }
    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        UpdateCharecterLimit("Title", Braredex.Vikings.Server.API.Dictionary.CommonConstants.AllianceRuleTitleMaxLength);
        UpdateCharecterLimit("Text", Braredex.Vikings.Server.API.Dictionary.CommonConstants.AllianceRuleTextMaxLength);
    }

    /// <summary>
    /// Finds the child at path under the control's instance and reads the limit from the dictionary
    /// commons. The limit is applied to both the input and its label.
    /// </summary>
    private void UpdateCharecterLimit(string path, Braredex.Vikings.Server.API.Dictionary.CommonConstants constant)
    {
        var input = Instance.transform.Find(path).GetComponentInChildren<UIInputBase>();
        int limit = (int)CoreBase.Game.Dictionary.Commons[constant].Value;
        input.characterLimit = input.label.characterLimit = limit;
    }
}
