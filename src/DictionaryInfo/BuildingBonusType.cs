namespace DictionaryInfo
{
    /// <summary>
    /// What a level of a building gives: the keys of BuildingLevel.Bonuses, read from the
    /// "bonusType" of each entry of a level's "bonuses".
    /// </summary>
    public enum BuildingBonusType
    {
        Unknown = 0,
        Xp,
        Power,
        ResearchSpeed,
        UnitsInMarch,
        MarchesNumber,
        MaxNumberOfReinforcements,
        WatchtowerDefenceIncrease,
        IncreasedRadarRange,
        ProtectFromResourcesRobbery,
        ResourceCapacityWood,
        ResourceCapacityStone,
        ResourceCapacityMetal,
        ResourceCapacityFood,
        ResourceCapacitySilver,
        DefenceCityBonus,
        CraftSpeed,
        MaxSizeOfResourcesHelp,
        DecreaseOfMarketFee,
        MarchSpeedup,
        NumberOfUnitsInTraining,
        FoodCapacity,
        FoodProductionHour,
        WoodCapacity,
        WoodProductionHour,
        StoneCapacity,
        StoneProductionHour,
        MetalCapacity,
        MetalProductionHour,
        SilverProductionHour,
        SilverCapacity,
        UnitsTrainingSpeedUp,
        HeroXpGainBonus,
        HeroPoints,
        HospitalCapacity,
        AssaultMaxUnits,
        JewelryGemFusingSpeed,
        JewelryMaxQuality,
        Item
    }
}
