/// <summary>
/// Provides the localized text for a clan battle screen through read-only string properties, each a
/// direct lookup of one fixed key in Language.listId. Nothing is cached, so each read reflects the
/// table as it is at that moment. The class holds no state of its own.
/// </summary>
public class XBattleOfClans
{
    public string YourKingdomShallEstablishedMoreDaysAndMustPower
    {
        get
        {
            return Language.listId["id13375"];
        }
        
    }
    
    public string ClanOpponent
    {
        get
        {
            return Language.listId["id13369"];
        }
        
    }
    
    public string ClanRivalWasDisbanded
    {
        get
        {
            return Language.listId["id13565"];
        }
        
    }
    
    public string BattleOfClansVictoryCompetitions_Text
    {
        get
        {
            return Language.listId["id13381"];
        }
        
    }
    
    public string AllJarlsYourClanGetBonuses
    {
        get
        {
            return Language.listId["id13367"];
        }
        
    }
    
    public string CompetitionEndEarlReturnedHisKingdomUpNavigator
    {
        get
        {
            return Language.listId["id13374"];
        }
        
    }
    
    public string YourClan
    {
        get
        {
            return Language.listId["id13368"];
        }
        
    }
    
    /// <summary>
    /// Only the label is returned. No remaining time is computed or appended by this getter.
    /// </summary>
    public string ClanBattleWillEndIn
    {
        get
        {
            return Language.listId["id13366"];
        }
        
    }
    
    public string YouCanUseRelocateYourTownHereTimeDuringClansBattle
    {
        get
        {
            return Language.listId["id13453"];
        }
        
    }
    
    public string PlaceWhereCityLocatedUntilYourTransferAnotherKingdom
    {
        get
        {
            return Language.listId["id13370"];
        }
        
    }
    
    public string BattleOfClans_GlobalMap
    {
        get
        {
            return Language.listId["id13371"];
        }
        
    }
    
    /// <summary>
    /// This getter reads the key right after the one used by BattleOfClansVictoryCompetitions_Text.
    /// The two are still independent, and neither has to be read first.
    /// </summary>
    public string BattleOfClansVictoryCompetitions_Chief
    {
        get
        {
            return Language.listId["id13382"];
        }
        
    }
}
