/*
 * Holds one news entry with an id, title, content, day and image link. The first constructor fills
 * every field from its arguments.
 */
using SimpleJson;

public class NewsItemData
{
    public NewsItemData(int id, string title, string content, string day, string imageURL)
    {
        this.Id = id;
        this.Title = title;
        this.Content = content;
        this.ImageURL = imageURL;
        this.Day = day;
    }

    public NewsItemData(JSONNode data)
    {
        
    }

    /// <summary>
    /// Title alone has a public setter, while the other fields are set only through the
    /// constructor.
    /// </summary>
    public string Title { get; set; }

    public string Content { get; private set; }

    public int Id { get; private set; }

    public string Day { get; private set; }

    public string ImageURL { get; private set; }
}
