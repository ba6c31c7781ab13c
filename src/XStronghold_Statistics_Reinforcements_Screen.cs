/// <summary>
/// Supplies the localized labels for a reinforcement statistics screen as nine read-only string
/// properties, each returning the Language.listId text stored under its own fixed key. Every read
/// repeats the lookup instead of caching, so the labels follow the table's current contents. The
/// class holds no state and needs no call order. Only labels are produced here; no statistic values
/// are computed.
/// </summary>
public class XStronghold_Statistics_Reinforcements_Screen
{
    public string WinsOfYourReinforcements
    {
        get
        {
            return Language.listId["id2831"];
        }
        
    }
    
    public string BattlesOfYourReinforcements
    {
        get
        {
            return Language.listId["id2830"];
        }
        
    }
    
    public string DefeatsOfYourReinforcements
    {
        get
        {
            return Language.listId["id2832"];
        }
        
    }
    
    public string RatioOfWinsDefeatsOfYourReinforcements
    {
        get
        {
            return Language.listId["id2833"];
        }
        
    }
    
    public string ReceivedReinforcements
    {
        get
        {
            return Language.listId["id2829"];
        }
        
    }
    
    public string KilledEnemyForcesByYourReinforcements
    {
        get
        {
            return Language.listId["id2826"];
        }
        
    }
    
    public string LostForcesInReinforcements
    {
        get
        {
            return Language.listId["id2825"];
        }
        
    }
    
    public string RatioOfKillsLossesInReinforcements
    {
        get
        {
            return Language.listId["id2827"];
        }
        
    }
    
    public string SentReinforcements
    {
        get
        {
            return Language.listId["id2828"];
        }
        
    }
}
