
/*
 * Shows a grid of unit items in a report mail in one of three modes fixed at construction:
 * reinforcement, spy, or ordinary losses. It switches off counting of fully died units before the
 * base builds the rows. In spy mode it takes the battle defender's units as the source. It pads
 * the last row with placeholder items and, once the base has totalled the losses, writes
 * colour-tagged summary text. The colour helpers are virtual so subclasses can restyle the same
 * texts.
 */
using Data;

using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Class represents block with units in report mails
/// </summary>
public class ReportMailUserUnits : ReportMailUserUnitsBase
{
	/// <summary>
	/// Mode flags; in UpdateTexts reinforcement takes precedence over spy.
	/// </summary>
	protected readonly bool _reinforcement;
	protected readonly bool _spy;

	public EZData.Property<string> MessageNoLostProperty { get { return _privateMessageNoLostProperty; } }

	public string MessageNoLost
	{
		get { return MessageNoLostProperty.GetValue(); }
		set { MessageNoLostProperty.SetValue(value); }
	}

	public EZData.Property<string> MessageLostProperty { get { return _privateMessageLostProperty; } }

	public string MessageLost
	{
		get { return MessageLostProperty.GetValue(); }
		set { MessageLostProperty.SetValue(value); }
	}

	public override Point PreferableSize
	{
		get
		{
			Bounds bounds = 
				NGUIMath.CalculateRelativeWidgetBounds(ContentTransform);
			// Width stays 0; height is the measured content height plus a fixed 124.
			return new Point(Mathf.RoundToInt(0), Mathf.RoundToInt(bounds.size.y) + 124, 0);
		}
	}

	/// <summary>
	/// Spy mode passes false as unitViewIsSimple, so spy reports use the non-simple item view and
	/// every other mode uses the simple one.
	/// </summary>
	public ReportMailUserUnits(bool attacker, int lineCount = 3, bool reinforcement = false, bool spy = false, string prefabName = "UserUnits")
		:base(attacker, prefabName, lineCount, !spy)
	{
		_reinforcement = reinforcement;
		_spy = spy;
	}

	protected override void CreateControls()
	{
		// Must be set before base.CreateControls builds the rows; with it false, units whose Lost
		// equals Total are left out.
		_countDiedUnits = false;
		base.CreateControls();
	}

	protected override void UpdateTexts(int unitsCount, int lost, int total)
	{
		base.UpdateTexts(unitsCount, lost, total);
		// Losses and an empty Message are defaults that the reinforcement and spy branches
		// overwrite.
		ActionText = Language.ReportsMoreDetailed_Dialogs.Losses;
		Message = string.Empty;
		if (_reinforcement)
		{
			ActionText = Language.ReportsMoreDetailed_Dialogs.Reinforcements;
			MessageLost = string.Format("{0}{1}[-] {2}{3}[-]", GetReinforcementFirstColor(),
				Language.ReportsMoreDetailed_Dialogs.ForcesInReinforcement, GetReinforcementSecondColor(),
				Helper.FormatNumberWithSeparator((double)total));
		}
		else
		{ if (_spy)
			{
				ActionText = Language.ReportsMoreDetailed_Dialogs.Forces;
				// Spy totals show survivors: a total of 120 with 20 lost displays 100, and a total
				// of 0 shows NoForces instead.
				MessageLost = total > 0 ? string.Format("{0}{1}:[-] {2}{3}[-]", GetReinforcementFirstColor(),
					Language.ReportsMoreDetailed_Dialogs.Total, GetReinforcementSecondColor(),
					Helper.FormatNumberWithSeparator((double)total-lost)) : GetReinforcementFirstColor() + Language.ReportsMoreDetailed_Dialogs.NoForces + "[-]";
			}
			else
			{
				// No losses and no recorded attacks (or no loot data) give the fixed no-losses
				// pair; otherwise both messages are built from the attack count and the losses.
				if (lost == 0 && (Loot == null || Loot.AttacksCount == 0))
				{
					SetNoLossesText();
				}
				else
				{
					SetMessageNoLost();
					SetMessageLost(lost, total);
				}
			}
		}
	}

