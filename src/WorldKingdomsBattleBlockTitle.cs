/*
 * Shows a title label whose text is given to the constructor and exposed through TitleProperty for
 * binding. The value can be changed later through Title.
 */
using Data;
using EZData;

public class WorldKingdomsBattleBlockTitle : DynamicControl
{
    private readonly Property<string> _privateTitleProperty = new Property<string>();
    public WorldKingdomsBattleBlockTitle(string text)
            : base("World/KingdomsBattle/WorldKingdomsBattleBlockTitle")
        {
            Title = text;
        }
        
    public Property<string> TitleProperty
    {
        get
        {
            return _privateTitleProperty;
        }
    }

    public string Title
    {
        get
        {
            return TitleProperty.GetValue();
        }
        set
        {
            TitleProperty.SetValue(value);
        }
    }
}
