/*
 * Builds the expandable details section of a report mail as a tree of child controls, and animates
 * its height open and closed. CreateControls fills it once: a top spacer, then either a two-column
 * battle view or a single monster view. For battles, the battle type picks one Add... builder. For
 * alliance mails whose type is unmatched, the alliance message type picks it instead. Each builder
 * fills both columns with user, hero, unit and bonus blocks, and a hidden column gets blank
 * spacing instead. Toggle measures the content and flips direction, then FrameUpdate steps the
 * widget height toward that size each frame and re-lays out the parent.
 */
using Assets.Core.Scripts.Helpers.ReportBonuses;

using System;
using System.Collections.Generic;

using UnityEngine;

public class ReportMailDetailsInformation : DynamicControl
{
	/// <summary>
	/// Divisor for the per-frame height step. For a target of 230 the step is 46: opening goes 0,
	/// 46, …, 230 in five frames, and a sixth frame overshoots to 276, clamps to 230 and stops.
	/// Closing runs the same way down to 0.
	/// </summary>
	private const int StepCoefficient = 5;

	/// <summary>
	/// True only while the height animation runs; FrameUpdate returns at once when it is false.
	/// </summary>
	private bool _collapsing;
	/// <summary>
	/// True when the section is opening or open, false when closing or closed; it starts false, so
	/// the section starts hidden.
	/// </summary>
	protected bool _forward;
	/// <summary>
	/// Content height measured in Toggle. FrameUpdate uses it both as the fully open height and as
	/// the base of the step size.
	/// </summary>
	private int _targetSize;

	protected readonly Data.ReportMailData _mail;

	/// <summary>
	/// Set in AddBattleBlocks and read by every column builder and by the bonus code. When false,
	/// that column holds a SpacingControl instead of user details, and its party's bonuses are left
	/// out.
	/// </summary>
	protected bool _isLeftVisible;
	protected bool _isRightVisible;

	/// <summary>
	/// Static, so the formatter is resolved on the first construction and shared by every instance;
	/// it is handed to each ReportMailBonus row.
	/// </summary>
	protected static IReportBonusValueFormater ReportValueFormater;

	public ReportMailDetailsInformation(Data.ReportMailData mail) : base("Mail/Report/Block/DetailsInformation")
	{
		_mail = mail;

		if (ReportValueFormater == null)
		{
			ReportValueFormater = IoCSetup.Resolve<IReportBonusValueFormater>();
		}
	}

	/// <summary>
	/// During the animation, or when closed, this reports the widget's current size so the parent
	/// lays out around the animated height. The base measurement is used only when the section is
	/// fully open and idle.
	/// </summary>
	public override Point PreferableSize
	{
		get { return _collapsing || !_forward ? new Point(UIWidget.width, UIWidget.height) : base.PreferableSize; }
	}

	/// <summary>
	/// Finds the "view/content" child of the instance; returns null when there is no instance or no
	/// "view" child.
	/// </summary>
	public override Transform ContentTransform
	{
		get
		{
			if (!Instance)
			{
				return null;
			}

			var view = Instance.transform.Find("view");
			return view ? view.Find("content") : null;
		}
	}

	public bool Forward
	{
		get { return _forward; }
	}

	/// <summary>
	/// The content is measured before the direction flips. FrameUpdate starts from the current
	/// widget height, so toggling mid-animation reverses smoothly from wherever the height is.
	/// </summary>
	public virtual void Toggle()
	{
		_targetSize = (int)NGUIMath.CalculateRelativeWidgetBounds(ContentTransform).size.y;
		_forward = !_forward;
		_collapsing = true;
	}

	/// <summary>
	/// Animation state is reset so a rebuilt control starts closed. The final height of 0 keeps the
	/// built content hidden until Toggle.
	/// </summary>
	protected override void CreateControls()
	{
		base.CreateControls();
		_collapsing = false;
		_forward = false;
		_targetSize = 0;
		AddUpSpacing();
		if (_mail.Battle != null)
		{
			AddBattleBlocks();
		}
		else
		{
			AddMonsterBlocks();
		}
		UIWidget.height = 0;
	}

