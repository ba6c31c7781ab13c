/*
 * One choice in the role change list. It shows a title and rank icon worked out from its role, and
 * it keeps an active flag. A tap flips the flag and reports the role to whoever set OnClickEvent.
 */
using EZData;
using Braredex.Vikings.Server.API;

public class AllianceRangChangeDialogItemControl : DynamicControl
{
    #region Fields

    private readonly Property<bool> _isActiveProperty = new Property<bool>();
    private readonly Property<string> _titleProperty = new Property<string>();
    private readonly Property<string> _rankIconProperty = new Property<string>();
    protected AllianceMemberRoleType _rang;

    #endregion

    #region Properties

    [DataProperty]
    public Property<bool> IsActiveProperty
    {
        get { return _isActiveProperty; }
    }

    public bool IsActive
    {
        get { return IsActiveProperty.GetValue(); }
        set { IsActiveProperty.SetValue(value); }
    }

    [DataProperty]
    public Property<string> TitleProperty
    {
        get { return _titleProperty; }
    }

    public string Title
    {
        get { return TitleProperty.GetValue(); }
        set { TitleProperty.SetValue(value); }
    }

    [DataProperty]
    public Property<string> RankIconProperty
    {
        get { return _rankIconProperty; }
    }

    public string RankIcon
    {
        get { return RankIconProperty.GetValue(); }
        set { RankIconProperty.SetValue(value); }
    }

    #endregion

    public delegate void OnClick(AllianceMemberRoleType rang);
    /// <summary>
    /// Must be assigned before the first tap, because ClickTile calls it without a null check.
    /// </summary>
    public OnClick OnClickEvent;

    public AllianceRangChangeDialogItemControl(AllianceMemberRoleType rang, bool isActive)
        : base("AlliancePanel/AllianceRangChangeDialogItemControl")
    {
        _rang = rang;
        IsActive = isActive;
    }

    [DataFunc]
    public void ClickTile()
    {
        SoundManager.Instance.PlaySoundByName("click_base");

        // The flag is flipped before the handler runs, so the handler sees the new state.
        IsActive = !IsActive;
        OnClickEvent(_rang);
    }
        
    public AllianceMemberRoleType Rang
    {
        get
        {
            return _rang;
        }
    }

    protected virtual string RankIconPath
    {
        get
        {
            // Subtracts the role's int value from 6. For example, a role whose value is 2 gives
            // "4".
            return (6 - (int)_rang).ToString();
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // Positions is indexed by the role's int value, so it needs an entry at that index.
        Title = (string)Language.Alliance_PlayerIn_Dialog.Positions[(int) _rang];

        RankIcon = RankIconPath;
    }
}
