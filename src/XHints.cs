/*
 * Holds the localized hint texts for several game views, one SimpleJson array per view, plus a
 * single ReturnTo label. Every array property follows the same pattern: on first read it creates
 * an array, appends the strings for a fixed set of Language.listId keys in order, stores the array
 * in its private field and returns it. Later reads return that stored object untouched. The arrays
 * are independent, so reading one never builds another, and the order of reads does not matter.
 * Only ReturnTo is looked up fresh on each read.
 */
using SimpleJson;

public class XHints
{
    /// <summary>
    /// Unlike ReturnTo_List, this label is not cached. It follows changes to Language.listId, while
    /// the list keeps the strings from its first read.
    /// </summary>
    public string ReturnTo
    {
        get
        {
            return Language.listId["id13361"];
        }
        
    }
    /// <summary>
    /// Stays null until Hints_MapCity is first read. Nothing in this class resets it, so the first
    /// build is what every later read sees.
    /// </summary>
    private JSONArray _Hints_MapCity;
    
    /// <summary>
    /// The returned array is the cached object itself, not a copy. Altering it changes the hints
    /// that every later caller on this instance receives.
    /// </summary>
    public JSONArray Hints_MapCity
    {
        get
        {
            if ((this._Hints_MapCity != null))
            {
                return this._Hints_MapCity;
            }
            this._Hints_MapCity = new JSONArray();
            // Keys id12457 to id12501 are appended one after another, giving 45 hints. Key id12457
            // is at index 0 and id12501 at index 44, so a hint's index is its key number minus
            // 12457.
            this._Hints_MapCity.Add(Language.listId["id12457"]);
            this._Hints_MapCity.Add(Language.listId["id12458"]);
            this._Hints_MapCity.Add(Language.listId["id12459"]);
            this._Hints_MapCity.Add(Language.listId["id12460"]);
            this._Hints_MapCity.Add(Language.listId["id12461"]);
            this._Hints_MapCity.Add(Language.listId["id12462"]);
            this._Hints_MapCity.Add(Language.listId["id12463"]);
            this._Hints_MapCity.Add(Language.listId["id12464"]);
            this._Hints_MapCity.Add(Language.listId["id12465"]);
            this._Hints_MapCity.Add(Language.listId["id12466"]);
            this._Hints_MapCity.Add(Language.listId["id12467"]);
            this._Hints_MapCity.Add(Language.listId["id12468"]);
            this._Hints_MapCity.Add(Language.listId["id12469"]);
            this._Hints_MapCity.Add(Language.listId["id12470"]);
            this._Hints_MapCity.Add(Language.listId["id12471"]);
            this._Hints_MapCity.Add(Language.listId["id12472"]);
            this._Hints_MapCity.Add(Language.listId["id12473"]);
            this._Hints_MapCity.Add(Language.listId["id12474"]);
            this._Hints_MapCity.Add(Language.listId["id12475"]);
            this._Hints_MapCity.Add(Language.listId["id12476"]);
            this._Hints_MapCity.Add(Language.listId["id12477"]);
            this._Hints_MapCity.Add(Language.listId["id12478"]);
            this._Hints_MapCity.Add(Language.listId["id12479"]);
            this._Hints_MapCity.Add(Language.listId["id12480"]);
            this._Hints_MapCity.Add(Language.listId["id12481"]);
            this._Hints_MapCity.Add(Language.listId["id12482"]);
            this._Hints_MapCity.Add(Language.listId["id12483"]);
            this._Hints_MapCity.Add(Language.listId["id12484"]);
            this._Hints_MapCity.Add(Language.listId["id12485"]);
            this._Hints_MapCity.Add(Language.listId["id12486"]);
            this._Hints_MapCity.Add(Language.listId["id12487"]);
            this._Hints_MapCity.Add(Language.listId["id12488"]);
            this._Hints_MapCity.Add(Language.listId["id12489"]);
            this._Hints_MapCity.Add(Language.listId["id12490"]);
            this._Hints_MapCity.Add(Language.listId["id12491"]);
            this._Hints_MapCity.Add(Language.listId["id12492"]);
            this._Hints_MapCity.Add(Language.listId["id12493"]);
            this._Hints_MapCity.Add(Language.listId["id12494"]);
            this._Hints_MapCity.Add(Language.listId["id12495"]);
            this._Hints_MapCity.Add(Language.listId["id12496"]);
            this._Hints_MapCity.Add(Language.listId["id12497"]);
            this._Hints_MapCity.Add(Language.listId["id12498"]);
            this._Hints_MapCity.Add(Language.listId["id12499"]);
            this._Hints_MapCity.Add(Language.listId["id12500"]);
            this._Hints_MapCity.Add(Language.listId["id12501"]);
            return this._Hints_MapCity;
        }
        
    }
    /// <summary>
    /// This field, like each private array field after it, backs one array property and stays null
    /// until that property is first read.
    /// </summary>
    private JSONArray _Hints_WindowsItem;
    
