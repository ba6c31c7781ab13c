/// <summary>
/// Exposes localized text for a stronghold statistics view as read-only string properties. Each one
/// looks up a fixed key in Language.listId and casts the result to string on every read. No
/// property keeps a copy, so a change to the table's contents shows up on the next read.
/// ResourcesStatList is the exception: on its first read it builds a ten-entry JSONArray from ten
/// keys in a row, then keeps returning that same instance for the object.
/// </summary>
public class XNewStrongholdStatistics
{
    public string citySkin
    {
        // The lookup and cast run again on every access. The getter adds no guard for a missing
        // key or a non-string value, so what happens then is decided by the table's indexer and
        // the explicit cast. Every string property below follows this pattern; only the key
        // differs.
        get { return (string) Language.listId["id12517"]; }
    }

    public string TotalNumberConvoys
    {
        get { return (string) Language.listId["id12370"]; }
    }

    public string EnemyTroopDefense
    {
        get { return (string) Language.listId["id12384"]; }
    }

    public string TroopHealingSpeed
    {
        get { return (string) Language.listId["id12381"]; }
    }

    public string HerosEnergyDepletion
    {
        get { return (string) Language.listId["id12433"]; }
    }

    public string TroopDefenseDuringAttack
    {
        get { return (string) Language.listId["id12401"]; }
    }

    public string MarchSpeed
    {
        get { return (string) Language.listId["id12377"]; }
    }

    public string IncreasedFoodProduction
    {
        get { return (string) Language.listId["id12451"]; }
    }

    public string CavalryDefense
    {
        get { return (string) Language.listId["id12404"]; }
    }

    public string EspionagesConducted
    {
        get { return (string) Language.listId["id12417"]; }
    }

    public string ReducedInvaderDefense
    {
        get { return (string) Language.listId["id12439"]; }
    }

    public string PillagedFromMyTown
    {
        get { return (string) Language.listId["id12361"]; }
    }

    /// <summary>
    /// TroopsLost is one of a run of keys from id12517 to id12522, together with citySkin,
    /// CriticalHit, WarriorsTrained, EnemyTroopsDestroyed and InfirmariesCapacity. These properties
    /// are scattered through the class rather than grouped, so check the key itself rather than the
    /// property's position.
    /// </summary>
    public string TroopsLost
    {
        get { return (string) Language.listId["id12520"]; }
    }

    public string MeleeHealth
    {
        get { return (string) Language.listId["id12411"]; }
    }

    /// <summary>
    /// The six Dismissed properties use keys id12423 to id12428 in this order: melee, ranged,
    /// cavalry, killers, siege, scouts. Their declarations are spread across the class.
    /// </summary>
    public string MeleeDismissed
    {
        get { return (string) Language.listId["id12423"]; }
    }

    /// <summary>
    /// The four spentOn properties use the adjacent keys id12353 to id12356: construction,
    /// training, troop upkeep, knowledge. spentOnTroopUpkeep and spentOnConstruction are declared
    /// further down but belong to the same run.
    /// </summary>
    public string spentOnTraining
    {
        get { return (string) Language.listId["id12354"]; }
    }

    public string MeleeOffense
    {
        get { return (string) Language.listId["id12393"]; }
    }

    public string TroopHealthDuringAttack
    {
        get { return (string) Language.listId["id12410"]; }
    }

    public string TrainingSpeed
    {
        get { return (string) Language.listId["id12375"]; }
    }

    public string spentOnConstruction
    {
        get { return (string) Language.listId["id12353"]; }
    }

    public string RangedOffense
    {
        get { return (string) Language.listId["id12394"]; }
    }

    public string MeleeDefense
    {
        get { return (string) Language.listId["id12402"]; }
    }

    public string CavalryHealth
    {
        get { return (string) Language.listId["id12413"]; }
    }

    public string Convoys
    {
        get { return (string) Language.listId["id12358"]; }
    }

    public string EquipmentCraftingSpeed
    {
        get { return (string) Language.listId["id12364"]; }
    }

    public string DecreasedFoodConsumption
    {
        get { return (string) Language.listId["id12450"]; }
    }

    /// <summary>
    /// Each troop offense variant has its own key: TroopOffense id12389, TroopOffenseInOnslaught
    /// id12387, TroopOffenseDuringDefense id12391 and this one id12392. Changing the text behind
    /// one leaves the others untouched.
    /// </summary>
    public string TroopOffenseDuringAttack
    {
        get { return (string) Language.listId["id12392"]; }
    }

    public string spentOnKnowledge
    {
        get { return (string) Language.listId["id12356"]; }
    }

    public string EspionagesPrevented
    {
        get { return (string) Language.listId["id12420"]; }
    }

