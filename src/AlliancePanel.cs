//Alliance/Windows/Panels/AlliancePanel.cs

using Data;
using Braredex.Vikings.Server.API;
using UnityEngine;

/// <summary>
/// Main clan window built around a TabControl. With no clan, meaning a null Alliance or Id 0, it
/// shows create, search and requests tabs. In a clan it shows my-clan, members, management (chief
/// or vice only) and the clan list. The selected tab index is saved in Data under "tabIndex" and
/// restored when the tabs are rebuilt.
/// </summary>
public class AlliancePanel : CaptionPanel
{
    private TabControl _tabs;

    /// <summary>
    /// Ids of the clan menu entries: AllianceMenuBlockControl takes one as its Type, and the tabs'
    /// BlockSelectedHandler cases and AllianceMarketMainMenuPanelContent use the same numbers.
    /// </summary>
    public static class MenuListType
    {
        public const int CHARTER = 0;
        public const int WALL_WITH_POSTS = 2;
        public const int STATISTICS = 3;
        public const int BATTLES = 4;
        public const int ALLIANCE_GIFTS = 5;
        public const int HELPS = 6;
        public const int ALLIANCE_STORE = 7;
        public const int ARMY_TRAINING = 8;
        public const int SMS_TO_ALL = 9;
        public const int LEAVE_ALLIANCE = 10;
        public const int ABOUT_DRAFTS = 11;
        public const int ENTRY_REQUESTS = 12;
        public const int INVITES_SENT = 13;
        public const int CHANGE_NAME = 14;
        public const int CHANGE_EMBLEM = 15;
        public const int CHANGE_DESCRIPTION = 16;
        public const int TRANSFER_LEADERSHIP = 17;
        public const int DISBAND_ALLIANCE = 18;
        public const int STORE = 19;
        public const int CATALOGUE = 20;
        public const int HISTORY = 21;
    }

