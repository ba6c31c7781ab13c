/*
 * Supplies localized text for the research window by reading keys from the shared Language.listId
 * table. Three JSONArray properties are built on their first read and cached in private fields.
 * Each later read returns that same array instance, holding the values looked up at the first
 * read. Entries are added in a fixed key order, so a caller picks a text by its position in the
 * array. The plain string properties keep no cache: they look their key up again on every read and
 * cast the stored value to string.
 */
using SimpleJson;

public class XResearches_Dialog
{
	/// <summary>
	/// Backing store for ResearchClassName; it is null until the first get and afterwards holds the
	/// array built there for the life of this object.
	/// </summary>
	private JSONArray _ResearchClassName;
    public JSONArray ResearchClassName
    {
        get
        {
            // A non-null field means the array was already built, so the table is not read again.
            // Because the same instance is handed out each time, anything a caller adds to or
            // removes from the returned array is seen by every later caller.
            if ( _ResearchClassName != null )
                return _ResearchClassName;
            
            // The order of the Add calls sets each entry's index: id664 becomes index 0, id665
            // index 1, and id7767 index 5, six entries in all. Inserting a line here shifts every
            // later index.
            _ResearchClassName = new JSONArray();
            // Values go into the array uncast, unlike the string properties below, so each entry
            // is whatever object the table stores for that key.
            _ResearchClassName.Add(Language.listId["id664"]);
            _ResearchClassName.Add(Language.listId["id665"]);
            _ResearchClassName.Add(Language.listId["id666"]);
            _ResearchClassName.Add(Language.listId["id1277"]);
            _ResearchClassName.Add(Language.listId["id1278"]);
            _ResearchClassName.Add(Language.listId["id7767"]);
            return _ResearchClassName;
        }
    }
	
	/// <summary>
	/// Backing store for ResearchClassDescription, filled on the first get and reused afterwards.
	/// </summary>
	private JSONArray _ResearchClassDescription;
    public JSONArray ResearchClassDescription
    {
        get
        {
            // The same build-once check as ResearchClassName; once built, the array is never
            // rebuilt by this class.
            if ( _ResearchClassDescription != null )
                return _ResearchClassDescription;
			
			// Six entries, the same count as ResearchClassName, so an index valid in one array is
			// also valid in the other. Here id668 is index 0 and id7766 index 5.
			_ResearchClassDescription = new JSONArray();
            _ResearchClassDescription.Add(Language.listId["id668"]);
            _ResearchClassDescription.Add(Language.listId["id669"]);
            _ResearchClassDescription.Add(Language.listId["id670"]);
            _ResearchClassDescription.Add(Language.listId["id1275"]);
            _ResearchClassDescription.Add(Language.listId["id1276"]);
            _ResearchClassDescription.Add(Language.listId["id7766"]);
            return _ResearchClassDescription;
        }
    }
	
