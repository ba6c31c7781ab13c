/*
 * Fills a report block about an attacker's hero fighting a monster, taking its values from the
 * mail's monster section. CreateControls runs the base setup and stores the attacking user in the
 * shared _user field. Only when that user exists does it fill the user row and then the hero row.
 * The hero row sets captions, name, level, experience and energy texts, two pairs of bar values
 * and the hit counts. The three text setters are virtual, so a subclass can change how experience,
 * energy and the maximum-level text look without touching the rest.
 */
using EZData;

public class ReportHeroMonsterAttack : ReportMailBattlePartyBlock
{
	private readonly Property<int> _privateLevelProperty = new Property<int>();
	private readonly Property<string> _privateXpLabelProperty = new Property<string>();
	private readonly Property<string> _privateXpProperty = new Property<string>();
	private readonly Property<string> _privateEnergyLabelProperty = new Property<string>();
	private readonly Property<string> _privateEnergyProperty = new Property<string>();
	private readonly Property<int> _privateReinforceCountProperty = new Property<int>();
	private readonly Property<string> _privateHeroCaptionTextProperty = new Property<string>();
	private readonly Property<string> _privateHeroNameProperty = new Property<string>();
	private readonly Property<int> _privateHeroLevelProperty = new Property<int>();
	/// <summary>
	/// Each First/Second pair holds two fill values for one bar; InitHero decides which of the two
	/// is the value before the battle and which is the value after it.
	/// </summary>
	private readonly Property<float> _privateXpScrollValueFirstProperty = new Property<float>();
	private readonly Property<float> _privateXpScrollValueSecondProperty = new Property<float>();
	private readonly Property<float> _privateEnergyScrollValueFirstProperty = new Property<float>();
	private readonly Property<float> _privateEnergyScrollValueSecondProperty = new Property<float>();
	private readonly Property<string> _privateHeroHitsCaptionProperty = new Property<string>();
	private readonly Property<string> _privateSimpleAttacksProperty = new Property<string>();
	private readonly Property<string> _privateSimpleAttacksValueProperty = new Property<string>();
	private readonly Property<string> _privateCriticalAttacksProperty = new Property<string>();
	private readonly Property<string> _privateCriticalAttacksValueProperty = new Property<string>();
	/// <summary>
	/// Set in InitHero from the hero's FantomId being above zero.
	/// </summary>
	private readonly Property<bool> _privateFantomVisibleProperty = new Property<bool>();

	/// <summary>
	/// The prefab name defaults to the class name, so the base block loads
	/// Mail/Report/Block/ReportHeroMonsterAttack unless a subclass passes another name.
	/// </summary>
	public ReportHeroMonsterAttack(bool attacker, string prefabName = "ReportHeroMonsterAttack") : base(attacker, prefabName) {}

	public Property<int> LevelProperty { get { return _privateLevelProperty; } }
	public int Level {
		get { return LevelProperty.GetValue(); }
		set { LevelProperty.SetValue(value); }
	}

	public Property<string> XpLabelProperty { get { return _privateXpLabelProperty; } }
	public string XpLabel {
		get { return XpLabelProperty.GetValue(); }
		set { XpLabelProperty.SetValue(value); }
	}

	public Property<string> XpProperty { get { return _privateXpProperty; } }
	public string Xp {
		get { return XpProperty.GetValue(); }
		set { XpProperty.SetValue(value); }
	}

	public Property<string> EnergyLabelProperty { get { return _privateEnergyLabelProperty; } }
	public string EnergyLabel {
		get { return EnergyLabelProperty.GetValue(); }
		set { EnergyLabelProperty.SetValue(value); }
	}

	public Property<string> EnergyProperty { get { return _privateEnergyProperty; } }
	public string Energy {
		get { return EnergyProperty.GetValue(); }
		set { EnergyProperty.SetValue(value); }
	}

	public Property<int> ReinforceCountProperty { get { return _privateReinforceCountProperty; } }
	public int ReinforceCount {
		get { return ReinforceCountProperty.GetValue(); }
		set { ReinforceCountProperty.SetValue(value); }
	}

	public Property<string> HeroCaptionTextProperty { get { return _privateHeroCaptionTextProperty; } }
	public string HeroCaptionText {
		get { return HeroCaptionTextProperty.GetValue(); }
		set { HeroCaptionTextProperty.SetValue(value); }
	}

	public Property<string> HeroNameProperty { get { return _privateHeroNameProperty; } }
	public string HeroName {
		get { return HeroNameProperty.GetValue(); }
		set { HeroNameProperty.SetValue(value); }
	}

	public Property<int> HeroLevelProperty { get { return _privateHeroLevelProperty; } }
	public int HeroLevel {
		get { return HeroLevelProperty.GetValue(); }
		set { HeroLevelProperty.SetValue(value); }
	}

