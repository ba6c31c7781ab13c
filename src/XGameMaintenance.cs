/// <summary>
/// Supplies four localized maintenance-screen texts, each getter reading its fixed key from
/// Language.listId on every call with no caching, so each read returns the table's current
/// contents.
/// </summary>
public class XGameMaintenance
{
    public string YourGift
    {
        get
        {
            return Language.listId["id12825"];
        }
        
    }
    
    public string ReasonGameMaintenance_Text
    {
        get
        {
            return Language.listId["id12823"];
        }
        
    }
    
    public string GameMaintenanceOver_Text
    {
        get
        {
            return Language.listId["id12818"];
        }
        
    }
    
    public string GameMaintenance_Text
    {
        get
        {
            return Language.listId["id12816"];
        }
        
    }
}