	protected virtual void SetMessageLost(int lost, int total)
	{
		// Main-colour title, red lost count and green total: 5 lost of 40 reads TotalLoss: 5/40,
		// with each part inside its own colour tag.
		MessageLost = GetTitleMainColor() + Language.ReportsMoreDetailed_Dialogs.TotalLoss + ":[-] " + GetTitleRedColor() +
					  Helper.FormatNumberWithSeparator((double)lost) + "/[-]" + GetTitleGreenColor() +
					  Helper.FormatNumberWithSeparator((double)total) + "[-]";

	}

	protected virtual void SetMessageNoLost()
	{
		MessageNoLost = Loot != null && Loot.AttacksCount > 0 ? string.Format(Language.ReportsMoreDetailed_Dialogs.YourTroopsWereAttackedByEnemyNumberOfAttacks, Helper.FormatNumberWithSeparator((double)Loot.AttacksCount)) : Language.ReportsMoreDetailed_Dialogs.DuringStayingInLocationYourForcesWerentAttacked;
	}

	protected override List<UnitData> GetUnits()
	{
		if (_spy)
		{
			// Spy reports list the battle defender's units whatever the mail type.
			return Mail.Battle.Defender.Units.List;
		}
		return base.GetUnits();
	}

	protected override void AddEmptyUnits(int unitsCount, int added, HorizontalLayout layout)
	{
		// A block of one row or less is never padded.
		if (unitsCount <= _lineCount)
		{
			return;
		}
		int count = unitsCount;
		// Rounds up to the next multiple of the row length: 4 units at 3 per row become 6, so 2
		// placeholders fill the second row.
		while (count % _lineCount != 0)
		{
			count++;
		}
		for (int i = 0; i < count - unitsCount; i++)
		{
			if (added >= _lineCount)
			{
				layout = CreateLine();
				added = 0;
			}

			bool isMyUnit = false;
			if (Battle != null)
			{
				isMyUnit = _attacker ? Battle.Attacker.User.Id == CoreBase.Game.User.Id : Battle.Defender.User.Id == CoreBase.Game.User.Id;
			}

			if (Loot != null)
			{
				isMyUnit = _attacker && Loot.Attacker.User.Id == CoreBase.Game.User.Id;
			}

			// Later checks overwrite earlier ones: loot data overrides the battle check, and a
			// reinforcement always marks items as the player's own.
			if (Reinforce != null)
			{
				isMyUnit = true;
			}

			AddUnitItem(layout, isMyUnit);
			added ++;
		}
	}

	protected virtual void AddUnitItem(HorizontalLayout layout, bool isMyUnit)
	{
		// Placeholder item, with no unit and -1 for both total and lost.
		layout.AddChild(IoCSetup.Resolve<ReportMailUserUnitsItem>(null, _attacker, true, -1, -1, isMyUnit));
	}

	protected virtual string GetReinforcementFirstColor()
	{
		// NGUI colour tags in [RRGGBB] form; the texts built above close each one with [-].
		return "[E4BB5A]";
	}

	protected virtual string GetReinforcementSecondColor()
	{
		return "[ffe49c]";
	}

	protected virtual string GetTitleMainColor()
	{
		return "[ffe49c]";
	}

	protected virtual string GetTitleRedColor()
	{
		return "[8e0802]";
	}

	protected virtual string GetTitleGreenColor()
	{
		return "[81c422]";
	}

	protected virtual void SetNoLossesText()
	{
		MessageNoLost = Language.ReportsMoreDetailed_Dialogs.DuringStayingInLocationYourForcesWerentAttacked;
		MessageLost = Language.ReportsMoreDetailed_Dialogs.NoLosses;
	}

	private readonly EZData.Property<string> _privateMessageNoLostProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateMessageLostProperty = new EZData.Property<string>();
}