	/// <summary>
	/// Backing store for BonusesFromResearches; null until the first get.
	/// </summary>
	private JSONArray _BonusesFromResearches;
    public JSONArray BonusesFromResearches
    {
        get
        {
            // Returns the cached array when it exists, so the long run of lookups below happens at
            // most once per instance.
            if ( _BonusesFromResearches != null )
                return _BonusesFromResearches;
			
			// The entries are built from five runs of consecutive keys. The first run, id3157
			// through id3219, fills indexes 0 to 62, so within it the index equals the key number
			// minus 3157.
			_BonusesFromResearches = new JSONArray();
            _BonusesFromResearches.Add(Language.listId["id3157"]);
            _BonusesFromResearches.Add(Language.listId["id3158"]);
            _BonusesFromResearches.Add(Language.listId["id3159"]);
            _BonusesFromResearches.Add(Language.listId["id3160"]);
            _BonusesFromResearches.Add(Language.listId["id3161"]);
            _BonusesFromResearches.Add(Language.listId["id3162"]);
            _BonusesFromResearches.Add(Language.listId["id3163"]);
            _BonusesFromResearches.Add(Language.listId["id3164"]);
            _BonusesFromResearches.Add(Language.listId["id3165"]);
            _BonusesFromResearches.Add(Language.listId["id3166"]);
            _BonusesFromResearches.Add(Language.listId["id3167"]);
            _BonusesFromResearches.Add(Language.listId["id3168"]);
            _BonusesFromResearches.Add(Language.listId["id3169"]);
            _BonusesFromResearches.Add(Language.listId["id3170"]);
            _BonusesFromResearches.Add(Language.listId["id3171"]);
            _BonusesFromResearches.Add(Language.listId["id3172"]);
            _BonusesFromResearches.Add(Language.listId["id3173"]);
            _BonusesFromResearches.Add(Language.listId["id3174"]);
            _BonusesFromResearches.Add(Language.listId["id3175"]);
            _BonusesFromResearches.Add(Language.listId["id3176"]);
            _BonusesFromResearches.Add(Language.listId["id3177"]);
            _BonusesFromResearches.Add(Language.listId["id3178"]);
            _BonusesFromResearches.Add(Language.listId["id3179"]);
            _BonusesFromResearches.Add(Language.listId["id3180"]);
            _BonusesFromResearches.Add(Language.listId["id3181"]);
            _BonusesFromResearches.Add(Language.listId["id3182"]);
            _BonusesFromResearches.Add(Language.listId["id3183"]);
            _BonusesFromResearches.Add(Language.listId["id3184"]);
            _BonusesFromResearches.Add(Language.listId["id3185"]);
            _BonusesFromResearches.Add(Language.listId["id3186"]);
            _BonusesFromResearches.Add(Language.listId["id3187"]);
            _BonusesFromResearches.Add(Language.listId["id3188"]);
            _BonusesFromResearches.Add(Language.listId["id3189"]);
            _BonusesFromResearches.Add(Language.listId["id3190"]);
            _BonusesFromResearches.Add(Language.listId["id3191"]);
            _BonusesFromResearches.Add(Language.listId["id3192"]);
            _BonusesFromResearches.Add(Language.listId["id3193"]);
            _BonusesFromResearches.Add(Language.listId["id3194"]);
            _BonusesFromResearches.Add(Language.listId["id3195"]);
            _BonusesFromResearches.Add(Language.listId["id3196"]);
            _BonusesFromResearches.Add(Language.listId["id3197"]);
            _BonusesFromResearches.Add(Language.listId["id3198"]);
            _BonusesFromResearches.Add(Language.listId["id3199"]);
            _BonusesFromResearches.Add(Language.listId["id3200"]);
            _BonusesFromResearches.Add(Language.listId["id3201"]);
            _BonusesFromResearches.Add(Language.listId["id3202"]);
            _BonusesFromResearches.Add(Language.listId["id3203"]);
            _BonusesFromResearches.Add(Language.listId["id3204"]);
            _BonusesFromResearches.Add(Language.listId["id3205"]);
            _BonusesFromResearches.Add(Language.listId["id3206"]);
            _BonusesFromResearches.Add(Language.listId["id3207"]);
            _BonusesFromResearches.Add(Language.listId["id3208"]);
            _BonusesFromResearches.Add(Language.listId["id3209"]);
            _BonusesFromResearches.Add(Language.listId["id3210"]);
            _BonusesFromResearches.Add(Language.listId["id3211"]);
            _BonusesFromResearches.Add(Language.listId["id3212"]);
            _BonusesFromResearches.Add(Language.listId["id3213"]);
            _BonusesFromResearches.Add(Language.listId["id3214"]);
            _BonusesFromResearches.Add(Language.listId["id3215"]);
            _BonusesFromResearches.Add(Language.listId["id3216"]);
            _BonusesFromResearches.Add(Language.listId["id3217"]);
            _BonusesFromResearches.Add(Language.listId["id3218"]);
            _BonusesFromResearches.Add(Language.listId["id3219"]);
            // The keys jump here from id3219 to id6272, which lands at index 63. From this point
            // the index no longer equals the key number minus 3157. The run id6272 to id6283 fills
            // indexes 63 to 74.
            _BonusesFromResearches.Add(Language.listId["id6272"]);
            _BonusesFromResearches.Add(Language.listId["id6273"]);
            _BonusesFromResearches.Add(Language.listId["id6274"]);
            _BonusesFromResearches.Add(Language.listId["id6275"]);
            _BonusesFromResearches.Add(Language.listId["id6276"]);
            _BonusesFromResearches.Add(Language.listId["id6277"]);
            _BonusesFromResearches.Add(Language.listId["id6278"]);
            _BonusesFromResearches.Add(Language.listId["id6279"]);
            _BonusesFromResearches.Add(Language.listId["id6280"]);
            _BonusesFromResearches.Add(Language.listId["id6281"]);
            _BonusesFromResearches.Add(Language.listId["id6282"]);
            _BonusesFromResearches.Add(Language.listId["id6283"]);
            // id7922 to id7924 fill indexes 75 to 77. The keys then skip to id7934.
            _BonusesFromResearches.Add(Language.listId["id7922"]);
            _BonusesFromResearches.Add(Language.listId["id7923"]);
            _BonusesFromResearches.Add(Language.listId["id7924"]);
            // id7934 lands at index 78, and this run continues to id7955 at index 99.
            _BonusesFromResearches.Add(Language.listId["id7934"]);
            _BonusesFromResearches.Add(Language.listId["id7935"]);
            _BonusesFromResearches.Add(Language.listId["id7936"]);
            _BonusesFromResearches.Add(Language.listId["id7937"]);
            _BonusesFromResearches.Add(Language.listId["id7938"]);
            _BonusesFromResearches.Add(Language.listId["id7939"]);
            _BonusesFromResearches.Add(Language.listId["id7940"]);
            _BonusesFromResearches.Add(Language.listId["id7941"]);
            _BonusesFromResearches.Add(Language.listId["id7942"]);
            _BonusesFromResearches.Add(Language.listId["id7943"]);
            _BonusesFromResearches.Add(Language.listId["id7944"]);
            _BonusesFromResearches.Add(Language.listId["id7945"]);
            _BonusesFromResearches.Add(Language.listId["id7946"]);
            _BonusesFromResearches.Add(Language.listId["id7947"]);
            _BonusesFromResearches.Add(Language.listId["id7948"]);
            _BonusesFromResearches.Add(Language.listId["id7949"]);
            _BonusesFromResearches.Add(Language.listId["id7950"]);
            _BonusesFromResearches.Add(Language.listId["id7951"]);
            _BonusesFromResearches.Add(Language.listId["id7952"]);
            _BonusesFromResearches.Add(Language.listId["id7953"]);
            _BonusesFromResearches.Add(Language.listId["id7954"]);
            _BonusesFromResearches.Add(Language.listId["id7955"]);
            // The last run, id11865 to id11878, fills indexes 100 to 113. That gives 114 entries,
            // so the highest valid index is 113. Appending a key after id11878 adds index 114
            // without moving any earlier entry.
            _BonusesFromResearches.Add(Language.listId["id11865"]);
            _BonusesFromResearches.Add(Language.listId["id11866"]);
            _BonusesFromResearches.Add(Language.listId["id11867"]);
            _BonusesFromResearches.Add(Language.listId["id11868"]);
            _BonusesFromResearches.Add(Language.listId["id11869"]);
            _BonusesFromResearches.Add(Language.listId["id11870"]);
            _BonusesFromResearches.Add(Language.listId["id11871"]);
            _BonusesFromResearches.Add(Language.listId["id11872"]);
            _BonusesFromResearches.Add(Language.listId["id11873"]);
            _BonusesFromResearches.Add(Language.listId["id11874"]);
            _BonusesFromResearches.Add(Language.listId["id11875"]);
            _BonusesFromResearches.Add(Language.listId["id11876"]);
            _BonusesFromResearches.Add(Language.listId["id11877"]);
            _BonusesFromResearches.Add(Language.listId["id11878"]);
            return _BonusesFromResearches;
        }
    }

