/*
 * Provides the localized text for a unit dialog. Most members are string getters that read one
 * fixed Language.listId key on every call. UnitTypes is a SimpleJson array of type names that is
 * built once on first read and cached. Because of that split, the single labels follow later
 * changes to the language table, while the unit-type names keep the strings captured on first
 * access. The members do not call one another and need no particular order of use.
 */
using SimpleJson;

public class XUnits_Dialog
{
    public string FoodPerHour
    {
        get
        {
            return Language.listId["id4993"];
        }
        
    }
    
    public string Capacity
    {
        get
        {
            return Language.listId["id912"];
        }
        
    }
    
    public string TrainCost
    {
        get
        {
            return Language.listId["id900"];
        }
        
    }
    
    public string StrongAgainst
    {
        get
        {
            return Language.listId["id905"];
        }
        
    }
    
    public string UnitType
    {
        get
        {
            return Language.listId["id904"];
        }
        
    }
    
    public string ImpossibleAction
    {
        get
        {
            return Language.listId["id1996"];
        }
        
    }
    
    public string Characteristics
    {
        get
        {
            return Language.listId["id907"];
        }
        
    }
    
    public string UnitsTrainingInProgress
    {
        get
        {
            return Language.listId["id1064"];
        }
        
    }
    
    public string Defence
    {
        get
        {
            return Language.listId["id910"];
        }
        
    }
    
    public string TrainForResources
    {
        get
        {
            return Language.listId["id902"];
        }
        
    }
    
    public string CantTrainByDonateNotEnoughMoney
    {
        get
        {
            return Language.listId["id1997"];
        }
        
    }
    
    public string Attack
    {
        get
        {
            return Language.listId["id908"];
        }
        
    }
    
    public string RequirementsForTrainingWarrior
    {
        get
        {
            return Language.listId["id3300"];
        }
        
    }
    
    public string Speed
    {
        get
        {
            return Language.listId["id911"];
        }
        
    }
    
    public string YouCanDismissTroopsOfYourForcesLocatedInCityToReduceCostOfFoodSpentOnUpkeepOfYourArmy
    {
        get
        {
            return Language.listId["id1820"];
        }
        
    }
    
    /// <summary>
    /// Returned as stored. This getter applies no speed value or unit conversion.
    /// </summary>
    public string Speed_KmPerHour
    {
        get
        {
            return Language.listId["id1929"];
        }
        
    }
    
    public string DismissTroop
    {
        get
        {
            return Language.listId["id1819"];
        }
        
    }
    
    public string WeekAgainst
    {
        get
        {
            return Language.listId["id906"];
        }
        
    }
    
    public string Health
    {
        get
        {
            return Language.listId["id909"];
        }
        
    }
    
    public string WinName_TrainSpeedUp
    {
        get
        {
            return Language.listId["id1063"];
        }
        
    }
    
    public string SaveOnResourcesAndTime
    {
        get
        {
            return Language.listId["id903"];
        }
        
    }
    
    public string Maintenance
    {
        get
        {
            return Language.listId["id913"];
        }
        
    }
    /// <summary>
    /// Null until UnitTypes is first read. This class never resets it, so the first build lasts for
    /// the instance's lifetime.
    /// </summary>
    private JSONArray _UnitTypes;
    
    /// <summary>
    /// Returns the cached array object itself. Changes a caller makes to it are seen by every later
    /// reader of this instance.
    /// </summary>
    public JSONArray UnitTypes
    {
        get
        {
            if ((this._UnitTypes != null))
            {
                return this._UnitTypes;
            }
            this._UnitTypes = new JSONArray();
            // Seven entries in Add order: id856 at index 0, then the consecutive keys id1018 to
            // id1023 at indexes 1 to 6. For those later keys the index is the key number minus
            // 1017, so id1020 sits at index 3.
            this._UnitTypes.Add(Language.listId["id856"]);
            this._UnitTypes.Add(Language.listId["id1018"]);
            this._UnitTypes.Add(Language.listId["id1019"]);
            this._UnitTypes.Add(Language.listId["id1020"]);
            this._UnitTypes.Add(Language.listId["id1021"]);
            this._UnitTypes.Add(Language.listId["id1022"]);
            this._UnitTypes.Add(Language.listId["id1023"]);
            return this._UnitTypes;
        }
        
    }
}
