/*
 * Exposes localized barracks dialog strings as read-only properties. Each getter looks up one
 * fixed key in Language.listId and casts the entry to string on every access. Nothing is cached,
 * so each read reflects what the table holds at that moment. The properties share no state and can
 * be read in any order.
 */
using UnityEngine;


public class XBarracks_Dialog  {

    public string Training {
        get {
            // An entry that exists but is not a string makes this cast throw InvalidCastException,
            // while a null entry passes through as null.
            return (string)Language.listId["id1049"];
        }
    }

    public string Tab_Info {
        get {
            return (string)Language.listId["id892"];
        }
    }

	public string GeneralValueRenewal {
        get {
            return (string)Language.listId["id898"];
        }
    }

    public string Tab_Forces {
        get {
            return (string)Language.listId["id893"];
        }
    }

    public string Tab_Training {
        get {
            return (string)Language.listId["id894"];
        }
    }

    public string Cost {
        get {
            return (string)Language.listId["id1085"];
        }
    }

    public string Tab_Lazaret {
        get {
            return (string)Language.listId["id895"];
        }
    }

    public string ReachedLimitOnNumberOfTrainedTroops {
        get {
            return (string)Language.listId["id6075"];
        }
    }

    public string There_Is {
        get {
            return (string)Language.listId["id899"];
        }
    }

    public string NotEnoughFood {
        get {
            return (string)Language.listId["id2012"];
        }
    }

    public string YouCantDemolishBarracksIfItIsLastOneInCityOrIfWarriorTrainingProcessIsRunning {
        get {
            return (string)Language.listId["id2683"];
        }
    }

    public string NoForcesToTrain {
        get {
            return (string)Language.listId["id896"];
        }
    }

    public string Discount {
        get {
            return (string)Language.listId["id897"];
        }
    }
}
