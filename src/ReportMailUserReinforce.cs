/*
 * Fills the report-mail block for one party of a reinforcement. CreateControls takes the user from
 * the given BattlePartyData, adds the avatar and calls the virtual UpdateView, then sets nickname,
 * position and formatted power. UpdateView picks the action caption from the reinforcement
 * direction and the receiver flag. It then fills either the hero section (name, level, experience
 * text and progress toward the next level) or a missing-hero message. Every displayed value lives
 * in an EZData.Property made by a field initializer, so each one exists before the constructor
 * body runs.
 */
using Data;
using System;
using System.Collections.Generic;
using System.Linq;
using Braredex.Vikings.Server.API;

/// <summary>
/// Class represents user recipient block of reports.
/// </summary>
public class ReportMailUserReinforce : ReportMailBattlePartyBlock
{
	/// <summary>
	/// Party whose user and hero are shown; it is only stored in the constructor and is read later
	/// in CreateControls and UpdateView.
	/// </summary>
	private BattlePartyData _data;
	/// <summary>
	/// True when the mail's owner is on the receiving side; together with the reinforcement
	/// direction it selects one of four action captions.
	/// </summary>
	protected bool _receiver;
	/// <summary>
	/// Each value below is exposed twice: as the EZData.Property object for binding, and as a plain
	/// property that reads and writes through GetValue and SetValue.
	/// </summary>
	public EZData.Property<int> LevelProperty { get { return _privateLevelProperty; } }

	public int Level
	{
		get { return LevelProperty.GetValue(); }
		set { LevelProperty.SetValue(value); }
	}

	public EZData.Property<string> XpLabelProperty { get { return _privateXpLabelProperty; } }

	public string XpLabel
	{
		get { return XpLabelProperty.GetValue(); }
		set { XpLabelProperty.SetValue(value); }
	}

	public EZData.Property<string> XpProperty { get { return _privateXpProperty; } }

	public string Xp
	{
		get { return XpProperty.GetValue(); }
		set { XpProperty.SetValue(value); }
	}

	public EZData.Property<int> ReinforceCountProperty { get { return _privateReinforceCountProperty; } }

	public int ReinforceCount
	{
		get { return ReinforceCountProperty.GetValue(); }
		set { ReinforceCountProperty.SetValue(value); }
	}

	public EZData.Property<string> HeroCaptionTextProperty { get { return _privateHeroCaptionTextProperty; } }

	public string HeroCaptionText
	{
		get { return HeroCaptionTextProperty.GetValue(); }
		set { HeroCaptionTextProperty.SetValue(value); }
	}

	public EZData.Property<string> HeroNameProperty { get { return _privateHeroNameProperty; } }

	public string HeroName
	{
		get { return HeroNameProperty.GetValue(); }
		set { HeroNameProperty.SetValue(value); }
	}

	public EZData.Property<bool> HeroExistsProperty { get { return _privateHeroExistsProperty; } }

	public bool HeroExists
	{
		get { return HeroExistsProperty.GetValue(); }
		set { HeroExistsProperty.SetValue(value); }
	}

	public EZData.Property<int> HeroLevelProperty { get { return _privateHeroLevelProperty; } }

	public int HeroLevel
	{
		get { return HeroLevelProperty.GetValue(); }
		set { HeroLevelProperty.SetValue(value); }
	}

	public EZData.Property<float> ScrollValueFirstProperty { get { return _privateScrollValueFirstProperty; } }

	public float ScrollValueFirst
	{
		get { return ScrollValueFirstProperty.GetValue(); }
		set { ScrollValueFirstProperty.SetValue(value); }
	}

	public EZData.Property<float> ScrollValueSecondProperty { get { return _privateScrollValueSecondProperty; } }

	public float ScrollValueSecond
	{
		get { return ScrollValueSecondProperty.GetValue(); }
		set { ScrollValueSecondProperty.SetValue(value); }
	}

	public EZData.Property<string> LevelFirstProperty { get { return _privateLevelFirstProperty; } }

	public string LevelFirst
	{
		get { return LevelFirstProperty.GetValue(); }
		set { LevelFirstProperty.SetValue(value); }
	}

	public EZData.Property<string> LevelSecondProperty { get { return _privateLevelSecondProperty; } }

	public string LevelSecond
	{
		get { return LevelSecondProperty.GetValue(); }
		set { LevelSecondProperty.SetValue(value); }
	}

	public EZData.Property<string> LevelCenterProperty { get { return _privateLevelCenterProperty; } }

	public string LevelCenter
	{
		get { return LevelCenterProperty.GetValue(); }
		set { LevelCenterProperty.SetValue(value); }
	}

	public EZData.Property<string> HeroTextProperty { get { return _privateHeroTextProperty; } }

	public string HeroText
	{
		get { return HeroTextProperty.GetValue(); }
		set { HeroTextProperty.SetValue(value); }
	}

