using System;

/// <summary>
/// The flags a battle report is filtered by: the side (Self for the attacker's party, Enemy for the
/// defender's, as ReportMailDetailsInformation.AddBonuses sets them) and the kind of fight. A bonus's
/// filter matches a report when it holds every flag of the report.
/// </summary>
[Flags]
public enum ReportBonusFilterType
{
    None = 0,
    Self = 1,
    Enemy = 2,
    Battle = 4,
    Assault = 8,
    Spy = 16,
    BattleAttacker = Battle | Self,
    AssaultAttacker = Assault | Self,
    AnyBattleAttacker = Battle | Assault | Self,
    AnyBattleDefender = Battle | Assault | Enemy,
    SpyAnySide = Spy | Self | Enemy,
    All = Self | Enemy | Battle | Assault | Spy
}
