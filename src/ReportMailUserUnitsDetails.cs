/*
 * Builds the losses table for one side of a battle report. Unit entries are merged by unit id,
 * sorted by total, filtered by battle type and added as one item each; a defending side also
 * merges the units of reinforcements sent by the same user. AllianceBattleMail or
 * SimpleBattleMail, chosen by Mail.IsAlliance, decides whether totals are shown or replaced by -1.
 * isKnown decides whether names are shown for units without losses. GetUnitsCount feeds the
 * "unitCount" parameter of the size controller whenever PreferableSize is read, and a no-forces
 * message replaces the table when no item is added.
 */
using Data;
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

public class ReportMailUserUnitsDetails : ReportMailBattlePartyBlock
{
    /// <summary>
    /// The victory flag, applied to the bound property in CreateControls.
    /// </summary>
    private bool _victory;

    public ReportMailUserUnitsDetails(bool attacker, bool victory)
        : base(attacker, "UserUnitsDetails")
    {
        _victory = victory;
    }

    #region Properties

    public override UnityEngine.Transform ContentTransform
    {
        get
        {
            var res = Instance.transform.Find("content");
            return res;
        }
    }

    public override Point PreferableSize
    {
        get
        {
            // The parameter is set on every read, before the base getter runs.
            _preferableSizeController.SetParameter("unitCount", GetUnitsCount());
            return base.PreferableSize;
        }
    }

    #endregion

    /// <summary>
    /// Running sums of total and lost units for one id across all merged lists.
    /// </summary>
    private class UnitCounter
    {
        public UnitId Id;
        public int Total;
        public int Lost;
    }