	protected virtual void AddUpSpacing()
	{
		AddChild<VBorderSpacingControl>(new VBorderSpacingControl(10));
	}

	/// <summary>
	/// One animation step per frame. The height moves by _targetSize / StepCoefficient (integer
	/// division) and is clamped to the range 0 to _targetSize; reaching either bound ends the
	/// animation.
	/// </summary>
	protected override void FrameUpdate()
	{
		if (!_collapsing)
		{
			return;
		}

		var height = UIWidget.height;
		if (!_forward)
		{
			height -= _targetSize / StepCoefficient;
			if (height < 0)
			{
				height = 0;
				_collapsing = false;
			}
		}
		else
		{
			height += _targetSize / StepCoefficient;
			if (height > _targetSize)
			{
				height = _targetSize;
				_collapsing = false;
			}
		}
		UIWidget.height = height;
		// Re-lays out the parent every frame so neighbouring controls follow the changing height.
		Parent.Update();
	}

	/// <summary>
	/// Hook called after both columns exist and before any builder fills them; empty here.
	/// </summary>
	protected virtual void AddUpSpacing(DynamicControl left, DynamicControl right)
	{
	}

	/// <summary>
	/// The returned control becomes the parent for the column's later blocks. A hidden column
	/// returns a blank spacer of fixed width, so any later children land inside that spacer and the
	/// layout keeps its two-column shape.
	/// </summary>
	protected virtual DynamicControl CreateColumn(DynamicControl layout, bool isVisible, bool isVictory, bool isLeft)
	{
		return isVisible
			? layout.AddChild<DynamicControl>(new UserDetailsBlock(isVictory, left: isLeft))
			: layout.AddChild<SpacingControl>(CreateEmptyBlock());
	}

	private void AddBattleBlocks()
	{
		HorizontalLayout readState = AddChild<HorizontalLayout>(new HorizontalLayout(HorizontalAnchor.Center, "LayoutControl"));

		var battle = _mail.Battle;
		// Victory is true only when the attacker won. Builders pass it as is to the attacker-side
		// blocks and negate it for the other side.
		bool victory = battle.ResultType == Braredex.Vikings.Server.API.BattleResultType.Attacker;

		_isLeftVisible = true;

		// Hides the left column when the reader's side is at an NpcAssault location. The reader's
		// side is the attacker when IsAttackerMine, otherwise the defender.
		if (_mail.IsAttackerMine && battle.Attacker.User.Location.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.NpcAssault || !_mail.IsAttackerMine && battle.Defender.User.Location.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.NpcAssault)
		{
			_isLeftVisible = false;
		}

		var left = CreateColumn(readState, _isLeftVisible, victory, true);

		_isRightVisible = true;

		// Hides the right column when the opposing side is at an NpcAssault location. It is also
		// hidden, whichever side is the reader's, when the defender is at an NpcAssault location
		// with alliance id 0. Both columns can end up hidden.
		if (!_mail.IsAttackerMine && battle.Attacker.User.Location.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.NpcAssault
			|| (_mail.IsAttackerMine && battle.Defender.User.Location.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.NpcAssault
			|| battle.Defender.User.Location.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.NpcAssault && _mail.Battle.Defender.User.Alliance.Id == 0))
		{
			_isRightVisible = false;
		}

		var right = CreateColumn(readState, _isRightVisible, victory, false);
		AddUpSpacing(left, right);

		// Alliance mails fall back to the alliance message type when the battle type matches no
		// case. The two assault alliance types reuse the plain attack and defence builders.
		// Non-alliance mails with an unmatched type get the empty columns only.
		if (_mail.IsAlliance)
		{
			switch (battle.Type)
			{
				case Braredex.Vikings.Server.API.BattleMailType.Attack:
					AddBattleAttack(_mail, left, right, victory);
					break;
				case Braredex.Vikings.Server.API.BattleMailType.Defence:
					AddBattleDefence(left, right, victory);
					break;
				case Braredex.Vikings.Server.API.BattleMailType.AssaultAttack:
					AddAssaultAttack(_mail, left, right, victory);
					break;
				case Braredex.Vikings.Server.API.BattleMailType.AssaultDefenceAttack:
					AddAssaultDefenceAttack(_mail, left, right, victory);
					break;
				case Braredex.Vikings.Server.API.BattleMailType.Spy:
					AddSpyAttack(left, right, victory);
					break;
				case Braredex.Vikings.Server.API.BattleMailType.SpyDefence:
					AddSpyDefence(left, right, victory);
					break;
				default:
					switch (_mail.AllianceType)
					{
						case Braredex.Vikings.Server.API.MessageType.AllianceAttack:
							AddBattleAttack(_mail, left, right, victory);
							break;
						case Braredex.Vikings.Server.API.MessageType.AllianceDefence:
							AddBattleDefence(left, right, victory);
							break;
						case Braredex.Vikings.Server.API.MessageType.AllianceAssaultAttack:
							AddBattleAttack(_mail, left, right, victory);
							break;
						case Braredex.Vikings.Server.API.MessageType.AllianceAssaultDefence:
							AddBattleDefence(left, right, victory);
							break;
					}
					break;
			}
		}
		else
		{
			switch (battle.Type)
			{
				case Braredex.Vikings.Server.API.BattleMailType.Attack:
					AddBattleAttack(_mail, left, right, victory);
					break;
				case Braredex.Vikings.Server.API.BattleMailType.Defence:
					AddBattleDefence(left, right, victory);
					break;
				case Braredex.Vikings.Server.API.BattleMailType.AssaultAttack:
					AddAssaultAttack(_mail, left, right, victory);
					break;
				case Braredex.Vikings.Server.API.BattleMailType.AssaultDefenceAttack:
					AddAssaultDefenceAttack(_mail, left, right, victory);
					break;
				case Braredex.Vikings.Server.API.BattleMailType.Spy:
					AddSpyAttack(left, right, victory);
					break;
				case Braredex.Vikings.Server.API.BattleMailType.SpyDefence:
					AddSpyDefence(left, right, victory);
					break;
			}
		}
		// Lays out the columns once all builders have added their children.
		readState.Update();
	}