    public string Troops
    {
        get { return (string) Language.listId["id12372"]; }
    }

    public string ScoutOffense
    {
        get { return (string) Language.listId["id12398"]; }
    }

    public string SecondCraftsman
    {
        get { return (string) Language.listId["id12369"]; }
    }

    public string Bonus
    {
        get { return (string) Language.listId["id12388"]; }
    }

    /// <summary>
    /// Resources reads id12632, which lies outside the id12351 to id12522 span used by most
    /// properties here.
    /// </summary>
    public string Resources
    {
        get { return (string) Language.listId["id12632"]; }
    }

    public string CavalryDismissed
    {
        get { return (string) Language.listId["id12425"]; }
    }

    public string CriticalHit
    {
        get { return (string) Language.listId["id12518"]; }
    }

    public string ReceivedFromClansmen
    {
        get { return (string) Language.listId["id12359"]; }
    }

    public string KillerOffense
    {
        get { return (string) Language.listId["id12396"]; }
    }

    public string NumberWarriorsInOnslaught
    {
        get { return (string) Language.listId["id12374"]; }
    }

    public string Health
    {
        get { return (string) Language.listId["id12390"]; }
    }

    public string WarriorsTrained
    {
        get { return (string) Language.listId["id12519"]; }
    }

    public string TroopDefenseDuringDefense
    {
        get { return (string) Language.listId["id12400"]; }
    }

    public string RangeHealth
    {
        get { return (string) Language.listId["id12412"]; }
    }

    public string TroopOffenseDuringDefense
    {
        get { return (string) Language.listId["id12391"]; }
    }

    public string buildParams
    {
        get { return (string) Language.listId["id12452"]; }
    }

    /// <summary>
    /// ValleyOfAesir reads id13208, far from the span its neighbours use, so it will not move with
    /// edits made to that range.
    /// </summary>
    public string ValleyOfAesir
    {
        get { return (string) Language.listId["id13208"]; }
    }

    public string TrainingCostForGold
    {
        get { return (string) Language.listId["id12383"]; }
    }

    public string SiegeDismissed
    {
        get { return (string) Language.listId["id12427"]; }
    }

    public string KillerDefense
    {
        get { return (string) Language.listId["id12405"]; }
    }

    public string EnemyEspionages
    {
        get { return (string) Language.listId["id12418"]; }
    }

    public string RangedDefense
    {
        get { return (string) Language.listId["id12403"]; }
    }

    public string ConstructionSpeed
    {
        get { return (string) Language.listId["id12362"]; }
    }

    public string GoldYieldingSpeed
    {
        get { return (string) Language.listId["id12380"]; }
    }

    public string TroopOffenseInOnslaught
    {
        get { return (string) Language.listId["id12387"]; }
    }

    public string HerosEnergyReserve
    {
        get { return (string) Language.listId["id12435"]; }
    }

    public string ScoutDefense
    {
        get { return (string) Language.listId["id12407"]; }
    }

    public string CavalryOffense
    {
        get { return (string) Language.listId["id12395"]; }
    }

    public string Capacity
    {
        get { return (string) Language.listId["id12378"]; }
    }

    public string HerosSpeed
    {
        get { return (string) Language.listId["id12437"]; }
    }

    public string EnemyTroopOffense
    {
        get { return (string) Language.listId["id12385"]; }
    }

    public string TotalSlotsInInventory
    {
        get { return (string) Language.listId["id12429"]; }
    }

    public string TotalEnemyEspionages
    {
        get { return (string) Language.listId["id12419"]; }
    }

    public string ResurrectionCost
    {
        get { return (string) Language.listId["id12382"]; }
    }

    public string ScoutsDismissed
    {
        get { return (string) Language.listId["id12428"]; }
    }

    public string TrainingCost
    {
        get { return (string) Language.listId["id12376"]; }
    }

    public string EnemyTroopHealth
    {
        get { return (string) Language.listId["id12386"]; }
    }

    public string TroopHealth
    {
        get { return (string) Language.listId["id12408"]; }
    }

    public string KillersDismissed
    {
        get { return (string) Language.listId["id12426"]; }
    }

    public string RangedDismissed
    {
        get { return (string) Language.listId["id12424"]; }
    }

    public string HerosOffense
    {
        get { return (string) Language.listId["id12438"]; }
    }

    public string HerosEnergyRestoration
    {
        get { return (string) Language.listId["id12436"]; }
    }

    public string generalInfo
    {
        get { return (string) Language.listId["id12357"]; }
    }

    public string TotalNumberWarriors
    {
        get { return (string) Language.listId["id12371"]; }
    }

