namespace Braredex.Vikings.Server.API.Dictionary
{
    public enum UnitType
    {
        PersonalUnit,
        Cavalry,
        Ranged,
        Infantry,
        Melee,
        Siege,
        Spearman,
        Swordsman,
        Archer,
        Scout,
        Ram,
        Spy,
        EliteInfantry,
        Hero,
        Legionist,
        SiegeMachine,
        NONE,
        Approach,
        Clan,
        TRAP
    }
}
