/// <summary>
/// Supplies the localized text for a clan help screen as read-only string properties, each of which
/// looks up one fixed key in the shared Language.listId table. Nothing is stored here. Every get
/// runs the lookup again, so the returned text is whatever that table holds at the moment of the
/// call. The class has no state and no required call order, but each key must be present in the
/// table when its property is read.
/// </summary>
public class XAlliance_PlayerIn_HelpClan_Screen
{
    public string HelpMeConstructBuildingOfLevel
    {
        get
        {
            // The lookup runs on every read and is not cached in a field. If Language.listId is
            // replaced or edited, the next read returns the new value.
            return Language.listId["id2106"];
        }
        
    }
    
    public string HereYouCanAskYourClansmenHelp_Text
    {
        get
        {
            return Language.listId["id11550"];
        }
        
    }
    
    public string Tab_ReceivedRequests
    {
        get
        {
            return Language.listId["id11444"];
        }
        
    }
    
    public string YouHaventRequestedHelp
    {
        get
        {
            return Language.listId["id11445"];
        }
        
    }
    
    public string Building
    {
        get
        {
            return Language.listId["id6005"];
        }
        
    }
    
    public string PointsTodayEarned
    {
        get
        {
            return Language.listId["id901"];
        }
        
    }
    
    /// <summary>
    /// The text is returned exactly as stored. This getter inserts no values into it, so any
    /// substitution is up to the caller.
    /// </summary>
    public string HelpMeFasterUpgradeNNToNLevel
    {
        get
        {
            return Language.listId["id225"];
        }
        
    }
    
    public string HelpParticipantsInYourClanTheHigherLevelOfPalaceTheMoreHelpYouCanGet
    {
        get
        {
            return Language.listId["id2107"];
        }
        
    }
    
    public string Tab_YourRequests
    {
        get
        {
            return Language.listId["id11443"];
        }
        
    }
    
    public string TodayYouEarnedMaximumPointsAbilityGetPointsWillBeAvailableThrough
    {
        get
        {
            return Language.listId["id5882"];
        }
        
    }
    
    public string RequestsForAssistanceNo
    {
        get
        {
            return Language.listId["id5883"];
        }
        
    }
    
    public string RunningProcessesAtMomentNo
    {
        get
        {
            return Language.listId["id11439"];
        }
        
    }
    
    public string Prowess
    {
        get
        {
            return Language.listId["id5807"];
        }
        
    }
    
    public string Knowledge
    {
        get
        {
            return Language.listId["id6004"];
        }
        
    }
    
    public string Loyalty
    {
        get
        {
            return Language.listId["id2976"];
        }
        
    }
    
    public string LoyaltyPoints
    {
        get
        {
            return Language.listId["id2105"];
        }
        
    }
    
    public string Win_Name
    {
        // Win_Name reads a key next to those of the loyalty labels above, but it is an independent
        // getter. Reading it neither needs nor triggers any other lookup.
        get
        {
            return Language.listId["id2103"];
        }
        
    }
}
