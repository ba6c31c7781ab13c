/// <summary>
/// XStronghold_Statistics_AnyResourse window class.
/// </summary>
public class XStronghold_Statistics_AnyResourse_Screen
{
	#region Public.

    /// <summary>
    /// Constructor.
    /// </summary>
    public XStronghold_Statistics_AnyResourse_Screen() { }

    /// <summary>
    /// Every property fetches its text from Language.listId with a fixed key on each read, so the
    /// parameterless constructor sets up nothing and an instance carries no state.
    /// </summary>
    public string ProductionPerHour { get { return((string)Language.listId["id2529"]); } }
    public string Constructions { get { return((string)Language.listId["id2545"]); } }
    public string InStock { get { return((string)Language.listId["id2530"]); } }
    /// <summary>
    /// The capacity labels for mines, lumber mills, treasury, farms, houses and stone quarries use
    /// keys id11369 to id11374, apart from the production and consumption labels; grouping is by
    /// key, not by declaration order.
    /// </summary>
    public string MinesCapacity { get { return((string)Language.listId["id11372"]); } }
    public string IncreaseOfWoodProduction { get { return((string)Language.listId["id2537"]); } }
    public string LumberMillsCapacity { get { return((string)Language.listId["id11371"]); } }
    public string FoodConsumption { get { return((string)Language.listId["id2544"]); } }
    public string TreasuryCapacity { get { return((string)Language.listId["id11370"]); } }
    public string Bonuses { get { return((string)Language.listId["id2531"]); } }
    public string Level { get { return((string)Language.listId["id2535"]); } }
    public string FarmsCapacity { get { return((string)Language.listId["id11369"]); } }
    public string Number { get { return((string)Language.listId["id2546"]); } }
    public string IncreaseOfMetalProduction { get { return((string)Language.listId["id2540"]); } }
    public string IncreaseOfSilverProduction { get { return((string)Language.listId["id2539"]); } }
    /// <summary>
    /// This label and ProductionPerHour are separate entries, so changing one text leaves the other
    /// unchanged.
    /// </summary>
    public string ProductionPerHourIncludingConsumption { get { return((string)Language.listId["id6114"]); } }
    public string HousesCapacity { get { return((string)Language.listId["id11374"]); } }
    public string Production { get { return((string)Language.listId["id2536"]); } }
    /// <summary>
    /// Win_Name uses this class's own key; the same property name in other window classes maps to
    /// other entries.
    /// </summary>
    public string Win_Name { get { return((string)Language.listId["id2543"]); } }
    public string Capacity { get { return((string)Language.listId["id2527"]); } }
    public string Building { get { return((string)Language.listId["id2533"]); } }
    public string ConsumptionOfFoodByArmy { get { return((string)Language.listId["id2528"]); } }
    public string TypeOfWarriors { get { return((string)Language.listId["id2542"]); } }
    public string StoneQuarriesCapacity { get { return((string)Language.listId["id11373"]); } }
    public string VipStatus { get { return((string)Language.listId["id2532"]); } }
    public string IncreaseOfStoneProduction { get { return((string)Language.listId["id2538"]); } }
    public string Consumption { get { return((string)Language.listId["id2534"]); } }
    /// <summary>
    /// ProductionPerHourStatistics is a third, independent entry beside ProductionPerHour and
    /// ProductionPerHourIncludingConsumption, each read through its own key.
    /// </summary>
    public string ProductionPerHourStatistics { get { return((string)Language.listId["id7712"]); } }
    public string IncreaseOfFoodProduction { get { return((string)Language.listId["id2541"]); } }

	#endregion Public.
}
