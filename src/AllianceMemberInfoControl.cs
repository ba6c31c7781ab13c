/*
 * Renders one alliance member row from an AllianceMemberData and reacts to taps. UpdateInfo fills
 * the nickname, power, rank number and avatar, marks whether the row is the player's own, and can
 * be called again to reuse the row for another member. For another alliance's member, Click
 * subscribes to EnemyManager.StatisticReceived and requests the statistic. The handler
 * unsubscribes itself before opening the enemy player panel, and Clean also unsubscribes in case
 * no reply came.
 */
using Braredex.Vikings.Server.API;
using Data;
using EZData;
using UnityEngine;

/// <summary>
/// One member in an alliance's member list: avatar, name, rank and power. A tap on a member of
/// the player's own alliance opens the member menu; on another alliance's member, the player's
/// statistics.
/// </summary>
public class AllianceMemberInfoControl : DynamicControl
{
	/// <summary>
	/// True for members of another alliance; fixed at construction.
	/// </summary>
	private readonly bool _isEnemy;
	private AllianceMemberData _member;

	private readonly Property<string> _privateNicknameProperty = new Property<string>();
	private readonly Property<string> _privatePowerProperty = new Property<string>();
	private readonly Property<int> _privateRoleProperty = new Property<int>();
	private readonly Property<bool> _privateSelectedProperty = new Property<bool>();
	private readonly Property<Texture2D> _privateAvatarProperty = new Property<Texture2D>();

	public AllianceMemberInfoControl(AllianceMemberData member, bool isEnemy)
		: base("Alliance/AllianceMemberInfoControl")
	{
		_member = member;
		_isEnemy = isEnemy;
	}

	public int MemberId
	{
		// 0 when there is no member or user.
		get { return _member != null && _member.User != null ? _member.User.Id : 0; }
	}

	public Property<string> NicknameProperty { get { return _privateNicknameProperty; } }
	public string Nickname
	{
		get { return NicknameProperty.GetValue(); }
		set { NicknameProperty.SetValue(value); }
	}

	public Property<string> PowerProperty { get { return _privatePowerProperty; } }
	public string Power
	{
		get { return PowerProperty.GetValue(); }
		set { PowerProperty.SetValue(value); }
	}

	/// <summary>The rank as its number, which picks the rank's icon.</summary>
	public Property<int> RoleProperty { get { return _privateRoleProperty; } }
	public int Role
	{
		get { return RoleProperty.GetValue(); }
		set { RoleProperty.SetValue(value); }
	}

	public Property<bool> SelectedProperty { get { return _privateSelectedProperty; } }
	public bool Selected
	{
		get { return SelectedProperty.GetValue(); }
		set { SelectedProperty.SetValue(value); }
	}

	public Property<Texture2D> AvatarProperty { get { return _privateAvatarProperty; } }
	public Texture2D Avatar
	{
		get { return AvatarProperty.GetValue(); }
		set { AvatarProperty.SetValue(value); }
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		UpdateInfo(_member);
	}

	public override void Clean()
	{
		CoreBase.Game.EnemyManager.StatisticReceived -= UserStatisticReceivedHandler;
		base.Clean();
	}

	public void UpdateInfo(AllianceMemberData member)
	{
		_member = member;
		// A null member or user is still stored, but the previous texts stay in place.
		if (member == null || member.User == null)
		{
			return;
		}
		Nickname = DataHelper.GetUserName(member.User);
		Power = Helper.FormatNumberWithSeparator(member.User.PowerTotal, ",", false);
		Role = (int)member.Role;
		// Selected marks the row that belongs to the logged-in player.
		Selected = member.User.Id == CoreBase.Game.User.Id;
		Helper.LoadUserAvatar(member.User, AvatarProperty);
	}

	public void Click()
	{
		// Taps while another panel is still opening are dropped.
		if (_member == null || PanelManager.Instance.IsPanelOpening)
		{
			return;
		}
		SoundManager.Instance.PlaySoundByName("click_base");
		if (_isEnemy)
		{
			// Removing before adding keeps exactly one subscription when the row is tapped again
			// before the reply arrives.
			CoreBase.Game.EnemyManager.StatisticReceived -= UserStatisticReceivedHandler;
			CoreBase.Game.EnemyManager.StatisticReceived += UserStatisticReceivedHandler;
			CoreBase.Game.EnemyManager.RequestStatistic(_member.User.Id);
			return;
		}
		var data = new PanelData();
		data.Set("caption", Language.Alliance_PlayerIn_PlayerMenu_Screen.Win_Name);
		data.Set("allianceMemberData", _member);
		PanelManager.Instance.OpenPanel(typeof(AlliancePlayerMenuDialog), data);
	}

	private void UserStatisticReceivedHandler(UserStatistic user)
	{
		// Unsubscribes first, so a later statistic reply for any user does not open another panel
		// from this row.
		CoreBase.Game.EnemyManager.StatisticReceived -= UserStatisticReceivedHandler;
		PanelManager.ShowEnemyPlayerPanel(user, EnemyPlayerPanel.EnemyPlayerPanelTab.Info);
	}
}
