/*
 * Supplies the localized texts for a command-center screen that shows march details, such as
 * attacks, reinforcements, resource shipments, espionage, returns and watchtower hints. Each
 * string property looks up one key in Language.listId on every read and casts the result to
 * string, so it always returns whatever the table holds at that moment. AmountGradation works
 * differently: it builds a JSONArray from ten keys on its first read and returns that same cached
 * array from then on. That cache is the only state, and the constructor is empty, so properties
 * can be read in any order.
 */
using SimpleJson;
public class XCommandCenter_MarchMoreDetailed_Screen {
	public XCommandCenter_MarchMoreDetailed_Screen() {
	}
	/// <summary>
	/// Every string getter here follows the same pattern. When the lookup yields a plain object,
	/// the explicit cast passes null through and throws InvalidCastException for any value that is
	/// not a string.
	/// </summary>
	public string JarlNSentReinforcementToLocationN {
		get {
			return (string)Language.listId ["id209"];
		}
	}
	public string TradeCaravanReturnsFromCityN {
		get {
			return (string)Language.listId ["id208"];
		}
	}
	/// <summary>
	/// YouBeenAttackedBy (id2770), YouAreAttackedByJarlN (id6268) and YouBeenAttacked (id2762) read
	/// separate keys, so editing one text leaves the others unchanged.
	/// </summary>
	public string YouBeenAttackedBy {
		get {
			return (string)Language.listId ["id2770"];
		}
	}
	public string SendingReinforcement {
		get {
			return (string)Language.listId ["id2758"];
		}
	}
	public string YouSentResourcesToStronghold {
		get {
			return (string)Language.listId ["id13344"];
		}
	}
	public string ReturnOfHero {
		get {
			return (string)Language.listId ["id7981"];
		}
	}
	public string YouAreAttackedByJarlN {
		get {
			return (string)Language.listId ["id6268"];
		}
	}
	public string ReinforceSendInLocationN {
		get {
			return (string)Language.listId ["id8152"];
		}
	}
	public string SkillsOfHero {
		get {
			return (string)Language.listId ["id2671"];
		}
	}
	/// <summary>
	/// This text and the two other watchtower hints use separate keys (id2775, id2777, id2776), and
	/// ToGetMoreInformationAboutEnemyGoToWatchtowerAndUpgradeIt uses a fourth one.
	/// </summary>
	public string ImproveBuildingWatchTowerToGetInformationAboutEnemyTroopThatIsAttackingYou {
		get {
			return (string)Language.listId ["id2775"];
		}
	}
	public string JarlNSentYouReinforcement {
		get {
			return (string)Language.listId ["id6269"];
		}
	}
	public string YouAreSendingResourcesTo {
		get {
			return (string)Language.listId ["id13175"];
		}
	}
	/// <summary>
	/// Little, Medium and Many read id3332 to id3334 one by one and are separate from the ten
	/// entries of AmountGradation.
	/// </summary>
	public string Little {
		get {
			return (string)Language.listId ["id3332"];
		}
	}
	public string NoDataOnTimeOfArrival {
		get {
			return (string)Language.listId ["id2774"];
		}
	}
	public string YouAttackLocationN {
		get {
			return (string)Language.listId ["id204"];
		}
	}
	public string TimeOfArrivalIsUnknown {
		get {
			return (string)Language.listId ["id2771"];
		}
	}
	public string YouBeenSentResources {
		get {
			return (string)Language.listId ["id2769"];
		}
	}
	public string Troop {
		get {
			return (string)Language.listId ["id2667"];
		}
	}
	public string Owner {
		get {
			return (string)Language.listId ["id2665"];
		}
	}
	public string OnslaughtOnLocationNIsPerformed {
		get {
			return (string)Language.listId ["id7706"];
		}
	}
	public string ToGetMoreInformationAboutEnemyGoToWatchtowerAndUpgradeIt {
		get {
			return (string)Language.listId ["id6115"];
		}
	}
	public string ImproveBuildingWatchTowerToGetInformationAboutExactNumberOfTroopOfEnemyThatIsAttackingYou {
		get {
			return (string)Language.listId ["id2777"];
		}
	}
	public string Hero {
		get {
			return (string)Language.listId ["id2666"];
		}
	}
	public string YouSentResourcesToJarlNInCityN {
		get {
			return (string)Language.listId ["id207"];
		}
	}
	public string SendingResources {
		get {
			return (string)Language.listId ["id2760"];
		}
	}
	public string TroopReturnsFromCityJarlN {
		get {
			return (string)Language.listId ["id206"];
		}
	}
	public string ToYouIsMovingReinforcement {
		get {
			return (string)Language.listId ["id2768"];
		}
	}
	public string TroopReturnsFromLocationN {
		get {
			return (string)Language.listId ["id203"];
		}
	}
	public string YourLocationNAttacksJarlN {
		get {
			return (string)Language.listId ["id199"];
		}
	}
	public string ImproveBuildingWatchTowerToGetInformationAboutPresenceOfHeroInTroopOfEnemyThatIsAttackingYou {
		get {
			return (string)Language.listId ["id2776"];
		}
	}
	public string IsAttacking {
		get {
			return (string)Language.listId ["id2763"];
		}
	}
	public string Buildings {
		get {
			return (string)Language.listId ["id2672"];
		}
	}
	/// <summary>
	/// The show and hide labels for the troop bonus toggle read different keys (id2669, id2670),
	/// and the enemy-troop pair does the same (id2766, id2764).
	/// </summary>
	public string ShowBonusesOfTroop {
		get {
			return (string)Language.listId ["id2669"];
		}
	}
	public string YourLocationNAttacksUnknownJarl {
		get {
			return (string)Language.listId ["id1813"];
		}
	}
	public string YouAttackCityOfJarlN {
		get {
			return (string)Language.listId ["id6266"];
		}
	}
	public string Many {
		get {
			return (string)Language.listId ["id3334"];
		}
	}
	public string TroopOfEnemy {
		get {
			return (string)Language.listId ["id2773"];
		}
	}
	public string ShowBonusesOfEnemyTroop {
		get {
			return (string)Language.listId ["id2766"];
		}
	}
	public string Attack {
		get {
			return (string)Language.listId ["id2663"];
		}
	}
	public string Researches {
		get {
			return (string)Language.listId ["id2673"];
		}
	}
	public string Target {
		get {
			return (string)Language.listId ["id2664"];
		}
	}
	public string HideBonusesOfTroop {
		get {
			return (string)Language.listId ["id2670"];
		}
	}
	public string Unknown {
		get {
			return (string)Language.listId ["id3316"];
		}
	}
	public string YouSentEspionageIntoCityJarlN {
		get {
			return (string)Language.listId ["id205"];
		}
	}
	public string Sent {
		get {
			return (string)Language.listId ["id2767"];
		}
	}
	public string Espionage {
		get {
			return (string)Language.listId ["id2757"];
		}
	}
	public string JarlNSentYouResources {
		get {
			return (string)Language.listId ["id5835"];
		}
	}
	public string YouBeenAttacked {
		get {
			return (string)Language.listId ["id2762"];
		}
	}
	public string AttacksUnknownPlayer {
		get {
			return (string)Language.listId ["id2772"];
		}
	}
	public string Resources {
		get {
			return (string)Language.listId ["id2759"];
		}
	}
	public string HideBonusesOfEnemyTroop {
		get {
			return (string)Language.listId ["id2764"];
		}
	}
	public string Medium {
		get {
			return (string)Language.listId ["id3333"];
		}
	}
	public string ReturnOfTroop {
		get {
			return (string)Language.listId ["id2761"];
		}
	}
	public string TotalNumberOfForces {
		get {
			return (string)Language.listId ["id2668"];
		}
	}
	public string YouSentReinforcementsToJarlN {
		get {
			return (string)Language.listId ["id6267"];
		}
	}
	public string ResourceProductionInLocationNInProgress {
		get {
			return (string)Language.listId ["id202"];
		}
	}
	public string HeroBackAfterFightWithInvaders {
		get {
			return (string)Language.listId ["id7980"];
		}
	}
	/// <summary>
	/// Cache for AmountGradation: it stays null until the first read and then holds the array built
	/// there for as long as this instance lives.
	/// </summary>
	private JSONArray _AmountGradation;
	/// <summary>
	/// After the first read, later reads never query Language.listId again, so later changes to the
	/// table are not seen. Any change a caller makes to the returned array also shows up in every
	/// later read.
	/// </summary>
	public JSONArray AmountGradation {
		get {
			if (_AmountGradation != null)
				return _AmountGradation;
			// Positions follow the order of the Add calls below: index 0 is the entry under
			// id12831 and index 9 the one under id12840. The array holds ten entries, so index 10
			// or higher is past its end.
			_AmountGradation = new JSONArray();
			// Entries are stored as the raw lookup values, without the string cast that the scalar
			// properties apply.
			_AmountGradation.Add (Language.listId ["id12831"]);
			_AmountGradation.Add (Language.listId ["id12832"]);
			_AmountGradation.Add (Language.listId ["id12833"]);
			_AmountGradation.Add (Language.listId ["id12834"]);
			_AmountGradation.Add (Language.listId ["id12835"]);
			_AmountGradation.Add (Language.listId ["id12836"]);
			_AmountGradation.Add (Language.listId ["id12837"]);
			_AmountGradation.Add (Language.listId ["id12838"]);
			_AmountGradation.Add (Language.listId ["id12839"]);
			_AmountGradation.Add (Language.listId ["id12840"]);
			return _AmountGradation;
		}
	}
}
