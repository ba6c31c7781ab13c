/*
 * Competition monster entry: its stats, media URLs and presents for hits and kills are read
 * lazily. The constructor eagerly fills the per-language name and description maps from the "nam"
 * and "des" arrays.
 */
using System.Collections.Generic;
using Data;
using SimpleJson;

public class CompetitionMonsterData : CompetitionMemberData
{
    public CompetitionMonsterData(JSONNode data) : base(data)
    {
        // Each element maps a language code "l" to a text "t". A repeated language overwrites the
        // earlier text, and a missing array leaves the map empty.
        var array = data["nam"].AsArray;
        if (array != null)
        {
            foreach (var nameWraper in array)
            {
                Names[nameWraper["l"]] = nameWraper["t"];
            }
        }
        var arrayDesc = data["des"].AsArray;
        if (arrayDesc != null)
        {
            foreach (var nameWraper in arrayDesc)
            {
                Descriptions[nameWraper["l"]] = nameWraper["t"];
            }
        }
    }

    /// <summary>
    /// Field initializers run before the constructor body, so these maps exist when the constructor
    /// fills them even though they are declared after it.
    /// </summary>
    public readonly Dictionary<string, string> Names = new Dictionary<string,string>();
    public readonly Dictionary<string, string> Descriptions = new Dictionary<string,string>();

    public int Id
    {
        get { return GetCachedInt("mid"); }
    }

    public int Level
    {
        get { return GetCachedInt("lv"); }
    }

    public int HitPower
    {
        get { return GetCachedInt("ap"); }
    }

    public double MaxHealth
    {
        get { return GetCachedDouble("mh"); }
    }

    public string ModelUrl
    {
        get { return GetCachedString("m"); }
    }

    public string PreviewUrl
    {
        get { return GetCachedString("p"); }
    }

    public string LocationPreviewUrl
    {
        get { return GetCachedString("lprp"); }
    }

    public string SoundUrl
    {
        get { return GetCachedString("s"); }
    }

    /// <summary>
    /// These are presents granted for hitting the monster; the presents for killing it come from
    /// "kil".
    /// </summary>
    public ArrayData<PresentData> MonsterHitPresents
    {
        get { return GetCached<ArrayData<PresentData>>("hit"); }
    }

    public ArrayData<PresentData> MonsterKillPresents
    {
        get { return GetCached<ArrayData<PresentData>>("kil"); }
    }
}
