/*
 * Confirmation content for appointing the member passed as userData in the panel data.
 * CreateControls fills in the member's name, power, coordinates, avatar and button labels, then
 * backs out through PanelManager.Back if the member is no longer in the current user's alliance
 * list. Confirming calls ChangeLeadership, which sends the change request and waits on
 * BasePlugin.Waiting for the act.ald reply that WaitingChangeLeader handles. That reply closes
 * panels and shows a result alert; when leaveAlliance is set, the user leaves the alliance once
 * the alert is closed. If the member is removed while this content is open, ShowWarning blocks any
 * further confirmation.
 */
using Data;
using EZData;
using Server;
using System;
using System.Collections.Generic;
using UnityEngine;

public class AllianceSetMemberAsLeaderDialogContent : ControlWithAvatar
{
  protected AllianceMemberData _memberInfo;
  /// <summary>
  /// True only after CreateControls has found a member and until ShowWarning clears it; while it is
  /// false, the appoint button does nothing.
  /// </summary>
  private bool _canMakeAsLead;
  private readonly Property<string> _privateShortMessageProperty = new Property<string>();
  private readonly Property<string> _privateMemberNameProperty = new Property<string>();
  private readonly Property<string> _privateMemberPowerProperty = new Property<string>();
  private readonly Property<string> _privateMemberCityProperty = new Property<string>();
  private readonly Property<string> _privateMemberCityTextProperty = new Property<string>();
  private readonly Property<string> _privateMemberPowerTextProperty = new Property<string>();
  private readonly Property<string> _privateSetAsLeaderButtonTextProperty = new Property<string>();
  private readonly Property<string> _privateCancelButtonTextProperty = new Property<string>();

  public AllianceSetMemberAsLeaderDialogContent()
    : base("AlliancePanel/AllianceSetMemberAsLeaderDialogContent")
  {
  }

  public Property<string> ShortMessageProperty
  {
    get
    {
      return this._privateShortMessageProperty;
    }
  }

