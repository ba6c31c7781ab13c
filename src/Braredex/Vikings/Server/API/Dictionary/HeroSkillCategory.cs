namespace Braredex.Vikings.Server.API.Dictionary
{
    public enum HeroSkillCategory
    {
        // The skills screen names the categories: 0 economic, 2 military, 3 the invaders' (monster) skills.
        HeroMonsterImprovement = 3
    }
}