	public Property<float> XpScrollValueFirstProperty { get { return _privateXpScrollValueFirstProperty; } }
	public float XpScrollValueFirst {
		get { return XpScrollValueFirstProperty.GetValue(); }
		set { XpScrollValueFirstProperty.SetValue(value); }
	}

	public Property<float> XpScrollValueSecondProperty { get { return _privateXpScrollValueSecondProperty; } }
	public float XpScrollValueSecond {
		get { return XpScrollValueSecondProperty.GetValue(); }
		set { XpScrollValueSecondProperty.SetValue(value); }
	}

	public Property<float> EnergyScrollValueFirstProperty { get { return _privateEnergyScrollValueFirstProperty; } }
	public float EnergyScrollValueFirst {
		get { return EnergyScrollValueFirstProperty.GetValue(); }
		set { EnergyScrollValueFirstProperty.SetValue(value); }
	}

	public Property<float> EnergyScrollValueSecondProperty { get { return _privateEnergyScrollValueSecondProperty; } }
	public float EnergyScrollValueSecond {
		get { return EnergyScrollValueSecondProperty.GetValue(); }
		set { EnergyScrollValueSecondProperty.SetValue(value); }
	}

	public Property<string> HeroHitsCaptionProperty { get { return _privateHeroHitsCaptionProperty; } }
	public string HeroHitsCaption {
		get { return HeroHitsCaptionProperty.GetValue(); }
		set { HeroHitsCaptionProperty.SetValue(value); }
	}

	public Property<string> SimpleAttacksProperty { get { return _privateSimpleAttacksProperty; } }
	public string SimpleAttacks {
		get { return SimpleAttacksProperty.GetValue(); }
		set { SimpleAttacksProperty.SetValue(value); }
	}

	public Property<string> SimpleAttacksValueProperty { get { return _privateSimpleAttacksValueProperty; } }
	public string SimpleAttacksValue {
		get { return SimpleAttacksValueProperty.GetValue(); }
		set { SimpleAttacksValueProperty.SetValue(value); }
	}

	public Property<string> CriticalAttacksProperty { get { return _privateCriticalAttacksProperty; } }
	public string CriticalAttacks {
		get { return CriticalAttacksProperty.GetValue(); }
		set { CriticalAttacksProperty.SetValue(value); }
	}

	public Property<string> CriticalAttacksValueProperty { get { return _privateCriticalAttacksValueProperty; } }
	public string CriticalAttacksValue {
		get { return CriticalAttacksValueProperty.GetValue(); }
		set { CriticalAttacksValueProperty.SetValue(value); }
	}

	public Property<bool> FantomVisibleProperty { get { return _privateFantomVisibleProperty; } }
	public bool FantomVisible {
		get { return FantomVisibleProperty.GetValue(); }
		set { FantomVisibleProperty.SetValue(value); }
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		// Monster.Attacker.User is read after the base setup; with no user the block stops here,
		// and both the user fields and the hero fields keep their defaults.
		_user = Monster.Attacker.User;
		if (_user == null) {
			return;
		}
		
		// InitUser must run first, because InitHero compares _user.Id with the current player and
		// relies on _user already being set and non-null.
		InitUser();
		InitHero();
	}

	protected virtual void SetHeroXpText() {
		// With ReceiveXp above zero the text has two colour-tagged parts, the current Xp and a
		// "(+received)" suffix. For example, Xp 12345 and ReceiveXp 500 give the formatted 12345
		// followed by (+500); otherwise only the first part is shown.
		Xp = _hero.ReceiveXp > 0 ? string.Format("[FFBD30]{0}[-][00D947] (+{1})[-]", 
		                                         Helper.FormatNumberWithSeparator(_hero.Xp, thousandsSeparator: "," ), Helper.FormatNumberWithSeparator(_hero.ReceiveXp, thousandsSeparator: ",")) 
			: string.Format("[FFBD30]{0}[-]", Helper.FormatNumberWithSeparator(_hero.Xp, thousandsSeparator: ","));
	}
	
	protected virtual void SetHeroEnergyText() {
		// Same shape as the experience text, but the suffix is a loss: HeroSpellPower is always
		// shown, and "(-HitsSpellPower)" follows it only when HitsSpellPower is above zero.
		Energy = Monster.HitsSpellPower > 0 ? string.Format("[FFBD30]{0}[-][FE0025] (-{1})[-]",
		                                                    Helper.FormatNumberWithSeparator(Monster.HeroSpellPower, thousandsSeparator: ","),
		                                                    Helper.FormatNumberWithSeparator(Monster.HitsSpellPower, thousandsSeparator: ",")) 
			: string.Format("[FFBD30]{0}[-]", Helper.FormatNumberWithSeparator(Monster.HeroSpellPower, thousandsSeparator: ","));
	}
	
