/*
 * Backs the alliance wall message dialog. Four EZData string properties feed the bound view.
 * SendButtonClick checks MessageInput before posting it to the wall of the alliance id stored in
 * Data under "allianceId". The checks run in order: empty text, more than 150 characters,
 * whitespace only, then any character that Helper.IsAcceptableSymbolForText rejects. Each failed
 * check opens an alert whose action goes back, and text is sent and the dialog closed only when
 * every check passes.
 */
using EZData;
using System;

public class AllianceWallWriteMessageDialogContent : DynamicControl
{
    /// <summary>
    /// Each Property is created once and its getter always returns that same instance; the string
    /// wrappers read and write through it.
    /// </summary>
    private readonly EZData.Property<string> _privateShortMessageProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateMessageInputProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateSendButtonTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateCloseButtonTextProperty = new EZData.Property<string>();

    public AllianceWallWriteMessageDialogContent() : base("AlliancePanel/AllianceWallWriteMessageDialog") {}

    public EZData.Property<string> ShortMessageProperty {
      get {
        return _privateShortMessageProperty;
      }
    }

    public string ShortMessage {
      get {
        return ShortMessageProperty.GetValue();
      }

      set {
        ShortMessageProperty.SetValue(value);
      }
    }

    public EZData.Property<string> MessageInputProperty {
      get {
        return _privateMessageInputProperty;
      }
    }

    public string MessageInput {
      get {
        return MessageInputProperty.GetValue();
      }

      set {
        MessageInputProperty.SetValue(value);
      }
    }

    public EZData.Property<string> SendButtonTextProperty {
      get {
        return _privateSendButtonTextProperty;
      }
    }

    public string SendButtonText {
      get {
        return SendButtonTextProperty.GetValue();
      }

      set {
        SendButtonTextProperty.SetValue(value);
      }
    }

    public EZData.Property<string> CloseButtonTextProperty {
      get {
        return _privateCloseButtonTextProperty;
      }
    }

    public string CloseButtonText {
      get {
        return CloseButtonTextProperty.GetValue();
      }

      set {
        CloseButtonTextProperty.SetValue(value);
      }
    }

    public void SendButtonClick()
    {
      if (this.MessageInput.Length == 0)
      {
        PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.EnterTextOfMessage, new Action(PanelManager.Back), Language.Common.Close, (Action) null, (string) null, false);
      }
      else
      {
        if (this.MessageInput.Length > 150)
        {
          PanelManager.OpenAlertDialog(Language.Message.Attention, string.Format(Language.Alliance_PlayerIn_Dialog.MaxLengthOfMessage150Symbols, (object) 150), new Action(PanelManager.Back), Language.Common.Close, (Action) null, (string) null, false);
        }
        else
        {
          string input = this.MessageInput;
          // Catches input such as "   ", which passes both length checks.
          if (string.IsNullOrEmpty(input.Trim()))
          {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.EnterTextOfMessage, new Action(PanelManager.Back), Language.Common.Close, (Action) null, (string) null, false);
          }
          else
          {
            // The first rejected character shows the alert and stops the send.
            for (int i = 0; i < this.MessageInput.Length; ++i)
            {
              char c = this.MessageInput[i];
              if (!Helper.IsAcceptableSymbolForText(c))
              {
                PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouEnteredInvalidSymbol, new Action(PanelManager.Back), Language.Common.Close, (Action) null, (string) null, false);
                return;
              }
            }
            SoundManager.Instance.PlaySoundByName("click_base", string.Empty);
            int id = this.Data.Get<int>("allianceId");
            CoreBase.Server.Alliance.WallAddMessage(id, this.MessageInput);
            // The wall list is re-requested when the target is not the user's own alliance: the
            // user has no alliance, its id is 0, or the id differs.
            if (CoreBase.Game.User.Alliance == null || CoreBase.Game.User.Alliance.Id == 0 || CoreBase.Game.User.Alliance.Id != id)
              CoreBase.Server.Alliance.WallList(id);
            // Closes the dialog after the message is sent.
            PanelManager.Back();
          }
        }
      }
    }

    public void CloseButtonClick()
    {
      SoundManager.Instance.PlaySoundByName("window_close", string.Empty);
      PanelManager.Back();
    }

    protected override void CreateControls()
    {
      base.CreateControls();
      this.SetShortMessage();
      // Starts empty, so the first length check finds 0 until the user types.
      this.MessageInput = string.Empty;
      this.SendButtonText = Language.Common.Send;
      this.CloseButtonText = Language.Common.Cancel;
    }

    protected virtual void SetShortMessage()
    {
      // The number 150 is wrapped in bracket markup tags and placed into the localized limit text,
      // which gets its own outer markup pair.
      string textFromInt = string.Format("[fff5bb]{0}[-]", (object) 150);
      this.ShortMessage = string.Format("[dca563]" + Language.Alliance_PlayerIn_Dialog.MaxLengthOfMessage150Symbols + "[-]", (object) textFromInt);
    }
  }
