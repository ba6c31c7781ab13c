using EZData;


public class AllianceRoleListControl : DynamicControl, IUserRoleListControl
    
{
    //Fields.
    private readonly EZData.Property<string> _privateCaptionProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateIconProperty = new EZData.Property<string>();
    private readonly EZData.Property<int> _privateRoleValueProperty = new EZData.Property<int>();

    //Properties.
    public EZData.Property<string> CaptionProperty { get { return _privateCaptionProperty; } }

    public string Caption
    {
        get { return CaptionProperty.GetValue(); }
        set { CaptionProperty.SetValue(value); }
    }

    public EZData.Property<string> IconProperty { get { return _privateIconProperty; } }

    public string Icon
    {
        get { return IconProperty.GetValue(); }
        set { IconProperty.SetValue(value); }
    }

    public EZData.Property<int> RoleValueProperty { get { return _privateRoleValueProperty; } }

    public int RoleValue
    {
        get { return RoleValueProperty.GetValue(); }
        set { RoleValueProperty.SetValue(value); }
    }

    public AllianceRoleListControl(Braredex.Vikings.Server.API.AllianceMemberRoleType rank) : base("AlliancePanel/AllianceRoleListControl")
    {
        // One cast serves both lines, so the caption and RoleValue always describe the same role.
        Caption = Language.Alliance_PlayerIn_Dialog.Positions_Plural[(int) rank];
        RoleValue = (int) rank;
    }
}
