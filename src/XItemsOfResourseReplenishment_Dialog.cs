/// <summary>
/// Supplies five localized captions for a resource replenishment dialog. Each getter reads one
/// fixed Language.listId key on every call, so nothing is cached and the class keeps no state.
/// </summary>
public class XItemsOfResourseReplenishment_Dialog
{
    public string NecessaryResources
    {
        get
        {
            return Language.listId["id2223"];
        }
        
    }
    
    public string Win_Name_Materials
    {
        get
        {
            return Language.listId["id7456"];
        }
        
    }
    
    public string Win_Name_Hero_Energy
    {
        get
        {
            return Language.listId["id7881"];
        }
        
    }
    
    public string PlayerHas
    {
        get
        {
            return Language.listId["id2222"];
        }
        
    }
    
    public string Win_Name
    {
        get
        {
            return Language.listId["id2221"];
        }
        
    }
}
