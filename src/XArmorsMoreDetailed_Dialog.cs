/// <summary>
/// Exposes the localized captions for an item detail dialog as read-only properties, each returning
/// the text stored under one fixed key in Language.listId. No value is cached, so every read
/// repeats the lookup and reflects the table's current contents. There is no state, no constructor
/// logic and no call order to respect.
/// </summary>
public class XArmorsMoreDetailed_Dialog
{
    public string RequiredMaterials
    {
        get
        {
            return Language.listId["id1987"];
        }
        
    }
    
    public string CreateForGold
    {
        get
        {
            return Language.listId["id1991"];
        }
        
    }
    
    public string RequiredLvlOfHero
    {
        get
        {
            return Language.listId["id1985"];
        }
        
    }
    
    public string Type
    {
        get
        {
            return Language.listId["id2482"];
        }
        
    }
    
    public string Characteristics
    {
        get
        {
            return Language.listId["id1986"];
        }
        
    }
    
    /// <summary>
    /// The item-kind captions (Amulet, Helmet, Weapon, Armor, Boots) are separate getters with
    /// unrelated keys. Supporting another kind means adding another property, not extending a list.
    /// </summary>
    public string Amulet
    {
        get
        {
            return Language.listId["id6077"];
        }
        
    }
    
    public string Helmet
    {
        get
        {
            return Language.listId["id2485"];
        }
        
    }
    
    public string AfterDestructionItemYouWillBeRefundedPartiallyOfMaterials
    {
        get
        {
            return Language.listId["id1994"];
        }
        
    }
    
    public string CostOfCreatingItem
    {
        get
        {
            return Language.listId["id1988"];
        }
        
    }
    
    public string Weapon
    {
        get
        {
            return Language.listId["id2488"];
        }
        
    }
    
    /// <summary>
    /// The caption is returned as stored. No level number is filled in here, so formatting is left
    /// to the caller.
    /// </summary>
    public string HeroNLevel
    {
        get
        {
            return Language.listId["id2484"];
        }
        
    }
    
    public string CreateForResources
    {
        get
        {
            return Language.listId["id1990"];
        }
        
    }
    
    public string CreatingItemInProgress
    {
        get
        {
            return Language.listId["id1992"];
        }
        
    }
    
    public string QualityOfItem
    {
        get
        {
            return Language.listId["id2750"];
        }
        
    }
    
    public string Armor
    {
        get
        {
            return Language.listId["id2486"];
        }
        
    }
    
    public string Bonuses
    {
        get
        {
            return Language.listId["id2483"];
        }
        
    }
    
    public string Boots
    {
        get
        {
            return Language.listId["id2487"];
        }
        
    }
}