	/// <summary>
	/// Shows the monster attacker's hero skill bonuses and applied bonuses as two titled groups in
	/// one container. A skill id or level missing from the game dictionary is skipped. AppendBonus
	/// merges entries by bonus type into the dictionary. Each group is added only when its list is
	/// not empty.
	/// </summary>
	private void AddMonsterBlocks()
	{
		HorizontalLayout readState = AddChild<HorizontalLayout>(new HorizontalLayout(HorizontalAnchor.Center, "LayoutControl"));

		var monsterAttacker = readState.AddChild<ReportMonsterDetailedContainer>();

		var hero = _mail.Monster.Attacker.Hero;

		var bonuses = new Dictionary<ReportBonusType, ReportBonus>();

		foreach (KeyValuePair<int, int> pair in hero.Skills)
		{
			DictionaryInfo.HeroSkill heroSkill;
			if (!CoreBase.Game.Dictionary.HeroSkills.TryGetValue(pair.Key, out heroSkill))
			{
				continue;
			}

			DictionaryInfo.HeroLevel heroLevel;
			if (!heroSkill.Levels.TryGetValue(pair.Value, out heroLevel))
			{
				continue;
			}

			ReportBonusHelper.AppendBonus(bonuses, ReportBonusHelper.GetHeroMonsterMailAttackBonus(heroSkill.Id), ReportBonusFilterType.None, heroLevel.Value, ReportBonus.Side.Self);
		}

		var list = new List<ReportBonus>(bonuses.Values);
		// Orders bonuses by ascending enum value of their type, so rows appear in a fixed order.
		list.Sort((it1, it2) => it1.Type - it2.Type);

		if (list.Count > 0)
		{
			var group = monsterAttacker.AddChild<ReportMonsterBonusGroup>();
			group.Title = Language.ReportsMoreDetailed_Dialogs.HeroSkills;

			foreach (ReportBonus bonus in list)
			{
				group.AddChild<ReportMonsterBonusItem>(new ReportMonsterBonusItem(bonus));
			}
		}

		bonuses = new Dictionary<ReportBonusType, ReportBonus>();

		var appliedBonuses = _mail.Monster.Attacker.Bonuses.List;
		for (int i = 0, n = appliedBonuses.Count; i < n; i++)
		{
			var appliedBonus = appliedBonuses[i];
			ReportBonusHelper.AppendBonus(bonuses, ReportBonusHelper.GetBonusMonsterMailBonus(appliedBonus.Id), ReportBonusFilterType.None, appliedBonus.Value, ReportBonus.Side.Self);
		}

		list = new List<ReportBonus>(bonuses.Values);
		list.Sort((it1, it2) => it1.Type - it2.Type);

		if (list.Count > 0)
		{
			var group = monsterAttacker.AddChild<ReportMonsterBonusGroup>();
			group.Title = Language.ReportsMoreDetailed_Dialogs.Researches;

			foreach (ReportBonus bonus in list)
			{
				// These three bonus types are left out of the researches group even though they
				// were counted in the list.
				if (bonus.Type == ReportBonusType.Train3 || bonus.Type == ReportBonusType.LazaretRecoverSpeedup || bonus.Type == ReportBonusType.AttackUnits)
				{
					continue;
				}
				group.AddChild<ReportMonsterBonusItem>(new ReportMonsterBonusItem(bonus));
			}
		}

		readState.Update();
	}

