/*
 * Shows one competition or alliance member as a bindable row with nickname, rating, avatar, a
 * selected flag and a pressed-state flag, each held in a Property that the prefab named in the
 * constructors can bind to. The constructor used decides which member is stored: a
 * UserCompetitionMemberData or an AllianceMemberData. CreateControls and ShowInfoClick read
 * whichever one is non-null, and the competition member takes priority when both are set. Clicking
 * asks the enemy manager for the user's statistics and opens the enemy player panel when they
 * arrive. That one-shot subscription is removed on arrival and again in Clean.
 */
using System;
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class CompetitionAllianceMemberControl : DynamicControl
{
	/// <summary>
	/// Only one of _member and _allianceMember is set, depending on the constructor; the other
	/// stays null.
	/// </summary>
	private readonly UserCompetitionMemberData _member;

	private readonly AllianceMemberData _allianceMember;

	private readonly Property<string> _privateNicknameProperty = new Property<string>();

	private readonly Property<string> _privateRatingProperty = new Property<string>();

	private readonly Property<bool> _privateSelectedProperty = new Property<bool>();

	private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();

	private readonly Property<Texture2D> _privateAvatarProperty = new Property<Texture2D>();

	public Property<string> NicknameProperty
	{
		get
		{
			return this._privateNicknameProperty;
		}
	}

	public string Nickname
	{
		get
		{
			return this.NicknameProperty.GetValue();
		}
		set
		{
			this.NicknameProperty.SetValue(value);
		}
	}

	public Property<string> RatingProperty
	{
		get
		{
			return this._privateRatingProperty;
		}
	}

	public string Rating
	{
		get
		{
			return this.RatingProperty.GetValue();
		}
		set
		{
			this.RatingProperty.SetValue(value);
		}
	}

	public Property<bool> SelectedProperty
	{
		get
		{
			return this._privateSelectedProperty;
		}
	}

	public bool Selected
	{
		get
		{
			return this.SelectedProperty.GetValue();
		}
		set
		{
			this.SelectedProperty.SetValue(value);
		}
	}

	public Property<bool> ClickEffectEnableProperty
	{
		get
		{
			return this._privateClickEffectEnableProperty;
		}
	}

	public bool ClickEffectEnable
	{
		get
		{
			return this.ClickEffectEnableProperty.GetValue();
		}
		set
		{
			this.ClickEffectEnableProperty.SetValue(value);
		}
	}

	public Property<Texture2D> AvatarProperty
	{
		get
		{
			return this._privateAvatarProperty;
		}
	}

	public Texture2D Avatar
	{
		get
		{
			return this.AvatarProperty.GetValue();
		}
		set
		{
			this.AvatarProperty.SetValue(value);
		}
	}

	public CompetitionAllianceMemberControl(UserCompetitionMemberData member) : base("Competitions/CompetitionAllianceMemberControl")
	{
		this._member = member;
	}

	public CompetitionAllianceMemberControl(AllianceMemberData member) : base("Competitions/CompetitionAllianceMemberControl")
	{
		this._allianceMember = member;
	}

	public void ShowInfoClick()
	{
		// With neither member set there is no user id to request, so the click does nothing.
		if (this._member == null && this._allianceMember == null)
		{
			return;
		}
		SoundManager.Instance.PlaySoundByName("kb_player_info", false, "click_base");
		// Removing the handler before adding it keeps repeated clicks from attaching it twice, so
		// one statistic reply opens one panel.
		CoreBase.Game.EnemyManager.StatisticReceived -= new ParameterHandler<UserStatistic>(this.UserStatisticReceivedHandler);
		CoreBase.Game.EnemyManager.StatisticReceived += new ParameterHandler<UserStatistic>(this.UserStatisticReceivedHandler);
		// The competition member's user id is used when present; otherwise the alliance member's
		// is used.
		CoreBase.Game.EnemyManager.RequestStatistic((this._member != null) ? this._member.User.Id : this._allianceMember.User.Id);
	}

	/// <summary>
	/// PressStart and PressEnd bracket a press, switching the click effect on and off.
	/// </summary>
	public void PressStart()
	{
		this.ClickEffectEnable = true;
	}

	public void PressEnd()
	{
		this.ClickEffectEnable = false;
	}

	public override void Clean()
	{
		base.Clean();
		// Drops a pending statistic subscription so a reply that arrives after cleaning opens no
		// panel for this row.
		CoreBase.Game.EnemyManager.StatisticReceived -= new ParameterHandler<UserStatistic>(this.UserStatisticReceivedHandler);
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		if (this._member == null && this._allianceMember == null)
		{
			return;
		}
		this.Nickname = ((this._member != null) ? this._member.User.Name : this._allianceMember.User.Name);
		// Alliance members carry no points here, so their rating shows 0. Points are rounded to a
		// whole number before formatting with the "," separator. Math.Round rounds halves to even
		// by default, so 2.5 becomes 2 and 3.5 becomes 4.
		this.Rating = Helper.FormatNumberWithSeparator(Math.Round((this._member != null) ? this._member.Points : 0.0), ",", false);
		Helper.LoadUserAvatar((this._member != null) ? this._member.User : this._allianceMember.User, this.AvatarProperty);
		// Selected marks the signed-in user's own row by comparing user ids.
		this.Selected = ((this._member != null) ? (this._member.User.Id == CoreBase.Game.User.Id) : (this._allianceMember.User.Id == CoreBase.Game.User.Id));
	}

	private void UserStatisticReceivedHandler(UserStatistic user)
	{
		// The handler removes itself first, so only the first statistic received after a click
		// opens a panel.
		CoreBase.Game.EnemyManager.StatisticReceived -= new ParameterHandler<UserStatistic>(this.UserStatisticReceivedHandler);
		PanelManager.ShowEnemyPlayerPanel(user, EnemyPlayerPanel.EnemyPlayerPanelTab.Info);
	}
}