    /// <summary>
    /// Adds each entry into the counter for its id, creating the counter the first time that id
    /// appears: entries of one id with totals 10 and 5 and losses 2 and 1 give a single counter of
    /// 15 and 3.
    /// </summary>
    private void AddUnits(List<UnitData> units, Dictionary<UnitId, UnitCounter> dict)
    {
        for (var i = 0; i < units.Count; i++)
        {
            var it = units[i];
            UnitCounter counter;
            if (!dict.TryGetValue(it.Id, out counter))
            {
                counter = new UnitCounter() { Id = it.Id };
                dict[it.Id] = counter;
            }
            counter.Total += it.Total;
            counter.Lost += it.Lost;
        }
    }
    protected override void CreateControls()
    {
        base.CreateControls();
        Victory = _victory;
        ActionText = Language.ReportsMoreDetailed_Dialogs.Losses;

        var dictUnits = new Dictionary<UnitId, UnitCounter>();

        // The viewer's own entry among the attacking parties when present, otherwise the main
        // attacking party; on the defending side, the defender.
        var party = _attacker ? (Battle.Attackers.Find(p => p.User.Id == CoreBase.Game.User.Id) ?? Battle.Attacker) : Battle.Defender;
        AddUnits(party.Units.List, dictUnits);
        if (Battle != null)
        {
            // Only defenders merge reinforcements, and only those whose user matches the party's
            // user.
            if (!_attacker)
            {
                for (var i = 0; i < Battle.Reinforces.Count; i++)
                {
                    if (Battle.Reinforces[i].User.Id != party.User.Id)
                        continue;
                    AddUnits(Battle.Reinforces[i].Units.List, dictUnits);

                }
            }
        }

        var count = dictUnits.Count;

        if (count > 0)
        {
            var list = new List<UnitCounter>(count);
            foreach (var item in dictUnits)
            {
                list.Add(item.Value);
            }

            // Sorts descending by merged total: totals of 5, 12 and 0 become 12, 5, 0.
            list.Sort((it1, it2) => (it2.Total - it1.Total));

            // Names are known for the viewer's own party or for a party in the viewer's alliance;
            // the second case needs both alliances to be non-null.
            var isKnown = (party.User != null) &&
                           ((party.User.Id == CoreBase.Game.User.Id) ||
                             ((CoreBase.Game.User.Alliance != null) && (party.User.Alliance != null) &&
                              (party.User.Alliance.Id == CoreBase.Game.User.Alliance.Id)));

            // Otherwise, names also become known when the viewer took part in this battle as a
            // reinforcement.
            if (!isKnown)
            {
                if (Battle != null && Battle.Reinforces != null)
                {
                    for (int i = 0; i < Battle.Reinforces.Count; i++)
                    {
                        if (Battle.Reinforces[i].User.Id == CoreBase.Game.User.Id)
                        {
                            isKnown = true;
                            break;
                        }
                    }
                }
            }

            // Reused to count only the items actually added after the type filter, so the empty
            // message below reflects what is shown.
            count = 0;

            for (int i = 0; i < list.Count; i++)
            {
                var item = list[i];
                DictionaryInfo.Unit unit = CoreBase.Game.Dictionary.Units[item.Id];

                if (Battle != null)
                {
                    // Spy mails keep only spies; attack, defence, scout and scout-attack mails
                    // drop spies.
                    if ((Battle.Type == Braredex.Vikings.Server.API.BattleMailType.SpyMail || Battle.Type == Braredex.Vikings.Server.API.BattleMailType.SpyAttackMail) && unit.Type != Braredex.Vikings.Server.API.Dictionary.UnitType.Spy)
                        continue;
                    if ((Battle.Type == Braredex.Vikings.Server.API.BattleMailType.AttackMail || Battle.Type == Braredex.Vikings.Server.API.BattleMailType.DefenceMail) && unit.Type == Braredex.Vikings.Server.API.Dictionary.UnitType.Spy)
                        continue;
                    if (Battle.Type == Braredex.Vikings.Server.API.BattleMailType.ScoutMail && unit.Type == Braredex.Vikings.Server.API.Dictionary.UnitType.Spy)
                        continue;
                    if (Battle.Type == Braredex.Vikings.Server.API.BattleMailType.ScoutAttackMail && unit.Type == Braredex.Vikings.Server.API.Dictionary.UnitType.Spy)
                        continue;
                }
                // -1 means hidden, and the item then shows "?" in place of the total.
                var total = -1;
                if (Mail.IsAlliance)
                {
                    if (AllianceBattleMail())
                    {
                        total = item.Total;
                    }
                }
                else
                {
                    if (SimpleBattleMail())
                    {
                        total = item.Total;
                    }
                }
                count++;
                // Lost is always passed on; the item can still hide the name when nothing was lost
                // and isKnown is false.
                AddChild(new ReportMailUserUnitsDetailsItem(total, unit.Name, item.Lost, isKnown));
            }
        }
        // Reached both when the merged dictionary is empty and when the filter skipped every unit.
        if (count == 0)
        {
            Message = Language.ReportsMoreDetailed_Dialogs.NoForces;
        }
    }

    /// <summary>
    /// Counts only the main Party's own unmerged entries that pass the same battle-type filter, so
    /// reinforcement units don't add to it.
    /// </summary>
    protected virtual int GetUnitsCount()
    {
        var count = 0;
        for (int i = 0; i < Party.Units.List.Count; i++)
        {
            var item = Party.Units.List[i];
            DictionaryInfo.Unit unit = CoreBase.Game.Dictionary.Units[item.Id];
            if (Battle != null)
            {
                if ((Battle.Type == Braredex.Vikings.Server.API.BattleMailType.SpyMail || Battle.Type == Braredex.Vikings.Server.API.BattleMailType.SpyAttackMail) && unit.Type != Braredex.Vikings.Server.API.Dictionary.UnitType.Spy)
                    continue;
                if ((Battle.Type == Braredex.Vikings.Server.API.BattleMailType.AttackMail || Battle.Type == Braredex.Vikings.Server.API.BattleMailType.DefenceMail) && unit.Type == Braredex.Vikings.Server.API.Dictionary.UnitType.Spy)
                    continue;
                if (Battle.Type == Braredex.Vikings.Server.API.BattleMailType.ScoutMail && unit.Type == Braredex.Vikings.Server.API.Dictionary.UnitType.Spy)
                    continue;
                if (Battle.Type == Braredex.Vikings.Server.API.BattleMailType.ScoutAttackMail && unit.Type == Braredex.Vikings.Server.API.Dictionary.UnitType.Spy)
                    continue;
            }
            count++;
        }
        return count;
    }