    public JSONArray Hints_WindowsItem
    {
        get
        {
            if ((this._Hints_WindowsItem != null))
            {
                return this._Hints_WindowsItem;
            }
            this._Hints_WindowsItem = new JSONArray();
            // Two entries: id13242 at index 0 and id13243 at index 1.
            this._Hints_WindowsItem.Add(Language.listId["id13242"]);
            this._Hints_WindowsItem.Add(Language.listId["id13243"]);
            return this._Hints_WindowsItem;
        }
        
    }
    private JSONArray _Hints_Invaders;
    
    public JSONArray Hints_Invaders
    {
        get
        {
            if ((this._Hints_Invaders != null))
            {
                return this._Hints_Invaders;
            }
            this._Hints_Invaders = new JSONArray();
            // Two hints, id12533 then id12534. These lookups happen only on the first read of this
            // property.
            this._Hints_Invaders.Add(Language.listId["id12533"]);
            this._Hints_Invaders.Add(Language.listId["id12534"]);
            return this._Hints_Invaders;
        }
        
    }
    private JSONArray _Hints_Bank;
    
    public JSONArray Hints_Bank
    {
        get
        {
            if ((this._Hints_Bank != null))
            {
                return this._Hints_Bank;
            }
            this._Hints_Bank = new JSONArray();
            // Four consecutive keys, id13180 to id13183, fill indexes 0 to 3.
            this._Hints_Bank.Add(Language.listId["id13180"]);
            this._Hints_Bank.Add(Language.listId["id13181"]);
            this._Hints_Bank.Add(Language.listId["id13182"]);
            this._Hints_Bank.Add(Language.listId["id13183"]);
            return this._Hints_Bank;
        }
        
    }
    private JSONArray _Hints_GlobalMap;
    
    public JSONArray Hints_GlobalMap
    {
        get
        {
            if ((this._Hints_GlobalMap != null))
            {
                return this._Hints_GlobalMap;
            }
            this._Hints_GlobalMap = new JSONArray();
            // Eleven consecutive keys, id13226 through id13236, so the last hint sits at index 10.
            this._Hints_GlobalMap.Add(Language.listId["id13226"]);
            this._Hints_GlobalMap.Add(Language.listId["id13227"]);
            this._Hints_GlobalMap.Add(Language.listId["id13228"]);
            this._Hints_GlobalMap.Add(Language.listId["id13229"]);
            this._Hints_GlobalMap.Add(Language.listId["id13230"]);
            this._Hints_GlobalMap.Add(Language.listId["id13231"]);
            this._Hints_GlobalMap.Add(Language.listId["id13232"]);
            this._Hints_GlobalMap.Add(Language.listId["id13233"]);
            this._Hints_GlobalMap.Add(Language.listId["id13234"]);
            this._Hints_GlobalMap.Add(Language.listId["id13235"]);
            this._Hints_GlobalMap.Add(Language.listId["id13236"]);
            return this._Hints_GlobalMap;
        }
        
    }
    private JSONArray _ReturnTo_List;
    
