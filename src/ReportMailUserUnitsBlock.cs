/*
 * Lays out one side's units as cards in rows of three, sorted by losses, then pads the last row
 * with placeholder cards. AddUnits filters entries by battle type and drops empty ones, counting
 * what it places. AddEmptyUnits continues from the same row and per-row counter, so it must
 * receive the row and count that AddUnits left behind. Each row comes from CreateLine, which adds
 * it as a child immediately.
 */
using System;
using System.Collections.Generic;
using Data;

public class ReportMailUserUnitsBlock : ReportMailUserBonusesBlock
{
    private bool _attacker;

    /// <summary>
    /// The bonuses base is built with all three flags false, which gives empty left and right
    /// headers.
    /// </summary>
    public ReportMailUserUnitsBlock(bool attacker) : base(false, false, false)
    {
        _attacker = attacker;
    }

    #region Properties

    #endregion

    protected override void CreateControls()
    {
        base.CreateControls();
        ActionText = Language.ReportsMoreDetailed_Dialogs.Losses;

        AddUnits();
    }

    private void AddUnits()
    {
        var list = _attacker ? Mail.Battle.Attacker.Units.List : Mail.Battle.Defender.Units.List;
        // Sorts descending by Lost: losses of 2, 9 and 5 become 9, 5, 2.
        list.Sort((it1, it2) => (it2.Lost - it1.Lost));

        var added = 0;

        var layout = CreateLine();

        var unitsCount = 0;
        foreach (UnitData item in list)
        {
            if (Battle != null)
            {
                // Spy mails show only spies; attack, defence, scout and scout-attack mails show
                // everything except spies.
                if ((Battle.Type == Braredex.Vikings.Server.API.BattleMailType.SpyMail || Battle.Type == Braredex.Vikings.Server.API.BattleMailType.SpyAttackMail) && item.Unit.Type != Braredex.Vikings.Server.API.Dictionary.UnitType.Spy)
                    continue;
                if ((Battle.Type == Braredex.Vikings.Server.API.BattleMailType.AttackMail || Battle.Type == Braredex.Vikings.Server.API.BattleMailType.DefenceMail) && item.Unit.Type == Braredex.Vikings.Server.API.Dictionary.UnitType.Spy)
                    continue;
                if (Battle.Type == Braredex.Vikings.Server.API.BattleMailType.ScoutMail && item.Unit.Type == Braredex.Vikings.Server.API.Dictionary.UnitType.Spy)
                    continue;
                if (Battle.Type == Braredex.Vikings.Server.API.BattleMailType.ScoutAttackMail && item.Unit.Type == Braredex.Vikings.Server.API.Dictionary.UnitType.Spy)
                    continue;
            }
            // A new row starts before the empty-entry check below, on the entry that follows the
            // third placed card.
            if (added >= 3)
            {
                layout = CreateLine();
                added = 0;
            }

			if ((item != null) && (item.Lost == 0) && (item.Total == 0)) 
			{
				continue;
			}

            layout.AddChild(IoCSetup.Resolve<ReportMailUserUnitsItem>(item, _attacker, true, -1, -1, false));
            added++;
            unitsCount++;
        }
        AddEmptyUnits(unitsCount, added, layout);
    }

    private void AddEmptyUnits(int unitsCount, int added, HorizontalLayout layout)
    {
        var rem = unitsCount;
        // Rounds the placed count up to a multiple of three: 4 becomes 6, so two placeholders fill
        // the second row; a count of 3 or 0 adds none.
        while (rem % 3 != 0)
        {
            rem++;
        }

        for (int i = 0; i < rem - unitsCount; i++)
        {
            if (added >= 3)
            {
                layout = CreateLine();
                added = 0;
            }
            layout.AddChild(IoCSetup.Resolve<ReportMailUserUnitsItem>(null, _attacker, true, -1, -1, true));
            added++;
        }
    }

    private HorizontalLayout CreateLine()
    {
        var layout = new HorizontalLayout(HorizontalAnchor.Center, "LayoutControl");
        AddChild(layout);
        return layout;
    }
}