	/// <summary>
	/// Only stores its arguments; the base receives false and the prefab name, which defaults to
	/// UserReinforce.
	/// </summary>
	public ReportMailUserReinforce(BattlePartyData data, bool receiver, string prefabName = "UserReinforce") : base(false, prefabName)
	{
		_data = data;
		_receiver = receiver;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// The user is stored first because the nickname, position and power lines below all read
		// it.
		_user = _data.User;
		AddAvatar();
		// UpdateView is virtual, so a subclass override replaces the caption and hero logic here.
		UpdateView();
		Nickname = DataHelper.GetUserName(_user);
		Position = _user.Location.Point;
		PowerLabel = Language.Stronghold_Dialog.Power;
		Power = Helper.FormatNumberWithSeparator(_user.PowerTotal);
		HeroText = string.Format("{0}:", Language.Common.Hero);
	}

	protected virtual void UpdateView()
	{
		// Four cases: toward the defender, the receiver sees ReceivedReinforcement and the sender
		// sees SentReinforcement; any other direction gives TroopLeftFrom to the receiver and
		// TroopReturnedTo to the sender.
		if (Reinforce.Direction == ReinforceDirection.ToDefender)
		{
			ActionText = _receiver ? Language.ReportsMoreDetailed_Dialogs.ReceivedReinforcement : Language.ReportsMoreDetailed_Dialogs.SentReinforcement;
		}
		else
		{
			ActionText = _receiver ? Language.ReportsMoreDetailed_Dialogs.TroopLeftFrom : Language.ReportsMoreDetailed_Dialogs.TroopReturnedTo;
		}

		HeroCaptionText = Language.ReportsMoreDetailed_Dialogs.Hero;
		_hero = _data.Hero;
		// Mirrors the null check below, so it is false exactly when the HeroIsMissing message is
		// set.
		HeroExists = _hero != null;

		if (_hero != null)
		{
			AddHeroAvatar();
			HeroName = _hero.Name;
			HeroLevel = _hero.Level;

			XpLabel = Language.Common.Experience;
			// Total experience with separators, followed directly by the gained amount in
			// parentheses with no space between them.
			Xp = Helper.FormatNumberWithSeparator ((double)_hero.Xp) + "(" + _hero.ReceiveXp + ")" ;

			var levels = CoreBase.Game.Dictionary.HeroLevels;

			// Experience for the next level: the entry for Level + 1 when it exists, otherwise the
			// entry keyed by the dictionary's count.
			int next = levels.ContainsKey(_hero.Level + 1) ? levels[_hero.Level + 1].Xp : levels[levels.Count].Xp;

			// A hero with 250 xp and a requirement of 1000 gets 0.25; the float cast keeps the
			// division from truncating to 0.
			ScrollValueFirst = _hero.Xp / (float)next;
			ScrollValueSecond = 0.0f;
			// With 20 level entries, a level 18 hero shows Level 18 and Level 19, while heroes at
			// level 19 or above fall through to SetMaxLevelText.
			if (_hero.Level + 1 < levels.Count)
			{
				LevelFirst = Language.ReportsMoreDetailed_Dialogs.Level + _hero.Level;
				LevelSecond = Language.ReportsMoreDetailed_Dialogs.Level + (_hero.Level + 1);
			}
			else
			{
				SetMaxLevelText();
			}
		}
		else
		{
			Message = Language.ReportsMoreDetailed_Dialogs.HeroIsMissing;
		}
	}

	/// <summary>
	/// Clears the left label and puts the entry count on the right, so 20 entries give the Level
	/// text directly followed by 20.
	/// </summary>
	protected virtual void SetMaxLevelText()
	{
		var levels = CoreBase.Game.Dictionary.HeroLevels;
		LevelFirst = string.Empty;
		LevelSecond = Language.ReportsMoreDetailed_Dialogs.Level + levels.Count;
	}

	/// <summary>
	/// Backing objects for the bound properties above; they are readonly, so each binding target
	/// stays the same for the block's lifetime.
	/// </summary>
	private readonly EZData.Property<int> _privateLevelProperty = new EZData.Property<int>();

	private readonly EZData.Property<string> _privateXpLabelProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateXpProperty = new EZData.Property<string>();

	private readonly EZData.Property<int> _privateReinforceCountProperty = new EZData.Property<int>();

	private readonly EZData.Property<string> _privateHeroCaptionTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateHeroNameProperty = new EZData.Property<string>();

	private readonly EZData.Property<bool> _privateHeroExistsProperty = new EZData.Property<bool>();

	private readonly EZData.Property<int> _privateHeroLevelProperty = new EZData.Property<int>();

	private readonly EZData.Property<float> _privateScrollValueFirstProperty = new EZData.Property<float>();

	private readonly EZData.Property<float> _privateScrollValueSecondProperty = new EZData.Property<float>();

	private readonly EZData.Property<string> _privateLevelFirstProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateLevelSecondProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateLevelCenterProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateHeroTextProperty = new EZData.Property<string>();
}