    /// <summary>
    /// Decides whether totals are shown in an alliance mail, and every false case needs a result
    /// other than Lose. Spy or attack battles hide the defending side. Scout battles hide the
    /// defending side for alliance types ScoutMail or SpyAttackMail, and the attacking side for
    /// ScoutAttackMail or SpyMail. Defence, spy-attack and scout-attack battles hide the attacking
    /// side. Every other case, including a null Battle, shows totals.
    /// </summary>
    private bool AllianceBattleMail()
    {
        if (Battle != null)
        {
            if (Battle.Type == Braredex.Vikings.Server.API.BattleMailType.SpyMail || Battle.Type == Braredex.Vikings.Server.API.BattleMailType.AttackMail)
            {
                if (Battle.ResultType != Braredex.Vikings.Server.API.BattleResultType.Lose && !_attacker)
                {
                    return false;
                }
            }
        }

        if (Battle != null)
        {
            if (Battle.Type == Braredex.Vikings.Server.API.BattleMailType.ScoutMail || Battle.Type == Braredex.Vikings.Server.API.BattleMailType.ScoutAttackMail)
            {
                if (Mail.AllianceType == Braredex.Vikings.Server.API.MessageType.ScoutMail || Mail.AllianceType == Braredex.Vikings.Server.API.MessageType.SpyAttackMail)
                {
                    if (Battle.ResultType != Braredex.Vikings.Server.API.BattleResultType.Lose && !_attacker)
                    {
                        return false;
                    }
                }
                else if (Mail.AllianceType == Braredex.Vikings.Server.API.MessageType.ScoutAttackMail || Mail.AllianceType == Braredex.Vikings.Server.API.MessageType.SpyMail)
                {
                    if (Battle.ResultType != Braredex.Vikings.Server.API.BattleResultType.Lose && _attacker)
                    {
                        return false;
                    }
                }
            }
        }

        if (Battle != null)
        {
            if (Battle.Type == Braredex.Vikings.Server.API.BattleMailType.DefenceMail || Battle.Type == Braredex.Vikings.Server.API.BattleMailType.SpyAttackMail || Battle.Type == Braredex.Vikings.Server.API.BattleMailType.ScoutAttackMail)
            {
                if (Battle.ResultType != Braredex.Vikings.Server.API.BattleResultType.Lose && _attacker)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// The same rule for mails outside an alliance, except for scout battles: only a ScoutMail
    /// battle hides the defending side, and it does not depend on the alliance type. For example,
    /// the attacking block of a DefenceMail with any result but Lose returns false, so its totals
    /// become "?".
    /// </summary>
    private bool SimpleBattleMail()
    {
        if (Battle != null)
        {
            if (Battle.Type == Braredex.Vikings.Server.API.BattleMailType.SpyMail || Battle.Type == Braredex.Vikings.Server.API.BattleMailType.AttackMail)
            {
                if (Battle.ResultType != Braredex.Vikings.Server.API.BattleResultType.Lose && !_attacker)
                {
                    return false;
                }
            }
        }

        if (Battle != null)
        {
            if (Battle.Type == Braredex.Vikings.Server.API.BattleMailType.ScoutMail && Battle.ResultType != Braredex.Vikings.Server.API.BattleResultType.Lose && !_attacker)
            {
                return false;
            }
        }

        if (Battle != null)
        {
            if (Battle.Type == Braredex.Vikings.Server.API.BattleMailType.DefenceMail || Battle.Type == Braredex.Vikings.Server.API.BattleMailType.SpyAttackMail || Battle.Type == Braredex.Vikings.Server.API.BattleMailType.ScoutAttackMail)
            {
                if (Battle.ResultType != Braredex.Vikings.Server.API.BattleResultType.Lose && _attacker)
                {
                    return false;
                }
            }
        }
        return true;
    }
}
