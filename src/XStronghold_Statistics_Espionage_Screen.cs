/// <summary>
/// Supplies the ten localized labels of an espionage statistics screen: total, successful and
/// failed espionages, defenses against enemy espionage, spies lost and enemy spies killed, and
/// three ratio captions. Each getter looks up its key in Language.listId whenever it is read and
/// casts the result to string. Nothing is cached, and the class holds no state.
/// </summary>
public class XStronghold_Statistics_Espionage_Screen {
	public XStronghold_Statistics_Espionage_Screen() {
	}
	public string SuccessfulDefensesAgainstEnemyEspionage {
		get {
			return (string)Language.listId ["id2733"];
		}
	}
	public string SuccessfulEspionages {
		get {
			return (string)Language.listId ["id2727"];
		}
	}
	public string UnsuccessfulDefensesAgainstEnemyEspionage {
		get {
			return (string)Language.listId ["id2734"];
		}
	}
	public string RatioOfSuccessfulUnsuccessfulDefensesAgainstEspionage {
		get {
			return (string)Language.listId ["id2735"];
		}
	}
	public string RatioOfSuccessfulUnsuccessfulEspionages {
		get {
			return (string)Language.listId ["id2729"];
		}
	}
	public string RatioOfKillsLossesOfSpies {
		get {
			return (string)Language.listId ["id2732"];
		}
	}
	public string SpiesOfEnemyKilled {
		get {
			return (string)Language.listId ["id2730"];
		}
	}
	public string SpiesLost {
		get {
			return (string)Language.listId ["id2731"];
		}
	}
	public string TotalEspionages {
		get {
			return (string)Language.listId ["id2726"];
		}
	}
	public string UnsuccessfulEspionages {
		get {
			return (string)Language.listId ["id2728"];
		}
	}
}