	protected virtual SpacingControl CreateEmptyBlock()
	{
		// Blank block used for hidden columns and missing unit details; its fixed size stands in
		// for a column's content.
		return new SpacingControl(368);
	}

	/// <summary>
	/// Left blocks use the attacker-mine flag and victory as given, and right blocks negate both.
	/// After the user and hero blocks, GetLeftAndRightBlocks may swap in other containers for the
	/// unit and bonus blocks that follow.
	/// </summary>
	private void AddBattleAttack(Data.ReportMailData mail, DynamicControl leftBlock, DynamicControl rightBlock, bool victory)
	{
		var isAttackerMine = mail.IsAttackerMine;

		if (_isLeftVisible)
		{
			leftBlock.AddChild<ReportMailUser>(IoCSetup.Resolve<ReportMailUser>(isAttackerMine, "UserDetails"));

			var heroBlock = IoCSetup.Resolve<ReportMailUserHero>(isAttackerMine, victory);
			heroBlock.IsAloneBlock = false;
			leftBlock.AddChild<ReportMailUserHero>(heroBlock);
		}

		if (_isRightVisible)
		{
			rightBlock.AddChild<ReportMailUser>(IoCSetup.Resolve<ReportMailUser>(!isAttackerMine, "UserDetails"));

			var heroBlock = IoCSetup.Resolve<ReportMailUserHero>(!isAttackerMine, !victory);
			heroBlock.IsAloneBlock = false;
			rightBlock.AddChild<ReportMailUserHero>(heroBlock);
		}

		var result = GetLeftAndRightBlocks(leftBlock, rightBlock);
		leftBlock = result.Key;
		rightBlock = result.Value;

		AddReportMailUserUnitsDetails(leftBlock, rightBlock, isAttackerMine, victory);

		AddBonuses(isAttackerMine, leftBlock, rightBlock, ReportBonusFilterType.Battle, victory);
	}

	/// <summary>
	/// Default keeps the original columns; an override can return different containers for the
	/// blocks added after the user and hero blocks.
	/// </summary>
	protected virtual KeyValuePair<DynamicControl, DynamicControl> GetLeftAndRightBlocks(DynamicControl oldLeft, DynamicControl oldRight)
	{
		return new KeyValuePair<DynamicControl, DynamicControl>(oldLeft, oldRight);
	}

