namespace Braredex.Vikings.Server.API.Dictionary
{
    /// <summary>
    /// Index of Units_Dialog.UnitTypes (7 texts, 0 to 6) for the six unit kinds; the other names are
    /// the other screens' spellings of the same kinds.
    /// </summary>
    public enum UnitType
    {
        NONE = 0,
        Infantry = 1,
        Spearman = Infantry,
        Ranged = 2,
        Archer = Ranged,
        Cavalry = 3,
        Melee = 4,
        Swordsman = Melee,
        Siege = 5,
        Ram = Siege,
        Spy = 6,
        Scout = Spy,
        PersonalUnit = 7,
        EliteInfantry = 8,
        SiegeMachine = EliteInfantry,
        Hero = 9,
        Legionist = Infantry,
        Approach = 11,
        Clan = 12,
        // The send panel counts the spy unit (Scout) as TRAP: one value.
        TRAP = Scout
    }
}
