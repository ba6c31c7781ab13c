/// <summary>
/// XStronghold_Statistics_Miscellaneous window class.
/// </summary>
public class XStronghold_Statistics_Miscellaneous_Screen
{
	#region Public.

    /// <summary>
    /// Constructor.
    /// </summary>
    public XStronghold_Statistics_Miscellaneous_Screen() { }

    /// <summary>
    /// Each property looks up its fixed key in Language.listId on every read and casts the result
    /// to string; the empty constructor leaves the instance stateless.
    /// </summary>
    public string TrainingSpeedStats { get { return ((string)Language.listId["id7718"]); } }
    public string AmountGemStatistics { get { return ((string)Language.listId["id11353"]); } }
    public string MaxPower { get { return ((string)Language.listId["id2900"]); } }
    /// <summary>
    /// Some getters are written return((string)...) and others return ((string)...); only the
    /// spacing differs, and the behaviour is the same.
    /// </summary>
    public string UnsuccessfulDefencesOfYourCity { get { return((string)Language.listId["id2902"]); } }
    public string AmountMaterialsStatistics { get { return ((string)Language.listId["id7711"]); } }
    public string AmountOpenHeroSkillsStatistics { get { return ((string)Language.listId["id7713"]); } }
    public string VIPStatistics { get { return ((string)Language.listId["id7730"]); } }
    public string BoostStatistics { get { return ((string)Language.listId["id7746"]); } }
    public string FleetnessStats { get { return ((string)Language.listId["id7717"]); } }
    /// <summary>
    /// The two Improvements labels read different keys, one for researches and one for buildings,
    /// and neither depends on the other.
    /// </summary>
    public string ImprovementsOfLearnedResearches { get { return((string)Language.listId["id2903"]); } }
    public string SuccessfulAttacksOnOtherCities { get { return((string)Language.listId["id2901"]); } }
    public string ItemStatistics { get { return ((string)Language.listId["id7733"]); } }
    public string HeroSkillsStatistics { get { return ((string)Language.listId["id7731"]); } }
    public string AmountItemsStatistics { get { return ((string)Language.listId["id7710"]); } }
    /// <summary>
    /// TimeInGame shares the key range id2899 to id2904 with MaxPower and the attack and defence
    /// labels, while the Statistics labels use other keys.
    /// </summary>
    public string TimeInGame { get { return((string)Language.listId["id2899"]); } }
    public string KnowledgeStatistics { get { return ((string)Language.listId["id7732"]); } }
    public string TitleStatistics { get { return ((string)Language.listId["id7729"]); } }
    public string ImprovementsOfConstructedBuildings { get { return((string)Language.listId["id2904"]); } }

	#endregion Public.
}
