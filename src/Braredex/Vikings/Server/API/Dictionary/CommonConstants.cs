namespace Braredex.Vikings.Server.API.Dictionary
{
    /// <summary>
    /// Keys of the dictionary's common constants; 52, which the clan rules editor reads by number, is left
    /// free.
    /// </summary>
    public enum CommonConstants
    {
        AllianceRuleTitleMaxLength,
        AllianceRuleTextMaxLength,
        MaxDailyHelpLp,
        MaxDailyHelpVp,
        AssaultStartInstantlyMinPercent,
        PvP_MinimalLevel_ForInitatingAttack,
        AllianceCost,
        MaxSpellPowerCap,
        FreeSpeedupBonus,
        FBConnectionBonus,
        SpellPowerMax,
        MaxHeroSpellPower,
        DefaultMaxArmors,
        MaxSpellPower,
        HeroComboAttackCount,
        FacebookAcquaintanceReward,
        AddPointForRegistration,
        KingdomCompetitionAvailableLvl,
        KingdomCompetitionMinAttackLevel,
        WoldSize,
        AttackSeriesDuration
    }
}
