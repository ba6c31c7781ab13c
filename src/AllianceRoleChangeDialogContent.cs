/*
 * The body of the position-change dialog. CreateControls reads the member from Data, builds one
 * selectable item per allowed role, and subscribes to member removal. Item clicks update the
 * selected role and move the highlight. The change button sends the role only when it differs from
 * the current one, then closes. If the member is removed while the dialog is open, it closes and
 * shows a notice. Clean detaches the removal handler.
 */
using System.Collections.Generic;
using EZData;

using Data;
using Braredex.Vikings.Server.API;

public class AllianceRoleChangeDialogContent : ControlWithAvatar 
{
    //Fields.
    private readonly EZData.Property<string> _privateUserNameProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateHintTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateChangeRoleButtonTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateCancelButtonTextProperty = new EZData.Property<string>();

    /// <summary>
    /// Null when Data lacks "allianceMemberData". In that case CreateControls stops early, and the
    /// change button does nothing.
    /// </summary>
    protected AllianceMemberData _allianceMemberData;

    private List<AllianceRangChangeDialogItemControl> _items;
    private AllianceMemberRoleType _selectedRole;
    /// <summary>
    /// Blocks a second send once a change has been requested. It is reset each time CreateControls
    /// runs.
    /// </summary>
    private bool _changeIsClicked;

    //Properties.
    public EZData.Property<string> UserNameProperty { get { return _privateUserNameProperty; } }

    public string UserName
    {
        get { return UserNameProperty.GetValue(); }
        set { UserNameProperty.SetValue(value); }
    }

    public EZData.Property<string> HintTextProperty { get { return _privateHintTextProperty; } }

    public string HintText
    {
        get { return HintTextProperty.GetValue(); }
        set { HintTextProperty.SetValue(value); }
    }

    public EZData.Property<string> ChangeRoleButtonTextProperty { get { return _privateChangeRoleButtonTextProperty; } }

    public string ChangeRoleButtonText
    {
        get { return ChangeRoleButtonTextProperty.GetValue(); }
        set { ChangeRoleButtonTextProperty.SetValue(value); }
    }

    public EZData.Property<string> CancelButtonTextProperty { get { return _privateCancelButtonTextProperty; } }

    public string CancelButtonText
    {
        get { return CancelButtonTextProperty.GetValue(); }
        set { CancelButtonTextProperty.SetValue(value); }
    }

    public AllianceRoleChangeDialogContent():base("AlliancePanel/AllianceRoleChangeDialogContent")
    {

    }

    #region Layout Events

    public void ChangeRoleButtonClick()
    {
        if (_changeIsClicked)
        {
            return;
        }

        if (_allianceMemberData == null)
        {
            return;
        }

        // Choosing the current role only closes the dialog, without a server call.
        if (_selectedRole == _allianceMemberData.Role)
        {
            PanelManager.Back();
            return;
        }

        _changeIsClicked = true;
        SoundManager.Instance.PlaySoundByName("rank_player_changed", string.Empty);
        CoreBase.Server.Alliance.ChangeUserRole(_allianceMemberData.User.Id, _selectedRole);
        PanelManager.Back();
    }

    public void CancelButtonClick()
    {
        SoundManager.Instance.PlaySoundByName("window_close", string.Empty);
        PanelManager.Back();
    }

    #endregion Layout Events
    public override UnityEngine.Transform ContentTransform
    {
        get
        {
            // Returns null while the prefab instance is missing. Otherwise it returns the child
            // named "content", which Find returns as null if it is absent.
            if (!Instance)
            {
                return null;
            }

            var panelBar = Instance.transform.Find("content");
            return panelBar;
        }
    }

    #region Base Realization

    protected override void CreateControls()
    {
        base.CreateControls();
        
        IsFlexibleHeight = IsFlexibleWidth = true; 
        
        _allianceMemberData = Data.Get<AllianceMemberData>("allianceMemberData");
        if (_allianceMemberData == null)
        {
            return;
        }

        _changeIsClicked = false;

        _selectedRole = _allianceMemberData.Role;
        UserName = DataHelper.GetUserName(_allianceMemberData.User);
        HintText = Language.Alliance_PlayerIn_Dialog.ChooseTitleForThisJarl;

        InitAvatar(_allianceMemberData.User.Photo);
        
        // Items appear in this order. A member whose current role is not listed gets no
        // highlighted item, and unless another is clicked, the change button just closes.
        var allowRoles = new[]
        {
            AllianceMemberRoleType.homesteader, 
            AllianceMemberRoleType.warrior,
            AllianceMemberRoleType.premier, 
            AllianceMemberRoleType.henchman
        };

        _items = new List<AllianceRangChangeDialogItemControl>();
        foreach (var role in allowRoles)
        {
            var item = IoCSetup.Resolve<AllianceRangChangeDialogItemControl>(role, _allianceMemberData.Role == role);
            _items.Add(item);
            item.OnClickEvent += ItemOnClickEvent;
            AddChild(item);
        }

        // Virtual so that derived dialogs can relabel the button.
        ChangeRoleButtonText = GetChangeRoleBtnText(); //обьявлен как virtual
        CancelButtonText = Language.Common.Cancel;

        CoreBase.Game.AllianceManager.AllianceMemberRemoved += AllianceMemberRemovedHandler;
    }
    #endregion Base Realization
    protected virtual string GetChangeRoleBtnText()
    {
        return Language.Common.ChangePosition;
    }

    private void ItemOnClickEvent(AllianceMemberRoleType role)
    {
        _selectedRole = role;
        // Exactly the items whose Rang equals the chosen role become active, and all others are
        // turned off.
        _items.ForEach(item => item.IsActive = item.Rang == _selectedRole);
    }

    private void AllianceMemberRemovedHandler(UserData user)
    {
        // Removal events for other users are ignored.
        if (user.Id != _allianceMemberData.User.Id)
        {
            return;
        }

        CoreBase.Game.AllianceManager.AllianceMemberRemoved -= AllianceMemberRemovedHandler;

        // The name is read before Back closes this dialog. It is then formatted into notification
        // 20.
        string removedUser = _allianceMemberData.User.Name;
        PanelManager.Back();
        PanelManager.OpenAlertDialog(Language.Message.Attention, string.Format((string)Language.Message.Notifications[20], removedUser), () => PanelManager.Back(), Language.Common.Close);
        
    }

    public override void Clean()
    {
        base.Clean();

        CoreBase.Game.AllianceManager.AllianceMemberRemoved -= AllianceMemberRemovedHandler;
    }
}
