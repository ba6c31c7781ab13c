/*
 * Provides the localized text for a news window. String getters for buttons and headings are
 * looked up in Language.listId on every read. Four SimpleJson arrays, Content, Image, Date and
 * Title, are each built once on first read from two fixed keys and then returned as the same
 * cached object. Every array holds exactly two entries, so indexes 0 and 1 are the only valid
 * positions in each.
 */
using SimpleJson;

public class XNews
{
    public string ShowNextNews
    {
        get
        {
            return Language.listId["id8235"];
        }
        
    }
    
    public string ReadAll
    {
        get
        {
            return Language.listId["id8236"];
        }
        
    }
    
    public string NoNews
    {
        get
        {
            return Language.listId["id8374"];
        }
        
    }
    
    public string BackToTop
    {
        get
        {
            return Language.listId["id8232"];
        }
        
    }
    
    public string LatestNews
    {
        get
        {
            return Language.listId["id3415"];
        }
        
    }
    
    public string BreakingNews
    {
        get
        {
            return Language.listId["id8225"];
        }
        
    }
    
    public string PreviousNews
    {
        get
        {
            return Language.listId["id3416"];
        }
        
    }
    
    public string Win_Name
    {
        get
        {
            return Language.listId["id3296"];
        }
        
    }
    /// <summary>
    /// Stays null until Content is first read. The cached array then keeps the strings captured at
    /// that moment.
    /// </summary>
    private JSONArray _Content;
    
    public JSONArray Content
    {
        get
        {
            if ((this._Content != null))
            {
                return this._Content;
            }
            this._Content = new JSONArray();
            // Two keys appended in order: id3413 at index 0 and id3414 at index 1.
            this._Content.Add(Language.listId["id3413"]);
            this._Content.Add(Language.listId["id3414"]);
            return this._Content;
        }
        
    }
    private JSONArray _Image;
    
    public JSONArray Image
    {
        get
        {
            if ((this._Image != null))
            {
                return this._Image;
            }
            this._Image = new JSONArray();
            // The entries are whatever strings Language.listId holds for id3299 and id3410, added
            // at indexes 0 and 1.
            this._Image.Add(Language.listId["id3299"]);
            this._Image.Add(Language.listId["id3410"]);
            return this._Image;
        }
        
    }
    private JSONArray _Date;
    
    public JSONArray Date
    {
        get
        {
            if ((this._Date != null))
            {
                return this._Date;
            }
            this._Date = new JSONArray();
            // Two entries, id3411 then id3412. The lookups run only when the cache is empty.
            this._Date.Add(Language.listId["id3411"]);
            this._Date.Add(Language.listId["id3412"]);
            return this._Date;
        }
        
    }
    private JSONArray _Title;
    
    public JSONArray Title
    {
        get
        {
            if ((this._Title != null))
            {
                return this._Title;
            }
            this._Title = new JSONArray();
            // Title's keys id3297 and id3298 come right after Win_Name's key id3296. The title
            // array is cached, while Win_Name is looked up on each read.
            this._Title.Add(Language.listId["id3297"]);
            this._Title.Add(Language.listId["id3298"]);
            return this._Title;
        }
        
    }
}
