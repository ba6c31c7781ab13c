/*
 * Describes one competition bonus: its type, value, icon and localized caption and description,
 * all read lazily from the node. The constructor resolves the bonus category once from the game
 * dictionary.
 */
using Data;
using Braredex.Vikings.Server.API;
using SimpleJson;

public class CompetitionBonusData : BaseData
{
    public CompetitionBonusData(JSONNode data) : base(data)
    {
        // An unknown bonus id only logs a warning, so Category keeps its default value rather than
        // throwing.
        if (!CoreBase.Game.Dictionary.Bonuses.ContainsKey(Id))
        {
            CoreBase.LogWarning("Can't find bonus in dictionary with id: " + Id);
            return;
        }

        Category = CoreBase.Game.Dictionary.Bonuses[Id];
    }

    public BonusType Id
    {
        get { return (BonusType)GetCachedInt("bid"); }
    }

    public int Value
    {
        get { return GetCachedInt("v"); }
    }

    public string IconUrl
    {
        get { return GetCachedString("irl"); }
    }

    public ArrayData<CaptionData> Caption
    {
        get { return GetCached<ArrayData<CaptionData>>("cap"); }
    }

    public ArrayData<CaptionData> Description
    {
        get { return GetCached<ArrayData<CaptionData>>("des"); }
    }

    public BonusCategory Category
    { get; private set; }



    /// <summary>
    /// Returns the first caption whose language equals the current language. It returns an empty
    /// string when there is no caption array or no entry matches.
    /// </summary>
    public string GetCaption()
    {
        if(Caption == null)
            return string.Empty;

        foreach (var caption in Caption.List)
        {
            if (caption.Language == LanguageInitializer.currentLang)
            {
                return caption.Caption;
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Uses the same lookup as GetCaption, applied to the "des" entries.
    /// </summary>
    public string GetDescription()
    {
        if (Description == null)
            return string.Empty;

        foreach (var caption in Description.List)
        {
            if (caption.Language == LanguageInitializer.currentLang)
            {
                return caption.Caption;
            }
        }

        return string.Empty;
    }
}
