/*
 * Reads a boost's type and icon from JSON, then looks up its category by that type in the game's
 * shared dictionary.
 */
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

public class BoostTypeInfo
{
    public BoostTypeInfo(JSONNode data)
    {
        Type = (BoostType)data["boostType"].AsInt;
        IconPath = (string)data["icon"];

        BoostCategory category;
        if(!CoreBase.Game.Dictionary.BoostCategories.TryGetValue(Type, out category))
        {
            // A type with no category entry leaves Category at its default.
            return;
        }

        Category = category;
    }

    public BoostType Type { get; private set; }
    public string IconPath { get; private set; }
    public BoostCategory Category { get; private set; }
}