  public string ShortMessage
  {
    get
    {
      return this.ShortMessageProperty.GetValue();
    }
    set
    {
      this.ShortMessageProperty.SetValue(value);
    }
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

  public Property<string> MemberPowerProperty
  {
    get
    {
      return this._privateMemberPowerProperty;
    }
  }

  public string MemberPower
  {
    get
    {
      return this.MemberPowerProperty.GetValue();
    }
    set
    {
      this.MemberPowerProperty.SetValue(value);
    }
  }

  public Property<string> MemberCityProperty
  {
    get
    {
      return this._privateMemberCityProperty;
    }
  }

  public string MemberCity
  {
    get
    {
      return this.MemberCityProperty.GetValue();
    }
    set
    {
      this.MemberCityProperty.SetValue(value);
    }
  }

  public Property<string> MemberCityTextProperty
  {
    get
    {
      return this._privateMemberCityTextProperty;
    }
  }

  public string MemberCityText
  {
    get
    {
      return this.MemberCityTextProperty.GetValue();
    }
    set
    {
      this.MemberCityTextProperty.SetValue(value);
    }
  }

  public Property<string> MemberPowerTextProperty
  {
    get
    {
      return this._privateMemberPowerTextProperty;
    }
  }

  public string MemberPowerText
  {
    get
    {
      return this.MemberPowerTextProperty.GetValue();
    }
    set
    {
      this.MemberPowerTextProperty.SetValue(value);
    }
  }

  public Property<string> SetAsLeaderButtonTextProperty
  {
    get
    {
      return this._privateSetAsLeaderButtonTextProperty;
    }
  }

  public string SetAsLeaderButtonText
  {
    get
    {
      return this.SetAsLeaderButtonTextProperty.GetValue();
    }
    set
    {
      this.SetAsLeaderButtonTextProperty.SetValue(value);
    }
  }

  public Property<string> CancelButtonTextProperty
  {
    get
    {
      return this._privateCancelButtonTextProperty;
    }
  }

  public string CancelButtonText
  {
    get
    {
      return this.CancelButtonTextProperty.GetValue();
    }
    set
    {
      this.CancelButtonTextProperty.SetValue(value);
    }
  }

  public void SetAsLeaderButtonClick()
  {
    if (!this._canMakeAsLead)
      return;
    this.ChangeLeadership();
  }

  public void CancelButtonClick()
  {
    PanelManager.Back();
  }

  public void InfoButtonClick()
  {
    AllianceMemberData data = this.Data.Get<AllianceMemberData>("userData");
    if (data == null)
      return;
    // Removing before adding keeps a single subscription when the button is clicked again before
    // the statistics arrive.
    CoreBase.Game.EnemyManager.StatisticReceived -= new ParameterHandler<UserStatistic>(this.UserStatisticReceivedHandler);
    CoreBase.Game.EnemyManager.StatisticReceived += new ParameterHandler<UserStatistic>(this.UserStatisticReceivedHandler);
    CoreBase.Game.EnemyManager.RequestStatistic(data.User.Id);
  }

  public void GoToCity()
  {
    AllianceMemberData data = this.Data.Get<AllianceMemberData>("userData");
    if (data == null)
      return;
    // Navigates to the member's location point, read fresh from Data rather than from _memberInfo.
    CoreBase.Game.KingdomManager.NavigateToLocation(data.User.Location.Point, true, new Vector2());
  }

  public override void Clean()
  {
    // Detaches all three handlers this control may have subscribed.
    base.Clean();
    CoreBase.Game.AllianceManager.AllianceMemberRemoved -= new ParameterHandler<UserData>(this.AllianceMemberRemovedHandler);
    CoreBase.Game.EnemyManager.StatisticReceived -= new ParameterHandler<UserStatistic>(this.UserStatisticReceivedHandler);
    BasePlugin.Waiting -= new Parameter3Handler<string, CommandWaitingType, int>(this.WaitingChangeLeader);
  }

  protected override void CreateControls()
  {
    base.CreateControls();
    this.IsFlexibleHeight = this.IsFlexibleWidth = true;
    this._memberInfo = this.Data.Get<AllianceMemberData>("userData");
    // Without a member nothing is filled, no event is subscribed and _canMakeAsLead stays false.
    if (this._memberInfo == null)
      return;
    this._canMakeAsLead = true;
    this.ShortMessage = Language.Message.YouSureYouWantToAppointPlayerAsNewClanLeader;
    this.MemberName = DataHelper.GetUserName(this._memberInfo.User);
    // The naming is crossed: MemberPower and MemberCity hold the labels, while MemberPowerText and
    // MemberCityText hold the member's power figure and coordinates.
    this.MemberPowerText = Helper.FormatNumberWithSeparator(this._memberInfo.User.PowerTotal, ",", false);
    this.MemberPower = this.GetMemberPowerText();
    this.MemberCity = Language.Alliance_PlayerIn_ApplicationsForMembership_Screen.Coordinates;
    this.MemberCityText = Helper.CoordToUIString(this._memberInfo.User.Location.Point, true);
    this.InitButtons();
    this.InitAvatar(this._memberInfo.User.Photo);
    bool flag = false;
    // Linear scan of the alliance list by user Id to confirm the member still belongs to it.
    for (int index = 0; index < CoreBase.Game.User.AllianceMembers.List.Count; ++index)
    {
      if (CoreBase.Game.User.AllianceMembers.List[index].User.Id == this._memberInfo.User.Id)
      {
        flag = true;
        break;
      }
    }
    // The removal handler is attached before the membership test, so it is attached even when the
    // method then calls PanelManager.Back.
    CoreBase.Game.AllianceManager.AllianceMemberRemoved += new ParameterHandler<UserData>(this.AllianceMemberRemovedHandler);
    if (flag)
      return;
    PanelManager.Back();
  }

  /// <summary>
  /// Virtual hook; the base returns the localized power word followed by a colon and a space.
  /// </summary>
  protected virtual string GetMemberPowerText()
  {
    return Language.Message.Power + ": ";
  }

  protected virtual void InitButtons()
  {
    this.SetAsLeaderButtonText = Language.Common.AppointLeader;
    this.CancelButtonText = Language.Common.Cancel;
  }

  private void ChangeLeadership()
  {
    AllianceMemberData data = this.Data.Get<AllianceMemberData>("userData");
    if (data == null)
      return;
    // This is the same CityPhantom block as in the member row, but here the close action calls
    // PanelManager.Back twice.
    if (data.User.CityPhantom != null)
    {
      PanelManager.OpenAlertDialog(Language.Message.Attention, (string) Language.Message.Warnings[108], (System.Action) (() =>
      {
        PanelManager.Back();
        PanelManager.Back();
      }), Language.Common.Close, (System.Action) null, (string) null, false);
    }
    else
    {
      SoundManager.Instance.PlaySoundByName("make_alliance_leader", string.Empty);
      // The reply handler is attached before the request is sent, so a reply raised during
      // ChangeLeader is not missed.
      BasePlugin.Waiting += new Parameter3Handler<string, CommandWaitingType, int>(this.WaitingChangeLeader);
      CoreBase.Server.Alliance.ChangeLeader(data.User.Id);
    }
  }

  private void WaitingChangeLeader(string command, CommandWaitingType type, int errorCode)
  {
    // Ignores other commands, the None waiting type, and calls that arrive after the control is no
    // longer created; the handler stays attached until a matching reply arrives.
    if (command != "act.ald" || type == CommandWaitingType.None || !this.IsCreated)
      return;
    BasePlugin.Waiting -= new Parameter3Handler<string, CommandWaitingType, int>(this.WaitingChangeLeader);
    if (type == CommandWaitingType.Error)
    {
      // On error the whole parent panel closes with no message.
      PanelManager.Close(this.ParentPanel);
    }
    else
    {
      AllianceMemberData data = this.Data.Get<AllianceMemberData>("userData");
      if (data == null)
        return;
      string username = DataHelper.GetUserName(data.User);
      bool leaveAlliance = this.Data.Get<bool>("leaveAlliance");
      // Without leaveAlliance every panel closes. With it, two Back calls are made instead, and
      // the alert's close action then sends LeaveAlliance.
      if (!leaveAlliance)
        PanelManager.CloseAll();
      else
      {
        PanelManager.Back();
        PanelManager.Back();
      }
      // The new leader's name fills both format arguments 0 and 1; leaveAlliance is captured so
      // the close action knows whether to leave.
      PanelManager.OpenAlertDialog(Language.Message.Attention, string.Format(Language.MailMoreDetailed_Dialogs.PlayerBeenChosenNewLeaderOfYourClan, (object) username, (object) username), (System.Action) (() =>
      {
        PanelManager.Back();
        if (!leaveAlliance)
          return;
        CoreBase.Server.Alliance.LeaveAlliance();
      }), Language.Common.Close, (System.Action) null, (string) null, false);
    }
  }

  private void ShowWarning()
  {
    // Cleared before the alert so the appoint button stays inert even after the alert is
    // dismissed.
    this._canMakeAsLead = false;
    PanelManager.OpenAlertDialog(Language.Message.Attention, string.Format((string) Language.Message.Notifications[20], (object) this._memberInfo.User.Name), (System.Action) (() =>
    {
      PanelManager.Back();
      PanelManager.Back();
    }), Language.Common.Close, (System.Action) null, (string) null, false);
  }

  private void UserStatisticReceivedHandler(UserStatistic v)
  {
    CoreBase.Game.EnemyManager.StatisticReceived -= new ParameterHandler<UserStatistic>(this.UserStatisticReceivedHandler);
    // One-shot: the handler detaches itself before opening the enemy player panel on the Info tab.
    PanelManager.ShowEnemyPlayerPanel(v, EnemyPlayerPanel.EnemyPlayerPanelTab.Info);
  }

  private void AllianceMemberRemovedHandler(UserData user)
  {
    // Reacts only to removal of the member shown here; _memberInfo is set because this handler is
    // attached only after the null check in CreateControls.
    if (user.Id != this._memberInfo.User.Id)
      return;
    CoreBase.Game.AllianceManager.AllianceMemberRemoved -= new ParameterHandler<UserData>(this.AllianceMemberRemovedHandler);
    this.ShowWarning();
  }
}
