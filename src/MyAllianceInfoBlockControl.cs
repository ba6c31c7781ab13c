/*
 * Shows the user's own alliance: tag and name, leader name, separator-formatted power, member
 * count and crest, each next to a localized caption. CreateControls fills the captions, renders
 * once from CoreBase.Game.User.Alliance and then subscribes to AllianceChanged. Clean removes that
 * handler. Only Update-type changes re-render, and each render reads the current alliance again
 * rather than any event data.
 */
using Braredex.Vikings.Server.API;

public class MyAllianceInfoBlockControl : AllianceItemWithCrest
{
	private readonly EZData.Property<string> _privateAllianceNameProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateLeaderCaptionProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateLeaderValueProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privatePowerCaptionProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privatePowerValueProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateMembersValueProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateMembersCaptionProperty = new EZData.Property<string>();

	public EZData.Property<string> AllianceNameProperty
	{
		get { return _privateAllianceNameProperty; }
	}

	public string AllianceName
	{
		get { return AllianceNameProperty.GetValue(); }

		set { AllianceNameProperty.SetValue(value); }
	}

	public EZData.Property<string> LeaderCaptionProperty
	{
		get { return _privateLeaderCaptionProperty; }
	}

	public string LeaderCaption
	{
		get { return LeaderCaptionProperty.GetValue(); }

		set { LeaderCaptionProperty.SetValue(value); }
	}

	public EZData.Property<string> LeaderValueProperty
	{
		get { return _privateLeaderValueProperty; }
	}

	public string LeaderValue
	{
		get { return LeaderValueProperty.GetValue(); }

		set { LeaderValueProperty.SetValue(value); }
	}

	public EZData.Property<string> PowerCaptionProperty
	{
		get { return _privatePowerCaptionProperty; }
	}

	public string PowerCaption
	{
		get { return PowerCaptionProperty.GetValue(); }

		set { PowerCaptionProperty.SetValue(value); }
	}

	public EZData.Property<string> PowerValueProperty
	{
		get { return _privatePowerValueProperty; }
	}

	public string PowerValue
	{
		get { return PowerValueProperty.GetValue(); }

		set { PowerValueProperty.SetValue(value); }
	}

	public EZData.Property<string> MembersValueProperty
	{
		get { return _privateMembersValueProperty; }
	}

	public string MembersValue
	{
		get { return MembersValueProperty.GetValue(); }

		set { MembersValueProperty.SetValue(value); }
	}

	public EZData.Property<string> MembersCaptionProperty
	{
		get { return _privateMembersCaptionProperty; }
	}

	public string MembersCaption
	{
		get { return MembersCaptionProperty.GetValue(); }

		set { MembersCaptionProperty.SetValue(value); }
	}

	public MyAllianceInfoBlockControl() : base("AlliancePanel/MyAllianceInfoBlockControl")
	{
	}

	public override void Clean()
	{
		base.Clean();
		// Removes the handler added in CreateControls, so a cleaned control no longer re-renders
		// on alliance changes.
		CoreBase.Game.AllianceManager.AllianceChanged -= AllianceChanged;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		LeaderCaption = Language.Alliance_PlayerNotIn_Dialog.Leader;
		PowerCaption = Language.Alliance_PlayerNotIn_Dialog.Power;
		MembersCaption = Language.Alliance_PlayerNotIn_Dialog.Participants;
		// Rendering happens before subscribing, so the first view comes from the current alliance
		// without waiting for an event.
		UpdateView();
		CoreBase.Game.AllianceManager.AllianceChanged += AllianceChanged;
	}

	protected virtual void UpdateView()
	{
		// Example: tag ABC and name North give "[ABC] North".
		AllianceName = "[" + CoreBase.Game.User.Alliance.Tag + "] " + CoreBase.Game.User.Alliance.Name;
		LeaderValue = DataHelper.GetUserName(CoreBase.Game.User.Alliance.Leader);
		PowerValue = Helper.FormatNumberWithSeparator(CoreBase.Game.User.Alliance.Power);
		// The member count is shown as a plain number, without the separators used for power.
		MembersValue = CoreBase.Game.User.Alliance.MembersCount.ToString();
		InitCrest(CoreBase.Game.User.Alliance.Gerb);
		// Update runs only after every property and the crest are set.
		Update();
	}

	private void AllianceChanged(UpdateTypes type)
	{
		// Other update types leave the view unchanged.
		if (type == UpdateTypes.Update)
		{
			UpdateView();
		}
	}
}
