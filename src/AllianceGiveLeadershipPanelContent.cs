/*
 * Searchable list of the alliance members who can be given leadership. CreateView builds the
 * search control, a container and the event subscriptions. CreateMembersList then rebuilds the
 * container from the current user's member list, applying the lowercase name filter held in
 * _memberName. Search clicks, member removals and member additions all lead back to
 * CreateMembersList, and Clean detaches the two alliance events.
 */
using Data;
using System;
using System.Collections.Generic;

public class AllianceGiveLeadershipPanelContent : DynamicControl
{
  private Scroll _scroll;
  private AllianceSearchMemberControl _allianceSearchlMemberControl;
  private string _memberName;
  private List<AllianceMemberData> _members;
  private NoBlock _noBlock;
  private DynamicControl _container;

  public AllianceGiveLeadershipPanelContent()
    : base("EmptyControlWithBackground")
  {
  }

  protected Scroll Scroll
  {
    get
    {
      return this._scroll;
    }
  }

  /// <summary>
  /// Undoes the two subscriptions made in CreateView so their handlers no longer rebuild this
  /// control after it is cleaned.
  /// </summary>
  public override void Clean()
  {
    base.Clean();
    CoreBase.Game.AllianceManager.AllianceMemberRemoved -= new ParameterHandler<UserData>(this.AllianceMemberRemovedHandler);
    CoreBase.Server.Alliance.AllianceAddMember -= new ParameterHandler<AllianceMemberEventData>(this.AllianceMemberAddedHandler);
  }

  protected override void CreateControls()
  {
    base.CreateControls();
    this.IsFlexibleWidth = this.IsFlexibleHeight = true;
    this._memberName = string.Empty;
    this.CreateView();
  }

  protected virtual void AddBigSpacing()
  {
    this.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(14));
  }

  protected virtual void AddSmallSpacing()
  {
    this.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(8));
  }

  protected virtual void AddBeforeScrollSpacing(DynamicControl layout)
  {
  }

  protected virtual void AddScrollMessagesSpacing()
  {
  }

  private void CreateView()
  {
    this.AddBigSpacing();
    this._allianceSearchlMemberControl = IoCSetup.Resolve<AllianceSearchMemberControl>(new object[0]);
    this._container = new DynamicControl((string) null);
    // This first scroll and no-members block are cleaned and replaced by CreateMembersList before
    // anything adds them to the view.
    this._scroll = new Scroll();
    this._noBlock = new NoBlock(Language.Alliance_PlayerIn_TransferPower_Screen.NoMembersInClan){ IsFlexibleHeight = true };
    this._allianceSearchlMemberControl.OnClickEvent += new ParameterHandler<string>(this.MemberSearchHandler);
    this.AddChild<AllianceSearchMemberControl>(this._allianceSearchlMemberControl);
    this.AddSmallSpacing();
    this.AddChild<DynamicControl>(this._container);
    this.AddBigSpacing();
    this._container.IsFlexibleHeight = true;
    this.CreateMembersList();
    CoreBase.Game.AllianceManager.AllianceMemberRemoved += new ParameterHandler<UserData>(this.AllianceMemberRemovedHandler);
    CoreBase.Server.Alliance.AllianceAddMember += new ParameterHandler<AllianceMemberEventData>(this.AllianceMemberAddedHandler);
  }

  private void CreateMembersList()
  {
    this._members = CoreBase.Game.User.AllianceMembers.List;
    if (this._noBlock != null)
    {
      this._noBlock.Clean();
      this._noBlock = (NoBlock) null;
    }
    if (this._scroll != null)
    {
      this._scroll.Clean();
      this._scroll = (Scroll) null;
    }
    this._container.CleanChilds();
    // A single-entry member list shows the no-members block in place of a scroll.
    if (this._members.Count == 1)
    {
      this._noBlock = new NoBlock(Language.Alliance_PlayerIn_TransferPower_Screen.NoMembersInClan){ IsFlexibleHeight = true };
      this._container.AddChild<NoBlock>(this._noBlock);
    }
    else
    {
      this.AddBeforeScrollSpacing(this._container);
      this._scroll = this._container.AddChild<Scroll>();
      // An empty filter shows everyone. Otherwise a row needs its lowercased name to contain the
      // already-lowercased filter, so abc matches Abcd. The current user is always skipped.
      bool flag = string.IsNullOrEmpty(this._memberName);
      for (int index = 0; index < this._members.Count; ++index)
      {
        AllianceMemberData member = this._members[index];
        if (member.User.Id != CoreBase.Game.User.Id && (flag || member.User.Name.ToLower().Contains(this._memberName)))
        {
          this._scroll.AddChild<AllianceGiveLeadershipMemberControl>(IoCSetup.Resolve<AllianceGiveLeadershipMemberControl>(new object[1]
          {
            (object) member
          }));
          // Spacing follows a row unless that row is the list's last entry. The test is on list
          // position, so if only entries 0 and 1 of three are shown, both get spacing.
          if (index + 1 < this._members.Count)
            this.AddScrollMessagesSpacing();
        }
      }
    }
    this.Update();
    // The not-found note shows only when a filter is set and no scroll rows exist, including the
    // no-members case where _scroll is null.
    this._allianceSearchlMemberControl.SetFindedMembers(this._memberName, !string.IsNullOrEmpty(this._memberName) && (this._scroll == null || this._scroll.ChildCount == 0));
  }

  private void MemberSearchHandler(string memberName)
  {
    // A name of two characters or fewer clears the filter, so ab lists everyone. Abc becomes abc,
    // and repeating the current filter skips the rebuild.
    if (memberName.Length > 2)
    {
      if (this._memberName.Equals(memberName.ToLower()))
        return;
      this._memberName = memberName.ToLower();
    }
    else
      this._memberName = string.Empty;
    this.CreateMembersList();
  }

  private void AllianceMemberRemovedHandler(UserData user)
  {
    // Defers the rebuild by one frame through Helper.Wait1Frame instead of rebuilding inside the
    // event.
    Helper.Wait1Frame(new System.Action(this.CreateMembersList));
  }

  private void AllianceMemberAddedHandler(AllianceMemberEventData data)
  {
    Helper.Wait1Frame(new System.Action(this.CreateMembersList));
  }
}
