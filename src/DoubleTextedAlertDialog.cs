/*
 * Shows a confirmation dialog with two texts and yes and no buttons. Show packs the texts, button
 * labels, yes action and yes sound into PanelData under private keys and opens the dialog. The
 * dialog's CreateControls adds an Attention caption and reads the same keys back to build the
 * control. Yes plays the given sound, closes the dialog and then runs the action; cancel plays the
 * close sound and only closes.
 */
using UnityEngine;

public class DoubleTextedAlertControl : DynamicControl
{
    /// <summary>
    /// Run by YesClick after the dialog's panel has been closed.
    /// </summary>
    private readonly EmptyHandler _yesAction;
    private readonly string _soundOnYes;

    readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();
    public DoubleTextedAlertControl(string text, string secondText, string yesText, string noText, EmptyHandler yesAction, string soundOnYes)
        : base("DoubleTextedAlertControl")
    {

        Text = text;
        SecondText = secondText;
        YesText = yesText;
        NoText = noText;

        _yesAction = yesAction;
        _soundOnYes = soundOnYes;
    }

    public EZData.Property<string> TextProperty { get { return _privateTextProperty; } }
    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    readonly EZData.Property<string> _privateSecondTextProperty = new EZData.Property<string>();
    public EZData.Property<string> SecondTextProperty { get { return _privateSecondTextProperty; } }
    public string SecondText
    {
        get { return SecondTextProperty.GetValue(); }
        set { SecondTextProperty.SetValue(value); }
    }

    readonly EZData.Property<string> _privateYesTextProperty = new EZData.Property<string>();
    public EZData.Property<string> YesTextProperty { get { return _privateYesTextProperty; } }
    public string YesText
    {
        get { return YesTextProperty.GetValue(); }
        set { YesTextProperty.SetValue(value); }
    }

    readonly EZData.Property<string> _privateNoTextProperty = new EZData.Property<string>();
    public EZData.Property<string> NoTextProperty { get { return _privateNoTextProperty; } }
    public string NoText
    {
        get { return NoTextProperty.GetValue(); }
        set { NoTextProperty.SetValue(value); }
    }

    /// <summary>
    /// The dialog closes before _yesAction runs. This matters for callers such as
    /// AllianceChangeRulePanel, whose yes action is PanelManager.Back or CloseAll.
    /// </summary>
    public void YesClick()
    {
        SoundManager.Instance.PlaySoundByName(_soundOnYes, string.Empty);
        PanelManager.Close(ParentPanel);
        _yesAction();
    }

    public void CancelClick()
    {
        // Cancel always uses the window_close sound, whatever was given for yes.
        SoundManager.Instance.PlaySoundByName("window_close", false, string.Empty);
        PanelManager.Close(ParentPanel);
    }
}

public class DoubleTextedAlertDialog : DynamicDialog
{     
    private const string YesActionKey = "yesAction";
    private const string TextKey = "text";
    private const string YesTextKey = "yesText";
    private const string NoTextKey = "noText";
    private const string SecondTextKey = "secondText";
    private const string SoundOnYesKey = "soundOnYes";
    
    public DoubleTextedAlertDialog()
        : base("EmptyDialogWithShading", new Point(566, 402))
    {
    }

    public DoubleTextedAlertDialog(int width, int height)
        : base("EmptyDialogWithShading", new Point(width, height))
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

		AddChild(new DialogCaptionControl(Language.Message.Attention));
        AddChangeRuleControl(this);
    }

    /// <summary>
    /// Virtual so a subclass can place the control in another layout. The keys read here must match
    /// the ones Show writes.
    /// </summary>
    protected virtual void AddChangeRuleControl(DynamicControl layout)
    {
        layout.AddChild(new DoubleTextedAlertControl(
            this.Data.Get<string>(TextKey),
            this.Data.Get<string>(SecondTextKey),
            this.Data.Get<string>(YesTextKey),
            this.Data.Get<string>(NoTextKey),
            this.Data.Get<EmptyHandler>(YesActionKey),
            this.Data.Get<string>(SoundOnYesKey)));
    }

    /// <summary>
    /// yesText and noText fall back to the localized Yes and No when null, and soundOnYes defaults
    /// to "click_base". The dialog type is resolved through IoCSetup before it opens.
    /// </summary>
    public static void Show(string text, string secondtext, EmptyHandler yesAction, string soundOnYes = "click_base", string yesText = null, string noText = null)
    {
        // Setting up data
        PanelData data = new PanelData();
        data.Set(TextKey, text);
        data.Set(YesActionKey, yesAction);
        data.Set(YesTextKey, yesText ?? Language.Common.Yes);
        data.Set(NoTextKey, noText ?? Language.Common.Noo);
        data.Set(SoundOnYesKey, soundOnYes);
        data.Set(SecondTextKey, secondtext);

        // Opening panel.
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<DoubleTextedAlertDialog>(), data);
    }      
}
