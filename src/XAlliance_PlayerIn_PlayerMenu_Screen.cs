/// <summary>
/// Holds five localized texts for a player menu; each getter looks up its key in Language.listId on
/// every read and casts the result to string, and nothing is stored.
/// </summary>
public class XAlliance_PlayerIn_PlayerMenu_Screen {
	public XAlliance_PlayerIn_PlayerMenu_Screen() {
	}
	public string SendMessage {
		get {
			return (string)Language.listId ["id2119"];
		}
	}
	public string SendReinforcements {
		get {
			return (string)Language.listId ["id2120"];
		}
	}
	public string SendPresent {
		get {
			return (string)Language.listId ["id2122"];
		}
	}
	public string SendResources {
		get {
			return (string)Language.listId ["id2121"];
		}
	}
	public string Win_Name {
		get {
			return (string)Language.listId ["id2117"];
		}
	}
}
