/// <summary>
/// A captioned group in the market's alliance member list for one rank. The rank chooses the
/// caption from the localized positions table and is kept as an int in RoleValue. Rows added to it
/// go under the prefab's "MembersList" child through ContentTransform.
/// </summary>
public class AllianceMembersListControl : DynamicControl
    {
        private readonly EZData.Property<string> _privateCaptionProperty = new EZData.Property<string>();

        public EZData.Property<string> CaptionProperty
        {
            get { return _privateCaptionProperty; }
        }

        public string Caption
        {
            get { return CaptionProperty.GetValue(); }
            set { CaptionProperty.SetValue(value); }
        }
        private readonly EZData.Property<string> _privateIconProperty = new EZData.Property<string>();

        public EZData.Property<string> IconProperty
        {
            get { return _privateIconProperty; }
        }

        public string Icon
        {
            get { return IconProperty.GetValue(); }
            set { IconProperty.SetValue(value); }
        }
        private readonly EZData.Property<int> _privateRoleValueProperty = new EZData.Property<int>();

        public EZData.Property<int> RoleValueProperty
        {
            get { return _privateRoleValueProperty; }
        }

        public int RoleValue
        {
            get { return RoleValueProperty.GetValue(); }
            set { RoleValueProperty.SetValue(value); }
        }
        public AllianceMembersListControl(Braredex.Vikings.Server.API.AllianceMemberRoleType rank)
            : base("BuildingsPanel/Market/AllianceMembersListControl")
        {
            // The rank is cast to int and used as an index into Positions, so each rank's numeric
            // value must be a valid index; a rank of value 2 reads Positions[2].
            Caption = Language.Alliance_PlayerIn_Dialog.Positions[(int)rank].Value;
            // The icon is always cleared; this control never assigns a real icon.
            Icon = string.Empty;
            RoleValue = (int)rank;
        }

        public override UnityEngine.Transform ContentTransform
        {
            get
            {
                // Null until the prefab instance exists, and also null when the instance has no
                // child named "MembersList", since Transform.Find returns null then.
                return Instance ? Instance.transform.Find("MembersList") : null;
            }
        }
    }
