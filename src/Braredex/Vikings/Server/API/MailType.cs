namespace Braredex.Vikings.Server.API
{
    /// <summary>
    /// Kind of a report mail; the two spellings that the report screens give one kind are one value.
    /// </summary>
    public enum MailType
    {
        Battle = 0,
        Action = 1,
        Battle_Action = 2,
        Reinforce_Action = 3,
        Thief_Action = 4,
        Monster_Action = 5,
        Reinforce = 6,
        ReinforceAction = Reinforce,
        Attack = 7,
        Assault = 8,
        Espionage = 9,
        Harvest = 10,
        ResourceCollection = Harvest,
        ResourceDelivery = 11,
        ResourceSupport = ResourceDelivery,
        MonsterAttack = 12,
        Monster = MonsterAttack,
        ChallengeAttack = 13,
        CampAttack = 14,
        Present = 15,
        MonsterFail = 16,
        ReinforceFail = 17,
        AttackFail = 18,
        SpyFail = 19,
        ResourceCollect = 20,
        AssaultFail = 21,
        User = 22,
        Spot = 23,
        Loot = 24,
        COLLECT = 25,
        MonsterLairCaptured = 26,
        MonsterLairFailed = 27,
        System = 28
    }
}