    public string GemFusingSpeed
    {
        get { return (string) Language.listId["id12365"]; }
    }

    public string AdditionalSlots
    {
        get { return (string) Language.listId["id12431"]; }
    }

    public string NumberAttacksInSeries
    {
        get { return (string) Language.listId["id12434"]; }
    }

    public string InfirmariesCapacity
    {
        get { return (string) Language.listId["id12522"]; }
    }

    public string History
    {
        get { return (string) Language.listId["id12373"]; }
    }

    public string EspionagesNotPrevented
    {
        get { return (string) Language.listId["id12421"]; }
    }

    public string ConstructionCost
    {
        get { return (string) Language.listId["id12366"]; }
    }

    public string DefaultNumberSlots
    {
        get { return (string) Language.listId["id12430"]; }
    }

    public string SiegeOffense
    {
        get { return (string) Language.listId["id12397"]; }
    }

    public string KnowledgeLearningSpeed
    {
        get { return (string) Language.listId["id12363"]; }
    }

    public string spentOnTroopUpkeep
    {
        get { return (string) Language.listId["id12355"]; }
    }

    public string rewardForQuest
    {
        get { return (string) Language.listId["id12352"]; }
    }

    public string Prophet
    {
        get { return (string) Language.listId["id12368"]; }
    }

    public string KnowledgeLearningCost
    {
        get { return (string) Language.listId["id12367"]; }
    }

    public string ScoutHealth
    {
        get { return (string) Language.listId["id12416"]; }
    }

    public string TroopHealthDuringDefense
    {
        get { return (string) Language.listId["id12409"]; }
    }

    public string SiegeDefense
    {
        get { return (string) Language.listId["id12406"]; }
    }

    public string TroopDefense
    {
        get { return (string) Language.listId["id12399"]; }
    }

    public string MainEnergyReserve
    {
        get { return (string) Language.listId["id12432"]; }
    }

    public string SiegeHealth
    {
        get { return (string) Language.listId["id12415"]; }
    }

    public string ScoutSpeed
    {
        // ScoutSpeed uses id12507. That key sits apart from the other scout properties,
        // ScoutOffense id12398, ScoutDefense id12407 and ScoutHealth id12416.
        get { return (string) Language.listId["id12507"]; }
    }

    public string ResourcesYield
    {
        get { return (string) Language.listId["id12379"]; }
    }

    public string TroopOffense
    {
        get { return (string) Language.listId["id12389"]; }
    }

    public string rewardForTask
    {
        get { return (string) Language.listId["id12351"]; }
    }

    public string RatioEspionages
    {
        get { return (string) Language.listId["id12422"]; }
    }

    public string EnemyTroopsDestroyed
    {
        get { return (string) Language.listId["id12521"]; }
    }

    public string KillerHealth
    {
        get { return (string) Language.listId["id12414"]; }
    }

    public string SentToClansmen
    {
        get { return (string) Language.listId["id12360"]; }
    }

    /// <summary>
    /// Backing cache for ResourcesStatList, null until the first read. It is an instance field, so
    /// each XNewStrongholdStatistics object builds and keeps its own array.
    /// </summary>
    private SimpleJson.JSONArray _ResourcesStatList;

    public SimpleJson.JSONArray ResourcesStatList
    {
        get
        {
            // Once built, the array is returned as it is. Its entries therefore reflect the table
            // as it stood at the first read, and later changes to Language.listId do not reach it,
            // unlike the string properties. Callers share this one instance, so adding or removing
            // entries changes what every later read on this object sees.
            if (_ResourcesStatList != null)
                return _ResourcesStatList;
            _ResourcesStatList = new SimpleJson.JSONArray();
            // Entries go in key order, so index 0 holds id12440 and index 9 holds id12449, and
            // code that reads by position depends on this order. Unlike the properties, values are
            // added without a string cast, as whatever objects the table returns. No string
            // property in this class uses any of these ten keys.
            _ResourcesStatList.Add(Language.listId["id12440"]);
            _ResourcesStatList.Add(Language.listId["id12441"]);
            _ResourcesStatList.Add(Language.listId["id12442"]);
            _ResourcesStatList.Add(Language.listId["id12443"]);
            _ResourcesStatList.Add(Language.listId["id12444"]);
            _ResourcesStatList.Add(Language.listId["id12445"]);
            _ResourcesStatList.Add(Language.listId["id12446"]);
            _ResourcesStatList.Add(Language.listId["id12447"]);
            _ResourcesStatList.Add(Language.listId["id12448"]);
            _ResourcesStatList.Add(Language.listId["id12449"]);
            return _ResourcesStatList;
        }
    }
}
