/*
 * Provides the labels for an alliance statistics screen in two forms. The single labels come from
 * getters that look up one Language.listId key on every read. AllianceStatistics is a SimpleJson
 * array that is built once and then kept. After the language table changes, the single labels
 * follow the table, while the array keeps the strings it captured on first access. The array's
 * positions mean something only through the order of its Add calls, so any reader that uses
 * indexes depends on that order.
 */
using SimpleJson;

public class XAlliance_PlayerIn_Statistics_Screen
{
    public string Earned
    {
        get
        {
            return Language.listId["id2097"];
        }
        
    }
    
    public string Wins
    {
        get
        {
            return Language.listId["id2094"];
        }
        
    }
    
    public string RatioWinsDefeats
    {
        get
        {
            return Language.listId["id2096"];
        }
        
    }
    
    public string Win_Name
    {
        get
        {
            return Language.listId["id2088"];
        }
        
    }
    
    public string DestroyedForces
    {
        get
        {
            return Language.listId["id2089"];
        }
        
    }
    
    public string RatioKillsDeaths
    {
        get
        {
            return Language.listId["id2092"];
        }
        
    }
    
    public string Defeats
    {
        get
        {
            return Language.listId["id2095"];
        }
        
    }
    
    public string LostForces
    {
        get
        {
            return Language.listId["id2090"];
        }
        
    }
    
    public string DestroyedCities
    {
        get
        {
            return Language.listId["id2093"];
        }
        
    }
    
    public string DestroyedTraps
    {
        get
        {
            return Language.listId["id2091"];
        }
        
    }
    /// <summary>
    /// Backing cache for AllianceStatistics. It stays null until the first read, and this class
    /// never sets it back to null.
    /// </summary>
    private JSONArray _AllianceStatistics;
    
    /// <summary>
    /// Creates the list of statistic names on first use and returns the same array object on every
    /// later read. A caller that adds, removes or reorders entries therefore changes what all other
    /// readers of this instance see.
    /// </summary>
    public JSONArray AllianceStatistics
    {
        get
        {
            // A non-null field means the list was already built. The key lookups below are
            // skipped, and the cached strings are returned even if Language.listId has changed
            // since.
            if ((this._AllianceStatistics != null))
            {
                return this._AllianceStatistics;
            }
            this._AllianceStatistics = new JSONArray();
            // Entries are appended in order. This first key ends up at index 0, the consecutive
            // keys id6022 to id6068 fill indexes 1 to 47, and the final key lands at index 48,
            // giving 49 entries in all.
            this._AllianceStatistics.Add(Language.listId["id5578"]);
            this._AllianceStatistics.Add(Language.listId["id6022"]);
            this._AllianceStatistics.Add(Language.listId["id6023"]);
            this._AllianceStatistics.Add(Language.listId["id6024"]);
            this._AllianceStatistics.Add(Language.listId["id6025"]);
            this._AllianceStatistics.Add(Language.listId["id6026"]);
            this._AllianceStatistics.Add(Language.listId["id6027"]);
            this._AllianceStatistics.Add(Language.listId["id6028"]);
            this._AllianceStatistics.Add(Language.listId["id6029"]);
            this._AllianceStatistics.Add(Language.listId["id6030"]);
            this._AllianceStatistics.Add(Language.listId["id6031"]);
            this._AllianceStatistics.Add(Language.listId["id6032"]);
            this._AllianceStatistics.Add(Language.listId["id6033"]);
            this._AllianceStatistics.Add(Language.listId["id6034"]);
            this._AllianceStatistics.Add(Language.listId["id6035"]);
            this._AllianceStatistics.Add(Language.listId["id6036"]);
            this._AllianceStatistics.Add(Language.listId["id6037"]);
            this._AllianceStatistics.Add(Language.listId["id6038"]);
            this._AllianceStatistics.Add(Language.listId["id6039"]);
            this._AllianceStatistics.Add(Language.listId["id6040"]);
            this._AllianceStatistics.Add(Language.listId["id6041"]);
            this._AllianceStatistics.Add(Language.listId["id6042"]);
            this._AllianceStatistics.Add(Language.listId["id6043"]);
            this._AllianceStatistics.Add(Language.listId["id6044"]);
            this._AllianceStatistics.Add(Language.listId["id6045"]);
            this._AllianceStatistics.Add(Language.listId["id6046"]);
            this._AllianceStatistics.Add(Language.listId["id6047"]);
            this._AllianceStatistics.Add(Language.listId["id6048"]);
            this._AllianceStatistics.Add(Language.listId["id6049"]);
            this._AllianceStatistics.Add(Language.listId["id6050"]);
            this._AllianceStatistics.Add(Language.listId["id6051"]);
            this._AllianceStatistics.Add(Language.listId["id6052"]);
            this._AllianceStatistics.Add(Language.listId["id6053"]);
            this._AllianceStatistics.Add(Language.listId["id6054"]);
            this._AllianceStatistics.Add(Language.listId["id6055"]);
            this._AllianceStatistics.Add(Language.listId["id6056"]);
            this._AllianceStatistics.Add(Language.listId["id6057"]);
            this._AllianceStatistics.Add(Language.listId["id6058"]);
            this._AllianceStatistics.Add(Language.listId["id6059"]);
            this._AllianceStatistics.Add(Language.listId["id6060"]);
            this._AllianceStatistics.Add(Language.listId["id6061"]);
            this._AllianceStatistics.Add(Language.listId["id6062"]);
            this._AllianceStatistics.Add(Language.listId["id6063"]);
            this._AllianceStatistics.Add(Language.listId["id6064"]);
            this._AllianceStatistics.Add(Language.listId["id6065"]);
            this._AllianceStatistics.Add(Language.listId["id6066"]);
            this._AllianceStatistics.Add(Language.listId["id6067"]);
            this._AllianceStatistics.Add(Language.listId["id6068"]);
            // This last key is outside the consecutive run above, so building the list from a
            // numeric range would leave it out. It has to stay last to remain at index 48.
            this._AllianceStatistics.Add(Language.listId["id8153"]);
            return this._AllianceStatistics;
        }
        
    }
}
