/*
 * Shows a scrolling list of alliance members for one competition, whose timer id comes from the
 * panel data. CreateControls builds the background and checks that the user still has that
 * competition. If not, it opens the events list; otherwise it subscribes to the server event and
 * requests the members. The handler unsubscribes itself and lists the competitors by points. If
 * the counts differ, it adds a title and the alliance members missing from the competition, sorted
 * by name. Clean also removes the subscription, for when no reply arrived before the panel closed.
 */
using Data;
using EZData;
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;


public class CompetitionAllianceMembersPanel : CaptionPanel
{
    protected BackgroundControl _background;
    private Scroll _scroll;


    public CompetitionAllianceMembersPanel()
    { }

    public override void Clean()
    {
        base.Clean();
        CoreBase.Server.Competitions.CompetitionAllianceMembers -= CompetitionAllianceMembersHandler;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        IsFlexibleHeight = IsFlexibleWidth = true;
        PanelCaption = Language.DailyCompetitions_Dialog.Connected_Win_Name_PointsMemberClan;

        TopBorder();
        _background = AddChild<BackgroundControl>();
        AddTopSpacing();

        // Lays out the empty background first, so the panel has a size while the member request is
        // pending.
        Update();

        int timerId = Data.Get<int>("timerId");
        // A timer id the user no longer holds sends the user back to the events list, and nothing
        // is requested.
        if (!CoreBase.Game.User.Competitions.ContainsKey(timerId))
        {
            PanelManager.OpenEventsListPanel();
            return;
        }

        // The handler is attached before the request is sent, so a reply that arrives immediately
        // is not missed.
        CoreBase.Server.Competitions.CompetitionAllianceMembers += CompetitionAllianceMembersHandler;
        CoreBase.Server.Competitions.GetAllianceMembers(timerId);
    }

    protected virtual void TopBorder()
    { }

    protected virtual void AddTopSpacing()
    {
        _background.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(16));
    }

    protected virtual void AddBottomSpacing()
    {
        _background.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(16));
    }

    protected virtual void AddScrollSpacing()
    {
        _scroll.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(8));
    }

    private void CompetitionAllianceMembersHandler(CompetitionData competition)
    {
        // Unsubscribing here makes this a one-shot handler, so a later reply cannot add a second
        // scroll.
        CoreBase.Server.Competitions.CompetitionAllianceMembers -= CompetitionAllianceMembersHandler;

        _scroll = _background.AddChild<Scroll>();
        // Items that scroll out of view are disabled, and ItemVisibleChangedHandler toggles their
        // GameObjects to match.
        _scroll.DisableInvisibleItems = true;
        _scroll.ItemVisibleChanged += ItemVisibleChangedHandler;

        var userMembers = competition.Members;
        // Sorts in descending order of points, so a member with 120 comes before one with 80.
        userMembers.Sort((x, y) => y.Points.CompareTo(x.Points));
        foreach (UserCompetitionMemberData mmb in userMembers)
        {
			_scroll.AddChild<CompetitionAllianceMemberControl>(new CompetitionAllianceMemberControl(mmb));
        }

        var allianceMembers = CoreBase.Game.User.AllianceMembers.List;
        // Only the counts are compared, so equal sizes skip the non-participant section entirely.
        if (userMembers.Count != allianceMembers.Count)
        {
            _scroll.AddChild<KingdomCompetitionMembersListTitle>();
            AddScrollSpacing();
            allianceMembers.Sort((mmb1, mmb2) => string.Compare(mmb1.User.Name, mmb2.User.Name));
            for (int i = 0; i < allianceMembers.Count; i++)
            {
                bool exist = false;
                // A linear search of the competitors for each alliance member, matched by user id.
                for (int j = 0; j < userMembers.Count; j++)
                {
                    if (userMembers[j].User.Id == allianceMembers[i].User.Id)
                    {
                        exist = true;
                        break;
                    }
                }
                if (!exist)
                {
                    _scroll.AddChild<CompetitionAllianceMemberControl>(new CompetitionAllianceMemberControl(allianceMembers[i]));
                }
            }
        }

        AddBottomSpacing();

        Update();
    }
    
    /// <summary>
    /// Shows or hides the GameObject of a member row as the scroll reports visibility changes;
    /// other control types are ignored.
    /// </summary>
    private void ItemVisibleChangedHandler(DynamicControl control, bool isVisible)
    {
        var item = control as CompetitionAllianceMemberControl;
        if (item != null)
        {
            item.Instance.SetActive(isVisible);
        }
    }

}