    public AlliancePanel()
    {
    }

    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.AllianceManager.AllianceChanged -= AllianceChanged;
    }

    /// <summary>
    /// Both builders remove every tab first, so AllianceChanged can call either one to switch
    /// layouts.
    /// </summary>
    private void CreateEmptyAlliancePanel()
    {
        Caption = Language.Alliance_PlayerNotIn_Dialog.Win_Name;
        _tabs.RemoveTabs();
        AddCreateAllianceTabControl();
        AddAlliancesListControl(true);
        AddRequestsTabControl();
    }

    private void CreateAlliancePanel()
    {
        Caption = GetAlliancePanelCaption();
        _tabs.RemoveTabs();
        AddMyAllianceTabControl();
        AddAllianceMembersTabControl();
        AddAllianceManagementTabControl();
        AddAlliancesListControl(false);
    }

    private void AddCreateAllianceTabControl()
    {
        DynamicControl content;
        // A non-null CityPhantom selects the other-kingdom variant of the create tab.
        if (CoreBase.Game.User.CurrentCity.CityPhantom != null)
        {
            content = IoCSetup.Resolve<CreateAllianceAnotherKingdomTabControl>();
        }
        else
        {
            content = IoCSetup.Resolve<CreateAllianceTabControl>();
        }

        _tabs.AddTab(content, TabButtonIcons.Create).Text = Language.Alliance_PlayerNotIn_Dialog.Tab_CreateClan;
    }

    private void AddRequestsTabControl()
    {
        var content = IoCSetup.Resolve<RequestsTabControl>();
        _tabs.AddTab(content, TabButtonIcons.Request).Text = Language.Alliance_PlayerNotIn_Dialog.Tab_Requests;
    }

    private void AddMyAllianceTabControl()
    {
        var content = IoCSetup.Resolve<MyAllianceTabControl>();
        _tabs.AddTab(content, TabButtonIcons.MyAlliances).Text = Language.Alliance_PlayerIn_Dialog.Tab_MyClan;
    }

    private void AddAllianceMembersTabControl()
    {
        var content = IoCSetup.Resolve<AllianceMembersTabControl>();
        _tabs.AddTab(content, TabButtonIcons.StructureAlliances).Text = Language.Alliance_PlayerIn_Dialog.Tab_ClanMembers;
    }

    private void AddAllianceManagementTabControl()
    {
        // Other roles get no management tab, so their clan layout has 3 tabs. AllianceChanged
        // compares TabsCount against 3 and 4 based on this.
        if (CoreBase.Game.User.AllianceRole != AllianceMemberRoleType.Chief
            && CoreBase.Game.User.AllianceRole != AllianceMemberRoleType.Vice)
        {
            return;
        }
        var content = IoCSetup.Resolve<AllianceManagementTabControl>();
        _tabs.AddTab(content, TabButtonIcons.ManageAlliance).Text = Language.Alliance_PlayerIn_Dialog.Tab_Management;
    }

    private void AddAlliancesListControl(bool value)
    {
        // The flag is passed to the resolved list control and picks the tab text: true gives the
        // no-clan search caption.
        var content = IoCSetup.Resolve<AlliancesListControl>(value);
        _tabs.AddTab(content, TabButtonIcons.ListAlliances).Text =
            value ? Language.Alliance_PlayerNotIn_Dialog.Tab_SearchClans : Language.Alliance_PlayerIn_Dialog.Tab_ListOfClans;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        DontCleanPanel = true;

        CoreBase.Game.AllianceManager.AllianceChanged += AllianceChanged;
        _tabs = new TabControl("TabButton", "TabControl");
        AddChild(_tabs);
        // Every later selection change writes the new index to Data["tabIndex"], which
        // CreateControls and AllianceChanged read back.
        _tabs.Changed += TabChangedHandler;
        if (CoreBase.Game.User.Alliance == null
            || CoreBase.Game.User.Alliance.Id == 0)
        {
            CreateEmptyAlliancePanel();
        }
        else
        {
            CreateAlliancePanel();
        }

        // Reselects the index stored in Data, whichever layout was just built.
        int tabIndex = Data.Get<int>("tabIndex");
        _tabs.SetSelectedIndex(tabIndex);
    }

    protected virtual string GetAlliancePanelCaption()
    {
        return CoreBase.Game.User.Alliance.Name;
    }

    private void TabChangedHandler()
    {
        Data.Set("tabIndex", _tabs.SelectedIndex);
    }

    /// <summary>
    /// Ignored until the panel is created. A change other than Update rebuilds the whole tab set.
    /// An Update keeps the tabs and only refreshes the caption and the management tab.
    /// </summary>
    private void AllianceChanged(UpdateTypes type)
    {
        if (!IsCreated)
        {
            return;
        }

        // With no clan, the no-clan layout is rebuilt for every change type, Update included.
        if (CoreBase.Game.User.Alliance == null
            || CoreBase.Game.User.Alliance.Id == 0)
        {
            CreateEmptyAlliancePanel();
        }
        else
        {
            if (type != UpdateTypes.Update)
            {
                CreateAlliancePanel();
            }
        }

        int tabIndex = Data.Get<int>("tabIndex");
        if (type != UpdateTypes.Update)
        {
            _tabs.SetSelectedIndex(tabIndex);
        }
        else
        {
            Caption = CoreBase.Game.User.Alliance != null
                ? GetAlliancePanelCaption()
                : Language.Alliance_PlayerNotIn_Dialog.Win_Name;

            if (CoreBase.Game.User.AllianceRole == AllianceMemberRoleType.None)
            {
            }
            else if (CoreBase.Game.User.AllianceRole == AllianceMemberRoleType.Chief
                     || CoreBase.Game.User.AllianceRole == AllianceMemberRoleType.Vice)
            {
                // Three tabs means a chief or vice without the management tab. It is appended
                // after the three existing tabs, and InsertTab(3, 2) is called with its index 3
                // and the position 2 that CreateAlliancePanel gives it.
                if (_tabs.TabsCount == 3)
                {
                    AddAllianceManagementTabControl();
                    _tabs.InsertTab(3, 2);
                }
            }
            else
            {
                if (_tabs.TabsCount == 4)
                {
                    // In the 4-tab layout, index 2 is the management tab, which a plain member no
                    // longer gets.
                    _tabs.RemoveTab(2);
                }
            }
        }

        // Remove always selects tab 1. Example: a stored index of 3 with only 3 tabs left, as
        // after a demotion, no longer exists, so 2 is selected instead.
        if (UpdateTypes.Remove.Equals(type))
        {
            tabIndex = 1;
        }
        else if (_tabs.TabsCount == 3 && tabIndex == 3)
        {
            tabIndex = 2;
        }
        _tabs.SetSelectedIndex(tabIndex);
        Update();
    }
}
