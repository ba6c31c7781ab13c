/*
 * Search box for member names, used by the give-leadership list. SearchClick checks the length of
 * the entered text and raises OnClickEvent with the raw text. The list answers through
 * SetFindedMembers, which shows or hides a not-found note carrying the searched name.
 */
using System;
using EZData;

public class AllianceSearchMemberControl : DynamicControl
{
  private readonly Property<string> _privateMemberNameProperty = new Property<string>();
  private readonly Property<string> _privateSearchBtnTitleProperty = new Property<string>();
  private readonly Property<string> _privateInfoTitleProperty = new Property<string>();
  private readonly Property<bool> _privateInfoTitleVisibleProperty = new Property<bool>();

  public AllianceSearchMemberControl()
    : base("AlliancePanel/AllianceSearchMemberControl")
  {
  }

  public event ParameterHandler<string> OnClickEvent;

  public Property<string> MemberNameProperty
  {
    get
    {
      return this._privateMemberNameProperty;
    }
  }

  public string MemberName
  {
    get
    {
      return this.MemberNameProperty.GetValue();
    }
    set
    {
      this.MemberNameProperty.SetValue(value);
    }
  }

  public Property<string> SearchBtnTitleProperty
  {
    get
    {
      return this._privateSearchBtnTitleProperty;
    }
  }

  public string SearchBtnTitle
  {
    get
    {
      return this.SearchBtnTitleProperty.GetValue();
    }
    set
    {
      this.SearchBtnTitleProperty.SetValue(value);
    }
  }

  public Property<string> InfoTitleProperty
  {
    get
    {
      return this._privateInfoTitleProperty;
    }
  }

  public string InfoTitle
  {
    get
    {
      return this.InfoTitleProperty.GetValue();
    }
    set
    {
      this.InfoTitleProperty.SetValue(value);
    }
  }

  public Property<bool> InfoTitleVisibleProperty
  {
    get
    {
      return this._privateInfoTitleVisibleProperty;
    }
  }

  public bool InfoTitleVisible
  {
    get
    {
      return this.InfoTitleVisibleProperty.GetValue();
    }
    set
    {
      this.InfoTitleVisibleProperty.SetValue(value);
    }
  }

  public void SearchClick()
  {
    // Empty text passes. A length of 1–2 or above 20 opens an alert, but the event still fires
    // afterwards with the same text, and the list then treats names of two characters or fewer as
    // no filter.
    if (this.MemberName.Length != 0 && (this.MemberName.Length < 3 || this.MemberName.Length > 20))
      PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaveToEnterFrom3To20Symbols, new System.Action(PanelManager.Back), Language.Common.Close, (System.Action) null, (string) null, false);
    if (this.OnClickEvent == null)
      return;
    this.OnClickEvent(this.MemberName);
  }

  protected override void CreateControls()
  {
    base.CreateControls();
    this.SearchBtnTitle = Language.Common.Search;
    // Starts with empty text so the Length checks in SearchClick have a string to read.
    this.MemberName = string.Empty;
    this.InfoTitle = Language.Alliance_PlayerIn_TransferPower_Screen.NoPlayerInClan;
  }

  public void SetFindedMembers(string memberName, bool isVisible)
  {
    this.InfoTitleVisible = isVisible;
    // When the note is hidden, InfoTitle keeps its previous text.
    if (!this.InfoTitleVisible)
      return;
    this.SetInfoTitle(memberName);
  }

  protected virtual void SetInfoTitle(string memberName)
  {
    // The name, wrapped in a color tag, is passed as format argument 0 to the localized text that
    // CreateControls first shows unformatted.
    this.InfoTitle = string.Format(Language.Alliance_PlayerIn_TransferPower_Screen.NoPlayerInClan, (object) ("[fffaad]" + memberName + "[-]"));
  }
}
