namespace Braredex.Vikings.Server.API.Dictionary
{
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
