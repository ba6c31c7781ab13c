/// <summary>
/// Supplies the general stronghold statistics captions: attack and battle totals, wins and defeats,
/// and, per unit type, counts of trained, lost, enemy-destroyed and infirmary-recovered troops.
/// Each property does its own keyed lookup in Language.listId when read, so the text follows
/// whatever the table holds at that moment. The properties are independent, so reading them in any
/// order gives the same results.
/// </summary>
public class XStronghold_Statistics_Common_Screen
{
	/// <summary>
	/// Holds no fields; constructing one only gives access to the getters.
	/// </summary>
	public XStronghold_Statistics_Common_Screen()
	{
	}

	public string DestroyedEnemyForces => (string)Language.listId["id2688"];

	public string DestroyedOfEnemySpies => (string)Language.listId["id2714"];

	public string LostKillers => (string)Language.listId["id2822"];

	public string UnitInLazaretStatistics => (string)Language.listId["id7714"];

	public string RecoveredKillersInInfirmary => (string)Language.listId["id2707"];

	public string Defeats => (string)Language.listId["id2693"];

	public string LostSpies => (string)Language.listId["id2824"];

	public string TrainedSpies => (string)Language.listId["id2712"];

	public string RecoveredSiegeInInfirmary => (string)Language.listId["id2710"];

	public string RecoveredInfantrymenInInfirmary => (string)Language.listId["id2698"];

	/// <summary>
	/// Like the rest, this getter just returns the string stored under its key.
	/// </summary>
	public string SkillN => (string)Language.listId["id1793"];

	public string TotalAttacks => (string)Language.listId["id2716"];

	/// <summary>
	/// Only the caption is returned; no wins-to-defeats ratio is calculated in this class.
	/// </summary>
	public string RatioWinsDefeats => (string)Language.listId["id2694"];

	public string LostForces => (string)Language.listId["id2689"];

	public string DestroyedOfEnemyMarksmen => (string)Language.listId["id2702"];

	public string RecoveredMarksmenInInfirmary => (string)Language.listId["id2701"];

	public string SuccessfulAttacks => (string)Language.listId["id2717"];

	public string DestroyedOfEnemyKillers => (string)Language.listId["id2708"];

	public string LostCavalry => (string)Language.listId["id2821"];

	public string TrainedMarksmen => (string)Language.listId["id2700"];

	public string DestroyedOfEnemySiege => (string)Language.listId["id2711"];

	public string RecoveredCavalryInInfirmary => (string)Language.listId["id2704"];

	public string RatioOfSuccessfulUnsuccessfulAttacks => (string)Language.listId["id2554"];

	public string TrainedKillers => (string)Language.listId["id2706"];

	public string UnsuccessfulAttacks => (string)Language.listId["id2718"];

	public string TrainedSiege => (string)Language.listId["id2709"];

	/// <summary>
	/// Likewise returns caption text alone; no kill or loss counts are read here.
	/// </summary>
	public string RatioKillsLosses => (string)Language.listId["id2690"];

	public string LostSiege => (string)Language.listId["id2823"];

	public string RecoveredWarriorsInInfirmary => (string)Language.listId["id2695"];

	public string DestroyedOfEnemyCavalry => (string)Language.listId["id2705"];

	public string LostInfantrymen => (string)Language.listId["id2819"];

	public string DestroyedOfEnemyInfantrymen => (string)Language.listId["id2699"];

	public string TotalBattles => (string)Language.listId["id2884"];

	public string TrainedWarriors => (string)Language.listId["id2691"];

	public string Level => (string)Language.listId["id2911"];

	public string Wins => (string)Language.listId["id2692"];

	/// <summary>
	/// Any unit shown in the caption is part of the looked-up text; this getter converts no
	/// distance.
	/// </summary>
	public string DistanceTraveledByArmyKm => (string)Language.listId["id2715"];

	public string LostMarksmen => (string)Language.listId["id2820"];

	public string TrainedCavalry => (string)Language.listId["id2703"];

	public string TrainedInfantrymen => (string)Language.listId["id2697"];

	public string MaxSizeOfTroop => (string)Language.listId["id2696"];

	public string Experience => (string)Language.listId["id2910"];

	/// <summary>
	/// Each getter re-runs the lookup on every read, so a caller that reads in a loop repeats the
	/// table access each time.
	/// </summary>
	public string RecoveredSpiesInInfirmary => (string)Language.listId["id2713"];
}