	/// <summary>
	/// A hidden side still gets a blank spacer, so the unit rows of both columns stay aligned.
	/// </summary>
	protected virtual void AddReportMailUserUnitsDetails(DynamicControl leftBlock, DynamicControl rightBlock, bool isAttackerMine, bool victory)
	{
		if (_isLeftVisible)
		{
			leftBlock.AddChild<ReportMailUserUnitsDetails>(IoCSetup.Resolve<ReportMailUserUnitsDetails>(isAttackerMine, victory));
		}
		else
		{
			leftBlock.AddChild<SpacingControl>(CreateEmptyBlock());
		}

		if (_isRightVisible)
		{
			rightBlock.AddChild<ReportMailUserUnitsDetails>(IoCSetup.Resolve<ReportMailUserUnitsDetails>(!isAttackerMine, !victory));
		}
		else
		{
			rightBlock.AddChild<SpacingControl>(CreateEmptyBlock());
		}
	}

	/// <summary>
	/// Same layout as AddBattleAttack, but with the "without reinforce field" user template and the
	/// Assault bonus filter.
	/// </summary>
	private void AddAssaultAttack(Data.ReportMailData mail, DynamicControl leftBlock, DynamicControl rightBlock, bool victory)
	{
		var isAttackerMine = mail.IsAttackerMine;

		if (_isLeftVisible)
		{
			// Index of the current user's party in Attackers (when the reader attacked) or in
			// Reinforces. FindIndex gives -1 when absent, and that value is passed on unchanged.
			int index =
				(
					isAttackerMine
						? mail.Battle.Attackers
						: mail.Battle.Reinforces
				)
					.FindIndex(party => party.User.Id == CoreBase.Game.User.Id);

			leftBlock.AddChild<ReportMailUser>(IoCSetup.Resolve<ReportMailUser>(isAttackerMine, "UserDetailsWithoutReinforceField", index));

			var heroBlock = IoCSetup.Resolve<ReportMailUserHero>(isAttackerMine, victory);
			heroBlock.IsAloneBlock = false;
			leftBlock.AddChild<ReportMailUserHero>(heroBlock);
		}

		if (_isRightVisible)
		{
			rightBlock.AddChild<ReportMailUser>(IoCSetup.Resolve<ReportMailUser>(!isAttackerMine, "UserDetailsWithoutReinforceField"));

			var heroBlock = IoCSetup.Resolve<ReportMailUserHero>(!isAttackerMine, !victory);
			heroBlock.IsAloneBlock = false;
			rightBlock.AddChild<ReportMailUserHero>(heroBlock);
		}

		var result = GetLeftAndRightBlocks(leftBlock, rightBlock);
		leftBlock = result.Key;
		rightBlock = result.Value;

		AddReportMailUserUnitsDetails(leftBlock, rightBlock, isAttackerMine, victory);

		AddBonuses(isAttackerMine, leftBlock, rightBlock, ReportBonusFilterType.Assault, victory);
	}

	/// <summary>
	/// The left hero block always uses the flag false and the right one true. If the left column is
	/// hidden and the reader is a defender at an NpcAssault location, each reinforcement party
	/// owned by the current user gets its own details block, followed by a 6-unit spacer. Bonuses
	/// use the Assault filter.
	/// </summary>
	private void AddAssaultDefenceAttack(Data.ReportMailData mail, DynamicControl leftBlock, DynamicControl rightBlock, bool victory)
	{
		bool isAttackerMine = _mail.IsAttackerMine;
		var reinforceArray = new List<Data.BattlePartyData>();

		if (_isLeftVisible)
		{
			leftBlock.AddChild<ReportMailUserHero>(IoCSetup.Resolve<ReportMailUserHero>(false, victory));
		}
		else if (!_mail.IsAttackerMine && _mail.Battle.Defender.User.Location.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.NpcAssault && _mail.Battle.Reinforces.Count > 0)
		{
			for (int i = 0; i < _mail.Battle.Reinforces.Count; i++)
			{
				if (CoreBase.Game.User.Id == _mail.Battle.Reinforces[i].User.Id)
				{
					reinforceArray.Add(_mail.Battle.Reinforces[i]);
				}
			}
		}

		if (reinforceArray.Count > 0)
		{
			for (int i = 0; (i < reinforceArray.Count); i++)
			{
				leftBlock.AddChild<UserReinforceDetails>(IoCSetup.Resolve<UserReinforceDetails>(isAttackerMine, victory, reinforceArray[i]));
				leftBlock.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(6));
			}
		}