    /// <summary>
    /// Builds its own four-entry list from the keys directly after ReturnTo's key id13361. The
    /// ReturnTo label itself is not included in this list.
    /// </summary>
    public JSONArray ReturnTo_List
    {
        get
        {
            if ((this._ReturnTo_List != null))
            {
                return this._ReturnTo_List;
            }
            this._ReturnTo_List = new JSONArray();
            // Keys id13362 to id13365 map to indexes 0 to 3.
            this._ReturnTo_List.Add(Language.listId["id13362"]);
            this._ReturnTo_List.Add(Language.listId["id13363"]);
            this._ReturnTo_List.Add(Language.listId["id13364"]);
            this._ReturnTo_List.Add(Language.listId["id13365"]);
            return this._ReturnTo_List;
        }
        
    }
    private JSONArray _Hints_Friends;
    
    public JSONArray Hints_Friends
    {
        get
        {
            if ((this._Hints_Friends != null))
            {
                return this._Hints_Friends;
            }
            this._Hints_Friends = new JSONArray();
            // Two hints, id12455 and id12456. Their keys sit just before the map-city run, but
            // they are kept in a separate array.
            this._Hints_Friends.Add(Language.listId["id12455"]);
            this._Hints_Friends.Add(Language.listId["id12456"]);
            return this._Hints_Friends;
        }
        
    }
    private JSONArray _Hints_Report;
    
    public JSONArray Hints_Report
    {
        get
        {
            if ((this._Hints_Report != null))
            {
                return this._Hints_Report;
            }
            this._Hints_Report = new JSONArray();
            // A two-entry array built on first read, holding id13240 then id13241.
            this._Hints_Report.Add(Language.listId["id13240"]);
            this._Hints_Report.Add(Language.listId["id13241"]);
            return this._Hints_Report;
        }
        
    }
    private JSONArray _Hints_CloseMap;
    
    public JSONArray Hints_CloseMap
    {
        get
        {
            if ((this._Hints_CloseMap != null))
            {
                return this._Hints_CloseMap;
            }
            this._Hints_CloseMap = new JSONArray();
            // Three consecutive keys, id13223 to id13225, at indexes 0 to 2.
            this._Hints_CloseMap.Add(Language.listId["id13223"]);
            this._Hints_CloseMap.Add(Language.listId["id13224"]);
            this._Hints_CloseMap.Add(Language.listId["id13225"]);
            return this._Hints_CloseMap;
        }
        
    }
    private JSONArray _Hints_KingdomsMap;
    
    public JSONArray Hints_KingdomsMap
    {
        get
        {
            if ((this._Hints_KingdomsMap != null))
            {
                return this._Hints_KingdomsMap;
            }
            this._Hints_KingdomsMap = new JSONArray();
            // Three keys, id13237 to id13239. Together with the close-map and global-map runs, the
            // keys id13223 to id13239 form an unbroken range, yet each view keeps its own array.
            this._Hints_KingdomsMap.Add(Language.listId["id13237"]);
            this._Hints_KingdomsMap.Add(Language.listId["id13238"]);
            this._Hints_KingdomsMap.Add(Language.listId["id13239"]);
            return this._Hints_KingdomsMap;
        }
        
    }
    /// <summary>
    /// Backs ClanCity. That property has no Hints_ prefix, but it is built and cached the same way
    /// as the other arrays.
    /// </summary>
    private JSONArray _ClanCity;
    
    public JSONArray ClanCity
    {
        get
        {
            if ((this._ClanCity != null))
            {
                return this._ClanCity;
            }
            this._ClanCity = new JSONArray();
            // Nine entries: keys id13351 to id13358 fill indexes 0 to 7, and index 8 takes
            // id13360. The list is not a plain numeric range, so its keys have to be listed one by
            // one.
            this._ClanCity.Add(Language.listId["id13351"]);
            this._ClanCity.Add(Language.listId["id13352"]);
            this._ClanCity.Add(Language.listId["id13353"]);
            this._ClanCity.Add(Language.listId["id13354"]);
            this._ClanCity.Add(Language.listId["id13355"]);
            this._ClanCity.Add(Language.listId["id13356"]);
            this._ClanCity.Add(Language.listId["id13357"]);
            this._ClanCity.Add(Language.listId["id13358"]);
            this._ClanCity.Add(Language.listId["id13360"]);
            return this._ClanCity;
        }
        
    }
}