	protected virtual void SetHeroMaxLevelText() {
		// Overwrites whatever SetHeroXpText wrote; InitHero calls it after that method, so for a
		// hero at maximum level the maximum label wins.
		Xp = "[FFBD30]" + Language.Common.Maximum + "[-]";
	}

	private void InitUser()
	{
		AddAvatar();

		// The action caption is always the "attacked" text here, whatever attacker flag the block
		// was built with.
		ActionText = Language.ReportsMoreDetailed_Dialogs.Attacked;

		Nickname = DataHelper.GetUserName(_user);
		Power = Helper.FormatNumberWithSeparator(_user.PowerTotal, thousandsSeparator: ",");
		// Empty unless the attacker's ReceivePower is positive; in that case the value is shown as
		// "(-" plus the formatted number plus ")".
		PowerDelta = Monster.Attacker.ReceivePower > 0 ? "(-" + Helper.FormatNumberWithSeparator(Monster.Attacker.ReceivePower, thousandsSeparator: ",") + ")" : string.Empty;
		PowerLabel = Language.Stronghold_Dialog.Power;
		// The Position setter fills the display string and the separate X and Y values in one
		// assignment.
		Position = _user.Location.Point;
	}

	private void InitHero()
	{
		// Captions are set before the hero check, so they show even when the attacker had no hero.
		HeroCaptionText = Language.ReportsMoreDetailed_Dialogs.Hero;
		HeroHitsCaption = Language.InvadersReport_Dialog.InvadersHit;
		SimpleAttacks = Language.InvadersReport_Dialog.CommonHit;
		CriticalAttacks = Language.InvadersReport_Dialog.CriticalHit;

		_hero = Monster.Attacker.Hero;
		// Without a hero, the avatar, name, level, bars and hit counts stay unset.
		if (_hero == null) {
			return;
		}

		AddHeroAvatar();
		
		FantomVisible = _hero.FantomId > 0;

		if (Monster != null) {
			// The hero counts as fantom when its FantomId is positive or, failing that, when any
			// attacker bonus has id 134; the loop stops at the first match.
			var isFantom = FantomVisible;
			if (!isFantom) {
				var bonuses = Monster.Attacker.Bonuses.List;
				for (var i = 0; i < bonuses.Count; i++) {
					if ((int)bonuses[i].Id != 134) {
						continue;
					}
					isFantom = true;

					break;
				}
			}

			// ShowPict is only ever switched on here, never off, and only when the attacker is the
			// current player.
			if (isFantom && _user.Id == CoreBase.Game.User.Id) {
				ShowPict = true;
			}
		}

		HeroName = _hero.Name;
		HeroLevel = _hero.Level;
		
		XpLabel = Language.InvadersReport_Dialog.Expirience;
		SetHeroXpText();
		
		EnergyLabel = Language.InvadersReport_Dialog.Energy;
		SetHeroEnergyText();

		var levels = CoreBase.Game.Dictionary.HeroLevels;
		// xpForNextLevel is the Xp of the next level's entry when the dictionary has that key;
		// otherwise it is the entry keyed by the dictionary's count.
		var xpForNextLevel = levels.ContainsKey(_hero.Level + 1) ? levels[_hero.Level + 1].Xp : levels[levels.Count].Xp;
		// Level + 1 past the entry count means maximum level. With 50 entries, a level-50 hero
		// gives 51 > 50, so both bars are full and the text becomes the maximum label. Otherwise
		// the first bar is the Xp held before the battle over the next level's Xp, and the second
		// adds ReceiveXp.
		if (_hero.Level + 1 > levels.Count)
		{
			SetHeroMaxLevelText();
			XpScrollValueFirst = 1;
			XpScrollValueSecond = 1;
		}
		else
		{
			XpScrollValueFirst = _hero.Xp / xpForNextLevel;
			XpScrollValueSecond = (_hero.Xp + _hero.ReceiveXp) / xpForNextLevel;
		}

		// Both energy bars are fractions of MaxHeroSpellPower. First is the power left after
		// HitsSpellPower is taken off and Second is the power before, so the gap between them
		// shows what the hits cost.
		EnergyScrollValueFirst = (Monster.HeroSpellPower - Monster.HitsSpellPower) / Monster.MaxHeroSpellPower;
		EnergyScrollValueSecond = Monster.HeroSpellPower / Monster.MaxHeroSpellPower;

		// Simple hits are derived as TotalHits minus CriticalHits; for example, 20 hits with 6
		// critical show 14 simple and 6 critical.
		SimpleAttacksValue = (Monster.TotalHits - Monster.CriticalHits).ToString();

		CriticalAttacksValue = Monster.CriticalHits.ToString();
	}
}