		if (_isRightVisible)
		{
			rightBlock.AddChild<ReportMailUserHero>(IoCSetup.Resolve<ReportMailUserHero>(true, !victory));
		}

		var result = GetLeftAndRightBlocks(leftBlock, rightBlock);
		leftBlock = result.Key;
		rightBlock = result.Value;

		AddReportMailUserUnitsDetails(leftBlock, rightBlock, isAttackerMine, victory);

		AddBonuses(isAttackerMine, leftBlock, rightBlock, ReportBonusFilterType.Assault, victory);
	}

	/// <summary>
	/// Same steps as AddAssaultDefenceAttack, except that bonuses use the Battle filter.
	/// </summary>
	private void AddBattleDefence(DynamicControl leftBlock, DynamicControl rightBlock, bool victory)
	{
		bool isAttackerMine = _mail.IsAttackerMine;
		var reinforceArray = new List<Data.BattlePartyData>();

		if (_isLeftVisible)
		{
			leftBlock.AddChild<ReportMailUserHero>(IoCSetup.Resolve<ReportMailUserHero>(false, victory));
		}
		else if (!_mail.IsAttackerMine && _mail.Battle.Defender.User.Location.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.NpcAssault && _mail.Battle.Reinforces.Count > 0)
		{
			for (int i = 0; i < _mail.Battle.Reinforces.Count; i++)
			{
				if (CoreBase.Game.User.Id == _mail.Battle.Reinforces[i].User.Id)
				{
					reinforceArray.Add(_mail.Battle.Reinforces[i]);
				}
			}
		}

		if (reinforceArray.Count > 0)
		{
			for (int i = 0; (i < reinforceArray.Count); i++)
			{
				leftBlock.AddChild<UserReinforceDetails>(IoCSetup.Resolve<UserReinforceDetails>(isAttackerMine, victory, reinforceArray[i]));
				leftBlock.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(6));
			}
		}


		if (_isRightVisible)
		{
			rightBlock.AddChild<ReportMailUserHero>(IoCSetup.Resolve<ReportMailUserHero>(true, !victory));
		}

		var result = GetLeftAndRightBlocks(leftBlock, rightBlock);
		leftBlock = result.Key;
		rightBlock = result.Value;

		AddReportMailUserUnitsDetails(leftBlock, rightBlock, isAttackerMine, victory);

		AddBonuses(isAttackerMine, leftBlock, rightBlock, ReportBonusFilterType.Battle, victory);
	}

	/// <summary>
	/// The hero flags are fixed: true for the left column and false for the right one. Victory is
	/// passed as is on the left and negated on the right, and bonuses use the Spy filter.
	/// </summary>
	private void AddSpyAttack(DynamicControl leftBlock, DynamicControl rightBlock, bool victory)
	{
		bool isAttackerMine = _mail.IsAttackerMine;
		if (_isLeftVisible)
		{
			leftBlock.AddChild<ReportMailUserHero>(IoCSetup.Resolve<ReportMailUserHero>(true, victory));
		}

		if (_isRightVisible)
		{
			rightBlock.AddChild<ReportMailUserHero>(IoCSetup.Resolve<ReportMailUserHero>(false, !victory));
		}

		var result = GetLeftAndRightBlocks(leftBlock, rightBlock);
		leftBlock = result.Key;
		rightBlock = result.Value;

		AddReportMailUserUnitsDetails(leftBlock, rightBlock, isAttackerMine, victory);

		AddBonuses(isAttackerMine, leftBlock, rightBlock, ReportBonusFilterType.Spy, victory);
	}

	private void AddSpyDefence(DynamicControl leftBlock, DynamicControl rightBlock, bool victory)
	{
		bool isAttackerMine = _mail.IsAttackerMine;

		var reinforceArray = new List<Data.BattlePartyData>();

		if (_isLeftVisible)
		{
			leftBlock.AddChild<ReportMailUserHero>(IoCSetup.Resolve<ReportMailUserHero>(false, victory));
		}
		else if (!_mail.IsAttackerMine && _mail.Battle.Defender.User.Location.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.NpcAssault && _mail.Battle.Reinforces.Count > 0)
		{
			for (int i = 0; i < _mail.Battle.Reinforces.Count; i++)
			{
				if (CoreBase.Game.User.Id == _mail.Battle.Reinforces[i].User.Id)
				{
					reinforceArray.Add(_mail.Battle.Reinforces[i]);
				}
			}
		}

		if (reinforceArray.Count > 0)
		{
			for (int i = 0; (i < reinforceArray.Count); i++)
			{
				leftBlock.AddChild<UserReinforceDetails>(IoCSetup.Resolve<UserReinforceDetails>(isAttackerMine, victory, reinforceArray[i]));
				leftBlock.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(6));
			}
		}


		if (_isRightVisible)
		{
			rightBlock.AddChild<ReportMailUserHero>(IoCSetup.Resolve<ReportMailUserHero>(true, !victory));
		}

		var result = GetLeftAndRightBlocks(leftBlock, rightBlock);
		leftBlock = result.Key;
		rightBlock = result.Value;

		AddReportMailUserUnitsDetails(leftBlock, rightBlock, isAttackerMine, victory);

		// This spacer and the bonus block are added to the section itself, below both columns, not
		// inside a column.
		AddChild<VBorderSpacingControl>(new VBorderSpacingControl(6));
		AddBonuses(isAttackerMine, leftBlock, rightBlock, ReportBonusFilterType.Spy, victory);
	}

	/// <summary>
	/// The reader's party is their own entry in Attackers, falling back to the main Attacker, when
	/// they attacked; otherwise it is the Defender. The Self/Enemy bit in each filter marks the
	/// attacker versus defender role. For example, if the reader attacked in a Battle, their party
	/// gets Battle|Self and the defender gets Battle|Enemy. If the reader defended, their own party
	/// gets Battle|Enemy. Side marks the display column.
	/// </summary>
	protected virtual void AddBonuses(bool isAttackerMine, DynamicControl leftBlock, DynamicControl rightBlock, ReportBonusFilterType attackTypeFilter, bool victory)
	{
		var selfParty = isAttackerMine
			? _mail.Battle.Attackers.Find(p => p.User.Id == CoreBase.Game.User.Id) ?? _mail.Battle.Attacker
			: _mail.Battle.Defender;

		var enemyParty = isAttackerMine ? _mail.Battle.Defender : _mail.Battle.Attacker;
		var isSpy = (attackTypeFilter & ReportBonusFilterType.Spy) == ReportBonusFilterType.Spy;

		var allBonuses = new Dictionary<ReportBonusType, ReportBonus>();
		if (_isLeftVisible)
		{
			// Both parties append into the same dictionary, so the result is one merged table for
			// both sides.
			AppendPartyReportBonuses(allBonuses, selfParty, (ReportBonusFilterType)((int)attackTypeFilter | (isAttackerMine ? (int)ReportBonusFilterType.Self : (int)ReportBonusFilterType.Enemy)), ReportBonus.Side.Self);
		}
		if (_isRightVisible)
		{
			AppendPartyReportBonuses(allBonuses, enemyParty, (ReportBonusFilterType)((int)attackTypeFilter | (isAttackerMine ? (int)ReportBonusFilterType.Enemy : (int)ReportBonusFilterType.Self)), ReportBonus.Side.Enemy);
		}

		// The merged bonuses are rendered as a single block on the section itself.
		AddBonuses(this, allBonuses, isSpy, side: ReportBonus.Side.Enemy);
	}

	/// <summary>
	/// No block is added when there are no bonuses. withSpacer is true only when both columns are
	/// visible and the attacker did not win. Each sorted bonus becomes one row, and a 1-unit spacer
	/// closes the block.
	/// </summary>
	private void AddBonuses(DynamicControl parent, Dictionary<ReportBonusType, ReportBonus> allBonuses, bool isSpy, bool victory = true, ReportBonus.Side side = ReportBonus.Side.Enemy)
	{
		if (allBonuses.Count == 0)
		{
			return;
		}

		var list = new List<ReportBonus>(allBonuses.Values);
		list.Sort((a, b) => a.Type - b.Type);

		bool withSpacer = _isRightVisible && _isLeftVisible && _mail.Battle.ResultType != Braredex.Vikings.Server.API.BattleResultType.Attacker;

		var block = parent.AddChild(new ReportMailUserBonusesBlock(_isLeftVisible, _isRightVisible, isSpy));
		for (int i = 0; i < list.Count; i++)
		{
			block.AddChild(IoCSetup.Resolve<ReportMailBonus>(list[i], ReportValueFormater, withSpacer, _isLeftVisible, _isRightVisible, side));
		}

		block.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(1));
	}

	/// <summary>
	/// Gathers one party's bonuses from five sources into the shared dictionary, each through
	/// AppendBonus with the same filter and side. The sources are applied bonuses, VIP level
	/// boosts, hero skills, armor totals per character type, and a positive wall defence.
	/// </summary>
	private void AppendPartyReportBonuses(Dictionary<ReportBonusType, ReportBonus> bonuses, Data.BattlePartyData party, ReportBonusFilterType filter, ReportBonus.Side side)
	{
		var appliedBonuses = party.Bonuses.List;

		if (appliedBonuses.Count > 0)
		{
			for (int i = 0; i < appliedBonuses.Count; i++)
			{
				var appliedBonus = appliedBonuses[i];
				ReportBonusHelper.AppendBonus(bonuses, ReportBonusHelper.GetBonusMailBonus(appliedBonus.Id), filter, appliedBonus.Value, side);
			}
		}

		// VIP level 0 adds nothing; any other level is looked up directly in the VipLevels
		// dictionary.
		if (party.User.VipLevel != 0)
		{
			foreach (var vipLevel in CoreBase.Game.Dictionary.VipLevels[party.User.VipLevel].Boosts)
			{
				ReportBonusHelper.AppendBonus(bonuses, ReportBonusHelper.GetBoostAttackBonus(vipLevel.Key), filter, vipLevel.Value.BoostValue, side);
			}
		}

		var hero = party.Hero;
		if (hero != null)
		{
			foreach (KeyValuePair<int, int> pair in hero.Skills)
			{
				DictionaryInfo.HeroSkill heroSkill;
				if (!CoreBase.Game.Dictionary.HeroSkills.TryGetValue(pair.Key, out heroSkill))
				{
					continue;
				}

				DictionaryInfo.HeroLevel heroLevel;
				if (!heroSkill.Levels.TryGetValue(pair.Value, out heroLevel))
				{
					continue;
				}

				ReportBonusHelper.AppendBonus(bonuses, ReportBonusHelper.GetHeroSkillMailAttackBonus(heroSkill.Id), filter, heroLevel.Value, side);
			}

			// Bonuses from all armor pieces are summed per character type first. For example, 0.1
			// and 0.05 for the same type become a single 0.15 entry.
			var heroArmors = new Dictionary<Braredex.Vikings.Server.API.Dictionary.CharacterType, float>();
			for (int i = 0; i < hero.Armors.List.Count; i++)
			{
				var armor = hero.Armors.List[i];

				foreach (var dataArmorBonuse in DataHelper.GetArmorBonuses(armor))
				{
					if (heroArmors.ContainsKey(dataArmorBonuse.Key))
					{
						heroArmors[dataArmorBonuse.Key] += dataArmorBonuse.Value;
					}
					else
					{
						heroArmors[dataArmorBonuse.Key] = dataArmorBonuse.Value;
					}
				}
			}

			foreach (var armor in heroArmors)
			{
				// A type whose armor total is approximately zero, for example when pieces cancel
				// out, produces no row.
				if (Mathf.Approximately(armor.Value, 0))
				{
					continue;
				}

				ReportBonusHelper.AppendBonus(bonuses, ReportBonusHelper.GetHeroArmorAttackBonus(armor.Key), filter, armor.Value, side);
			}
		}

		// The wall counts only when its defence value is above zero, and it is reported as a Wall
		// building bonus.
		if (party.WallDefence > 0)
		{
			ReportBonusHelper.AppendBonus(bonuses, ReportBonusHelper.GetBuildingAttackBonus(DictionaryInfo.BuildingType.Wall), filter, party.WallDefence, side);
		}
	}
}
