/// <summary>
/// Supplies the localized labels for a game menu, one read-only string property per menu entry.
/// Each getter returns the value stored in Language.listId under its own fixed key. The lookup runs
/// afresh on every read, so nothing is cached and the labels follow the table's current contents.
/// The class has no fields, no constructor logic and no required call order, so properties can be
/// read in any order.
/// </summary>
public class XMenu_Dialog
{
    public string RateTheGame
    {
        get
        {
            return Language.listId["id1039"];
        }
        
    }
    
    public string HowToPlay
    {
        get
        {
            return Language.listId["id1034"];
        }
        
    }
    
    public string Movement
    {
        get
        {
            return Language.listId["id1035"];
        }
        
    }
    
    public string Settings
    {
        get
        {
            return Language.listId["id967"];
        }
        
    }
    
    public string Hero
    {
        get
        {
            return Language.listId["id1041"];
        }
        
    }
    
    public string Research
    {
        get
        {
            return Language.listId["id969"];
        }
        
    }
    
    /// <summary>
    /// Returns only the label text. No connection or sign-in work happens when this property is
    /// read.
    /// </summary>
    public string FBConnect
    {
        get
        {
            return Language.listId["id1038"];
        }
        
    }
    
    public string AboutGame
    {
        get
        {
            return Language.listId["id2413"];
        }
        
    }
    
    public string Craft
    {
        get
        {
            return Language.listId["id964"];
        }
        
    }
    
    public string News
    {
        get
        {
            return Language.listId["id965"];
        }
        
    }
    
    public string Workshop
    {
        get
        {
            return Language.listId["id11404"];
        }
        
    }
    
    public string Account
    {
        get
        {
            return Language.listId["id11403"];
        }
        
    }
    
    public string Blacklist
    {
        get
        {
            return Language.listId["id1037"];
        }
        
    }
    
    public string Bookmarks
    {
        get
        {
            return Language.listId["id974"];
        }
        
    }
    
    public string FAQ
    {
        get
        {
            return Language.listId["id976"];
        }
        
    }
    
    public string Roulette
    {
        get
        {
            return Language.listId["id966"];
        }
        
    }
    
    public string Navigation
    {
        get
        {
            return Language.listId["id972"];
        }
        
    }
    
    public string Help
    {
        get
        {
            return Language.listId["id2414"];
        }
        
    }
    
    public string Rating
    {
        get
        {
            return Language.listId["id971"];
        }
        
    }
    
    public string Tasks
    {
        get
        {
            return Language.listId["id1036"];
        }
        
    }
    
    public string Marches
    {
        get
        {
            return Language.listId["id968"];
        }
        
    }
    
    /// <summary>
    /// Reading this property yields a caption only. The rename action itself is not performed here.
    /// </summary>
    public string ChangePlayerName
    {
        get
        {
            return Language.listId["id975"];
        }
        
    }
    
    public string PlayerProfile
    {
        get
        {
            return Language.listId["id1040"];
        }
        
    }
    
    /// <summary>
    /// Like ChangePlayerName, this is a plain lookup. The two captions use separate keys and do not
    /// depend on each other.
    /// </summary>
    public string ChangeTownName
    {
        get
        {
            return Language.listId["id973"];
        }
        
    }
    
    public string Search
    {
        get
        {
            return Language.listId["id1042"];
        }
        
    }
    
    /// <summary>
    /// The key here is far from the others in this class. That causes no problem, because each
    /// property resolves its key independently.
    /// </summary>
    public string PromoCodes
    {
        get
        {
            return Language.listId["id11552"];
        }
        
    }
}
