/*
 * Row control for one alliance member in the give-leadership list, built from an
 * AllianceMemberData. CreateControls shows the member's name, avatar and role, and dims the name
 * when the member's CityPhantom is set. Clicking the appoint button either shows a warning for
 * such a member or opens AllianceSetMemberAsLeaderDialog with the member and flags in its panel
 * data.
 */
using System;
using Data;
using EZData;

public class AllianceGiveLeadershipMemberControl : ControlWithAvatar
{
  protected readonly AllianceMemberData _data;
  private readonly Property<string> _privateMemberNameProperty = new Property<string>();
  private readonly Property<string> _privateMemberRoleProperty = new Property<string>();
  private readonly Property<string> _privateSetAsLeaderButtonTitleProperty = new Property<string>();

  public AllianceGiveLeadershipMemberControl(AllianceMemberData data)
    : base("AlliancePanel/AllianceGiveLeadershipMemberControl")
  {
    this._data = data;
  }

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

  public Property<string> MemberRoleProperty
  {
    get
    {
      return this._privateMemberRoleProperty;
    }
  }

  public string MemberRole
  {
    get
    {
      return this.MemberRoleProperty.GetValue();
    }
    set
    {
      this.MemberRoleProperty.SetValue(value);
    }
  }

  public Property<string> SetAsLeaderButtonTitleProperty
  {
    get
    {
      return this._privateSetAsLeaderButtonTitleProperty;
    }
  }

  public string SetAsLeaderButtonTitle
  {
    get
    {
      return this.SetAsLeaderButtonTitleProperty.GetValue();
    }
    set
    {
      this.SetAsLeaderButtonTitleProperty.SetValue(value);
    }
  }

  public void SetAsLeaderButtonClick()
  {
    // A member with a CityPhantom cannot be given leadership from here; the same check is repeated
    // in the dialog content's ChangeLeadership.
    if (this._data.User.CityPhantom != null)
    {
      PanelManager.OpenAlertDialog(Language.Message.Attention, (string) Language.Message.Warnings[108], new System.Action(PanelManager.Back), Language.Common.Close, (System.Action) null, (string) null, false);
    }
    else
    {
      // The keys caption, userData and leaveAlliance are the ones AllianceSetMemberAsLeaderDialog
      // and its content read from their Data; leaveAlliance is passed on from this row's own Data.
      PanelData panelData = new PanelData();
      panelData.Set("caption", Language.Alliance_PlayerIn_TransferPower_Screen.Win_Name);
      panelData.Set("userData", (object) this._data);
      panelData.Set("leaveAlliance", (object) this.Data.Get<bool>("leaveAlliance"));
      SoundManager.Instance.PlaySoundByName("click_base", string.Empty);
      PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AllianceSetMemberAsLeaderDialog>(), panelData, -1f);
    }
  }

  /// <summary>
  /// Virtual so a derived layout can point at a different widget; the base looks up the child named
  /// MemberName on the instance.
  /// </summary>
  protected virtual UIWidget MemberNamePath
  {
    get
    {
      return this.Instance.transform.Find("MemberName").GetComponent<UIWidget>();
    }
  }

  protected override void CreateControls()
  {
    base.CreateControls();
    this.MemberName = DataHelper.GetUserName(this._data.User);
    this.InitAvatar(this._data.User.Photo);
    UIWidget memberNamePath = this.MemberNamePath;
    // Full opacity marks an appointable member and half opacity marks one with a CityPhantom,
    // matching the check in the click handler.
    if (this._data.User.CityPhantom == null)
      memberNamePath.alpha = 1f;
    else
      memberNamePath.alpha = 0.5f;
    this.SetMemberRole();
    this.SetAsLeaderButtonTitle = Language.Common.AppointLeader;
  }

  protected virtual void SetMemberRole()
  {
    // The label and the role name are each wrapped in a color tag closed by [-]; the role enum's
    // integer value indexes the localized positions list.
    this.MemberRole = string.Format("[dca563]{0}[-] [ffe49c]{1}[-]", (object) Language.Alliance_PlayerIn_TransferPower_Screen.Position, (object) Language.Alliance_PlayerIn_Dialog.Positions[(int) this._data.Role].Value);
  }
}
