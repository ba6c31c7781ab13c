/*
 * Shared base for one side of a battle report: it binds the side's texts, position, avatars and
 * press state, and exposes the battle party chosen by the attacker flag. Subclasses fill the
 * protected _user and _hero fields during CreateControls. AddAvatar, AddHeroAvatar and the info
 * and go-to buttons then use those fields, and they do nothing while the fields are null. The info
 * button subscribes a one-shot handler to the enemy manager's statistic event, and Clean removes
 * it if no reply came. IsWon turns the mail and battle result into a win flag for this side.
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class ReportMailBattlePartyBlock : ReportMailBattleBlock
{
	/// <summary>
	/// Chooses which side of the battle this block shows; it is fixed at construction.
	/// </summary>
	protected readonly bool _attacker;
	/// <summary>
	/// Cache for Party; written once and then reused.
	/// </summary>
	private BattlePartyData _party;
	protected UserData _user;
	protected HeroData _hero;

	private readonly Property<string> _privateMessageProperty = new Property<string>();
	private readonly Property<string> _privateNicknameProperty = new Property<string>();
	private readonly Property<string> _privatePositionProperty = new Property<string>();
	private readonly Property<int> _privatePositionXProperty = new Property<int>();
	private readonly Property<int> _privatePositionYProperty = new Property<int>();
	private readonly Property<bool> _privateVictoryProperty = new Property<bool>();
	private readonly Property<string> _privatePowerProperty = new Property<string>();
	private readonly Property<string> _privatePowerDeltaProperty = new Property<string>();
	private readonly Property<string> _privatePowerLabelProperty = new Property<string>();
	private readonly Property<Texture2D> _privateAvatarProperty = new Property<Texture2D>();
	private readonly Property<Texture2D> _privateHeroAvatarProperty = new Property<Texture2D>();
	private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();
	private readonly Property<bool> _privateShowPictProperty = new Property<bool>();

	public ReportMailBattlePartyBlock(bool attacker, string prefabName) : base(prefabName) {
		_attacker = attacker;
	}

	public Property<string> MessageProperty { get { return _privateMessageProperty; } }
	public string Message {
		get { return MessageProperty.GetValue(); }
		set { MessageProperty.SetValue(value); }
	}

	public Property<string> NicknameProperty { get { return _privateNicknameProperty; } }
	public string Nickname {
		get { return NicknameProperty.GetValue(); }
		set { NicknameProperty.SetValue(value); }
	}

	public Property<string> PositionProperty { get { return _privatePositionProperty; } }
	/// <summary>
	/// Write-only: one assignment updates the display string and the separate X and Y values.
	/// </summary>
	public Point Position {
		set {
			PositionProperty.SetValue(Helper.CoordToUIString(value));
			PositionX = value.X;
			PositionY = value.Y;
		}
	}

	public Property<int> PositionXProperty { get { return _privatePositionXProperty; } }
	public int PositionX {
		set { PositionXProperty.SetValue(value); }
	}

	public Property<int> PositionYProperty { get { return _privatePositionYProperty; } }
	public int PositionY {
		set { PositionYProperty.SetValue(value); }
	}

	public Property<bool> VictoryProperty { get { return _privateVictoryProperty; } }
	public bool Victory {
		get { return VictoryProperty.GetValue(); }
		set { VictoryProperty.SetValue(value); }
	}

	public Property<string> PowerProperty { get { return _privatePowerProperty; } }
	public string Power {
		get { return PowerProperty.GetValue(); }
		set { PowerProperty.SetValue(value); }
	}

	public Property<string> PowerDeltaProperty { get { return _privatePowerDeltaProperty; } }
	public string PowerDelta {
		get { return PowerDeltaProperty.GetValue(); }
		set { PowerDeltaProperty.SetValue(value); }
	}

	public Property<string> PowerLabelProperty { get { return _privatePowerLabelProperty; } }
	public string PowerLabel {
		get { return PowerLabelProperty.GetValue(); }
		set { PowerLabelProperty.SetValue(value); }
	}

	public Property<Texture2D> AvatarProperty { get { return _privateAvatarProperty; } }
	public Texture2D Avatar {
		get { return AvatarProperty.GetValue(); }
		set { AvatarProperty.SetValue(value); }
	}

	public Property<Texture2D> HeroAvatarProperty { get { return _privateHeroAvatarProperty; } }
	public Texture2D HeroAvatar {
		get { return HeroAvatarProperty.GetValue(); }
		set { HeroAvatarProperty.SetValue(value); }
	}

	public Property<bool> ClickEffectEnableProperty { get { return _privateClickEffectEnableProperty; } }
	public bool ClickEffectEnable {
		get { return ClickEffectEnableProperty.GetValue(); }
		set { ClickEffectEnableProperty.SetValue(value); }
	}

	public Property<bool> ShowPictProperty { get { return _privateShowPictProperty; } }
	public bool ShowPict {
		get { return ShowPictProperty.GetValue(); }
		set { ShowPictProperty.SetValue(value); }
	}

	public void InfoBtnClick()
	{
		OpenEnemyPanel();
	}
	
	public void GoToPosition()
	{
		NavigateToLocation();
	}

	/// <summary>
	/// ClickEffectEnable is on only between a press and its release.
	/// </summary>
	public void PressStart()
	{
		ClickEffectEnable = true;
	}
	
	public void PressEnd()
	{
		ClickEffectEnable = false;
	}

	protected BattlePartyData Party {
		get {
			// Lazy cache: while Mail or its Battle is absent, it returns null without caching, so
			// a later read can still pick the side. Once set, it is never refreshed.
			if (_party != null || Mail == null || Mail.Battle == null) {
				return _party;
			}

			_party = _attacker ? Mail.Battle.Attacker : Mail.Battle.Defender;

			return _party;
		}
	}

	protected bool IsWon {
		get {
			// Alliance mails are judged by their message type; all other mails are judged by the
			// battle type below.
			if (Mail.IsAlliance) {
				switch (Mail.AllianceType) {
					case MessageType.ALLIANCE_BATTLE_RESULT_ATTACKER:
					case MessageType.ALLIANCE_POINTS_PER_CITIES_FINISHED:
						// "==" binds tighter than "^", so this is true when _attacker equals
						// "attackers won": the attacker block wins when the attackers won, and the
						// defender block wins when they did not.
						return !(_attacker ^ Battle.ResultType == BattleResultType.ATTACKERS_WIN);

					case MessageType.ALLIANCE_BATTLE_RESULT_DEFENDER:
					case MessageType.ALLIANCE_POINTS_PER_CITIES_FINISHED_DEFENDERS:
						// The reverse rule for defender-side message types: an attacker block on
						// such a mail wins when the attackers lost, and a defender block wins when
						// they won.
						return _attacker ^ Battle.ResultType == BattleResultType.ATTACKERS_WIN;

					default:
						// Any other alliance message type counts as not won.
						return false;
				}
			}
			
			switch (Battle.Type) {
				case BattleMailType.DEFENDERS_WASH:
				case BattleMailType.RAID_WASH:
				case BattleMailType.MONSTER_WASH:
					// For these battle types the result is read for the opposite side, the same
					// flip used for the defender-side alliance messages.
					return _attacker ^ Battle.ResultType == BattleResultType.ATTACKERS_WIN;
			}

			return !(_attacker ^ Battle.ResultType == BattleResultType.ATTACKERS_WIN);
		}
	}

	public override void Clean()
	{
		base.Clean();
		// Drops a pending statistic handler, so a reply arriving after cleanup does not open a
		// panel.
		CoreBase.Game.EnemyManager.StatisticReceived -= UserStatisticReceivedHandler;
	}

	protected void AddAvatar()
	{
		if (_user == null) {
			return;
		}

		Helper.LoadUserAvatar(_user, AvatarProperty);
	}

	protected virtual void AddHeroAvatar()
	{
		if (_hero == null) {
			return;
		}

		// Uses skin icon index 0; with no icon name, HeroAvatar stays unset.
		var heroSkinIcon = DataHelper.GetHeroSkinIcon(_hero, 0);
		if (string.IsNullOrEmpty(heroSkinIcon)) {
			return;
		}

		// Any loaded copy of the icon is unloaded before the new load is requested.
		Bundles.Textures.UnloadAsset(heroSkinIcon);

		Bundles.Textures.Load(new LoadWaiter<Texture2D> {
			Preload = false,
			sender = this,
			Callback = texture =>
			{
				// The texture reaches HeroAvatar only through this callback.
				HeroAvatar = texture;
			},
		}, heroSkinIcon);
	}

	private void OpenEnemyPanel()
	{
		if (_user == null) {
			return;
		}

		// Like the alliance variant, this removes before adding, so repeated clicks
		// before a reply keep a single handler.
		CoreBase.Game.EnemyManager.StatisticReceived -= UserStatisticReceivedHandler;
		CoreBase.Game.EnemyManager.StatisticReceived += UserStatisticReceivedHandler;
		CoreBase.Game.EnemyManager.RequestStatistic(_user.Id);
	}

	private void NavigateToLocation()
	{
		if (_user == null) {
			return;
		}

		// The point is rebuilt with the user's KingdomId alongside X and Y before navigating.
		var point = new Point(_user.Location.Point.X, _user.Location.Point.Y, _user.Location.KingdomId);
		
		CoreBase.Game.KingdomManager.NavigateToLocation(point, true);
	}

	private void UserStatisticReceivedHandler(UserStatistic user)
	{
		// One-shot: the handler removes itself before showing the enemy player panel on its Info
		// tab.
		CoreBase.Game.EnemyManager.StatisticReceived -= UserStatisticReceivedHandler;
		PanelManager.ShowEnemyPlayerPanel(user, EnemyPlayerPanel.EnemyPlayerPanelTab.Info);
	}
}