    /// <summary>
    /// Unlike the arrays above, this property and every one after it reads the table on each
    /// access, so it reflects whatever the table holds at that moment. The cast yields null when
    /// the stored value is null and throws InvalidCastException when the stored object is not a
    /// string.
    /// </summary>
    public string KnowledgeLearningAllowsYouToSubstantially
    {
        get
        {
            return (string)Language.listId["id11994"];
        }
    }

    /// <summary>
    /// Reads id662. Its counterpart Tab_Research reads id663, and these two are the only keys here
    /// with the Tab_ prefix.
    /// </summary>
    public string Tab_Info
    {
        get
        {
            return (string)Language.listId["id662"];
        }
    }

    /// <summary>
    /// Reads id215, a key outside the numeric ranges used by the arrays above, so editing the
    /// arrays does not touch this text.
    /// </summary>
    public string Bonuses
    {
        get
        {
            return (string)Language.listId["id215"];
        }
    }

    /// <summary>
    /// Reads id11375. This is a different key from SkillLevel's id914, so the two properties can
    /// return different text.
    /// </summary>
    public string SkillLevelOf
    {
        get
        {
            return (string)Language.listId["id11375"];
        }
    }

    public string Level
    {
        get
        {
            return (string)Language.listId["id951"];
        }
    }

