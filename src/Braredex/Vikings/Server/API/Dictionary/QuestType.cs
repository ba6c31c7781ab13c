/*
 * Kinds of quest goal, numbered from 0 in the order they are declared: Train is 0, HeroLevel is 7
 * and CraftMaterial is 16.
 */
namespace Braredex.Vikings.Server.API.Dictionary
{
    public enum QuestType
    {
        Train,
        BuildingBuild,
        BuildingUpgrade,
        BuildingMultiUpgrade,
        TaskComplete,
        ResearchLevel,
        ResourceProduction,
        HeroLevel,
        AllianceJoin,
        CityRename,
        HeroRename,
        RouletteUse,
        BattleWinCity,
        BattleSpyCity,
        BattleUnitsKill,
        CraftArmor,
        CraftMaterial
    }
}
