namespace Braredex.Vikings.Server.API.Dictionary
{
    /// <summary>
    /// Bonuses that the client looks for by id in a battle report's bonus list, whose ids are
    /// BonusType values.
    /// </summary>
    public static class BonusId
    {
        public const BonusType BlackCrowsForSpying = (BonusType)79;
    }
}
