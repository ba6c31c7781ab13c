/*
 * Exposes a fixed set of localized text strings for clan statute screens, each as a read-only
 * property that looks up one hard-coded key in Language.listId. No value is stored, so every read
 * does a fresh lookup and returns whatever the table holds for that key at that moment.
 */
using UnityEngine;

public class XClanStatute
{
    /// <summary>
    /// The constructor sets no state, so an instance only carries the getters below and any number
    /// of instances return the same strings.
    /// </summary>
    public XClanStatute()
    {
    
    }

    /// <summary>
    /// Like every getter in this class, this neither caches nor checks the key, so the result
    /// depends entirely on Language.listId having an entry for it when it is read.
    /// </summary>
    public string ClanStatuteNotComplete
    {
        get
        {
            return Language.listId["id12557"];
        }
    }

    public string SaveChangesContent
    {
        get
        {
            return Language.listId["id12551"];
        }
    }

    public string DescriptionText
    {
        get
        {
            return Language.listId["id12559"];
        }
    }

    public string YouCanAddPart
    {
        get
        {
            return Language.listId["id12553"];
        }
    }

    public string helpText
    {
        get
        {
            return Language.listId["id12558"];
        }
    }

    public string YouCannotRestorePart
    {
        get
        {
            return Language.listId["id12556"];
        }
    }

    public string SaveChangesContent_SureContinue
    {
        get
        {
            return Language.listId["id12627"];
        }
    }

    public string CreateMaxNumberPart
    {
        get
        {
            return Language.listId["id12555"];
        }
    }

    public string partStatute
    {
        get
        {
            return Language.listId["id12546"];
        }
    }

    public string MaxSymbolsContent
    {
        get
        {
            return Language.listId["id12550"];
        }
    }

    public string ReadCanOnlyClanMember
    {
        get
        {
            return Language.listId["id12552"];
        }
    }

    public string EnterNamePartAndContent
    {
        get
        {
            return Language.listId["id12545"];
        }
    }

    public string PartName
    {
        get
        {
            return Language.listId["id12547"];
        }
    }

    public string EnterPartName
    {
        get
        {
            return Language.listId["id12543"];
        }
    }

    public string MaxSymbolsName
    {
        get
        {
            return Language.listId["id12548"];
        }
    }

    public string EnterPartContent
    {
        get
        {
            return Language.listId["id12544"];
        }
    }

    public string partContent
    {
        get
        {
            return Language.listId["id12549"];
        }
    }

    public string OnlyOrderMembersCanViewCode
    {
        get
        {
            return Language.listId["id12963"];
        }
    }

    public string addPart
    {
        get
        {
            return Language.listId["id12554"];
        }
    }

    /// <summary>
    /// Follows the same pattern as the other getters: a direct lookup on each read, with no
    /// fallback text.
    /// </summary>
    public string AreYouSureWantConstructStrongholdSelectedPlace {
        get {
            return Language.listId ["id13314"];
        }
    }
}