    public string Research
    {
        get
        {
            return (string)Language.listId["id923"];
        }
    }

    public string LearnForResources
    {
        get
        {
            return (string)Language.listId["id917"];
        }
    }

    public string Window_Name
    {
        get
        {
            return (string)Language.listId["id661"];
        }
    }

    /// <summary>
    /// Returns the stored text exactly as the table holds it. This property does no formatting or
    /// substitution of its own.
    /// </summary>
    public string NOfN
    {
        get
        {
            return (string)Language.listId["id6086"];
        }
    }

    public string CostOfResearch
    {
        get
        {
            return (string)Language.listId["id916"];
        }
    }

    public string ResearchInProgress
    {
        get
        {
            return (string)Language.listId["id919"];
        }
    }

    /// <summary>
    /// Reads id667. This is a different key from Learned's id6085, so changing one entry in the
    /// table does not change the other property.
    /// </summary>
    public string LearnedOf
    {
        get
        {
            return (string)Language.listId["id667"];
        }
    }

    public string Value
    {
        get
        {
            return (string)Language.listId["id1067"];
        }
    }

    /// <summary>
    /// Reads id922, and ResearchCancel reads id871. Each is looked up on its own, so either can be
    /// missing from the table independently of the other.
    /// </summary>
    public string YouSureYouWantCancelResearch
    {
        get
        {
            return (string)Language.listId["id922"];
        }
    }

    public string ResearchCancel
    {
        get
        {
            return (string)Language.listId["id871"];
        }
    }

    /// <summary>
    /// Reads id1032 on every access, like the other string properties, with the same cast behavior
    /// for null and non-string values.
    /// </summary>
    public string YouCantResearchNowAnotherOneIsInProgress
    {
        get
        {
            return (string)Language.listId["id1032"];
        }
    }

    public string Power
    {
        get
        {
            return (string)Language.listId["id1066"];
        }
    }

    public string Experience
    {
        get
        {
            return (string)Language.listId["id1065"];
        }
    }

    public string SkillLevel
    {
        get
        {
            return (string)Language.listId["id914"];
        }
    }

    public string SaveOnTimeAndResources
    {
        get
        {
            return (string)Language.listId["id918"];
        }
    }

    public string RewardForImprove
    {
        get
        {
            return (string)Language.listId["id915"];
        }
    }

    public string RequirementsForResearch
    {
        get
        {
            return (string)Language.listId["id920"];
        }
    }

    /// <summary>
    /// Reads id6085, which sits next to NOfN's id6086 in the table but is returned separately by
    /// its own property.
    /// </summary>
    public string Learned
    {
        get
        {
            return (string)Language.listId["id6085"];
        }
    }

    /// <summary>
    /// Reads id663. As the last property in the class, it follows the same uncached pattern as
    /// every string property above it.
    /// </summary>
    public string Tab_Research
    {
        get
        {
            return (string)Language.listId["id663"];
        }
    }
}
