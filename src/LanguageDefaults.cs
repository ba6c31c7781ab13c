/*
 * Static table of default UI strings read from a JSON document. Init parses the content into the
 * shared _json node and, on its first call only, creates the five section objects; each section
 * property reads its string from _json by key every time it is accessed. Because nothing is
 * cached, calling Init again with other content changes every string at once while the section
 * instances stay the same. Init must run before any section is used, because the sections are null
 * until then.
 */
using SimpleJson;
using UnityEngine;

public class LanguageDefaults
{
    /// <summary>
    /// All nested section classes share this node, and every getter indexes it on each read, so the
    /// strings always reflect the latest Init.
    /// </summary>
    private static JSONNode _json;

    public static XMaintenance Maintenance
    {
        get; private set;
    }

    public static XCommon Common
    {
        get; private set;
    }

    public static XUpdate Update
    {
        get; private set;
    }

    public static XFreeSpace FreeSpace
    {
        get; private set;
    }

    public static XGameMaintenance GameMaintenance
    {
        get; private set;
    }

    /// <summary>
    /// Init can be called more than once: each call replaces _json, but the section objects are
    /// created only once.
    /// </summary>
    public static void Init(string content)
    {
        _json = SimpleJson.JSON.Parse(content);

        // Maintenance serves as the flag that the sections are built; all five are assigned
        // together below, so checking one is enough.
        if (Maintenance != null)
        {
            return;
        }

        Maintenance = new XMaintenance();
        Common = new XCommon();
        Update = new XUpdate();
        FreeSpace = new XFreeSpace();
        GameMaintenance = new XGameMaintenance();
    }

    /// <summary>
    /// Strings for the maintenance notice and the outdated-version prompt; the five
    /// TextOfTechnicalWorks parts come from the consecutive keys id101 to id105.
    /// </summary>
    public class XMaintenance
    {
        public string Caption
        {
            get
            {
                // The cast turns the JSON node into its string. The key name is the only link
                // between a property and the content passed to Init, so a key changed here must
                // match that content.
                return (string)_json["id1"];
            }
        }

        public string TextOfTechnicalWorksPart1
        {
            get
            {
                return (string)_json["id101"];
            }
        }

        public string TextOfTechnicalWorksPart2
        {
            get
            {
                return (string)_json["id102"];
            }
        }

        public string TextOfTechnicalWorksPart3
        {
            get
            {
                return (string)_json["id103"];
            }
        }

        public string TextOfTechnicalWorksPart4
        {
            get
            {
                return (string)_json["id104"];
            }
        }

        public string TextOfTechnicalWorksPart5
        {
            get
            {
                return (string)_json["id105"];
            }
        }

        public string OutdateCaption
        {
            get
            {
                return (string)_json["id4"];
            }
        }

        public string OutdateDescription
        {
            get
            {
                return (string)_json["id5"];
            }
        }

        public string OutdateActionDescription
        {
            get
            {
                return (string)_json["id6"];
            }
        }

        public string OutdateButton
        {
            get
            {
                return (string)_json["id7"];
            }
        }
    }

    /// <summary>
    /// General error, timer, restart and support strings.
    /// </summary>
    public class XCommon
    {
        public string GameError
        {
            get
            {
                return (string)_json["id8"];
            }
        }

        public string DefaultGameErrorDescription
        {
            get
            {
                return (string)_json["id11"];
            }
        }

        public string ConnectionError
        {
            get
            {
                return (string)_json["id12"];
            }
        }

        public string DefaultConnectionErrorDescription1
        {
            get
            {
                return (string)_json["id13"];
            }
        }

        public string DefaultConnectionErrorDescription2
        {
            get
            {
                return (string)_json["id14"];
            }
        }

        public string ExceptionErrorCode
        {
            get
            {
                return (string)_json["id15"];
            }
        }

        public string TutorialErrorCode
        {
            get
            {
                return (string)_json["id20"];
            }
        }

        public string Close
        {
            get
            {
                return (string)_json["id21"];
            }
        }

        public string TimerHour
        {
            get
            {
                return (string)_json["id22"];
            }
        }


        public string TimerMinute
        {
            get
            {
                return (string)_json["id23"];
            }
        }

        public string Restart
        {
            get
            {
                return (string)_json["id24"];
            }
        }

        public string ContactSupport
        {
            get
            {
                return (string)_json["id34"];
            }
        }

        public string AskQuestion
        {
            get
            {
                return (string)_json["id35"];
            }
        }
    }

    /// <summary>
    /// Strings for the update prompt, with separate extra text for an optional update and for a
    /// required one.
    /// </summary>
    public class XUpdate
    {
        public string Caption
        {
            get
            {
                return (string)_json["id25"];
            }
        }

        public string CommonText
        {
            get
            {
                return (string)_json["id26"];
            }
        }

        public string AdditionalTextWhenUpdateNotRequired
        {
            get
            {
                return (string)_json["id27"];
            }
        }

        public string AdditionalTextWhenUpdateIsRequired
        {
            get
            {
                return (string)_json["id28"];
            }
        }

        public string Yes
        {
            get
            {
                return (string)_json["id29"];
            }
        }

        public string No
        {
            get
            {
                return (string)_json["id30"];
            }
        }

        public string Update
        {
            get
            {
                return (string)_json["id31"];
            }
        }
    }

    /// <summary>
    /// Holds the single reason text for game maintenance.
    /// </summary>
    public class XGameMaintenance
    {
        public string ReasonGameMaintenance_Text
        {
            get
            {
                return (string)_json["id36"];
            }
        }
    }

    /// <summary>
    /// Strings for the free space warning; Description, DescriptionWithMb and Code each read their
    /// own key.
    /// </summary>
    public class XFreeSpace
    {
        public string Attention
        {
            get
            {
                return (string)_json["id32"];
            }
        }

        public string Description
        {
            get
            {
                return (string)_json["id9"];
            }
        }

        public string DescriptionWithMb
        {
            get
            {
                return (string)_json["id33"];
            }
        }

        public string Code
        {
            get
            {
                return (string)_json["id10"];
            }
        }
    }
}
