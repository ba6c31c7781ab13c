/// <summary>
/// Holds read-only string properties that each return the entry stored under a fixed key in the
/// shared Language.listId table, cast to string. There are no fields, and the constructor is empty.
/// Each property is an independent lookup done on every read, so the class imposes no order in
/// which they are used.
/// </summary>
public class XTutorial
{
	public XTutorial()
	{
	}

	/// <summary>
	/// The numbers in the N-prefixed names do nothing in code. The class neither sorts nor
	/// sequences by them, and the declaration order does not follow them (N10_1 comes before N1_1),
	/// so any step order is set by callers.
	/// </summary>
	public string N10_1YouGetReportRightAwayAfterBattle
	{
		get { return (string)Language.listId["id2967"]; }
	}

	/// <summary>
	/// The getter grants nothing. It only returns the text stored under "id6380".
	/// </summary>
	public string LordGodsFavorYouForSuccessfulCompletionOfInitialTasksYouGetASpecialGiftVIPStatusFor1DayUseItWisely
	{
		get { return (string)Language.listId["id6380"]; }
	}

	public string N7_7BuildBarrack
	{
		get { return (string)Language.listId["id2954"]; }
	}

	public string N8_17YouCanChooseNumberOfWarriorsToTrain
	{
		get { return (string)Language.listId["id2957"]; }
	}

	public string N9_1AttackToGetResources
	{
		get { return (string)Language.listId["id2959"]; }
	}

	public string N9_36SuccessfulAttackCollectingResources
	{
		get { return (string)Language.listId["id2964"]; }
	}

	public string N8_23WatchProgressOfProcessAndSpeedUpItIfYouWant
	{
		get { return (string)Language.listId["id2958"]; }
	}

	public string N2_12SpeedUpFarmConstructionForFree
	{
		get { return (string)Language.listId["id2926"]; }
	}

	public string N9_21ChooseWarriorsAndSendAttack
	{
		get { return (string)Language.listId["id2961"]; }
	}

	public string N9_27WatchYourArmyMoveOnMap
	{
		get { return (string)Language.listId["id2962"]; }
	}

	public string N4_21SpeedUpResearchForFree
	{
		get { return (string)Language.listId["id2953"]; }
	}

	public string N10_26PlunderIsWayToGetResources
	{
		get { return (string)Language.listId["id2970"]; }
	}

	public string N2_1BuildFarm
	{
		get { return (string)Language.listId["id2925"]; }
	}

	/// <summary>
	/// firstStepFB, FinalStep, BeforeAcquaintanceWithPlayerDialog and the long greeting member are
	/// not numbered. Nothing here places them relative to the N-numbered entries.
	/// </summary>
	public string firstStepFB
	{
		get { return (string)Language.listId["id13252"]; }
	}

	public string N9_28SpeedUpYourArmy
	{
		get { return (string)Language.listId["id2963"]; }
	}

	public string N3_23ComplimentNowThereIsLumber
	{
		get { return (string)Language.listId["id2951"]; }
	}

	public string N3_14SpeedUpLumberConstructionForFree
	{
		get { return (string)Language.listId["id2950"]; }
	}

	public string BeforeAcquaintanceWithPlayerDialog
	{
		get { return (string)Language.listId["id1803"]; }
	}

	public string N8_12BlockedWillBeAvailableAfterResearchUpgrade
	{
		get { return (string)Language.listId["id2956"]; }
	}

	public string N9_12TapOnObjectToGetInformation
	{
		get { return (string)Language.listId["id2960"]; }
	}

	public string FinalStep
	{
		get { return (string)Language.listId["id1799"]; }
	}

	public string N10_14ExamineAndAnalyseYourReports
	{
		get { return (string)Language.listId["id2969"]; }
	}

	public string N2_16TakeYourReward
	{
		get { return (string)Language.listId["id2928"]; }
	}

	public string N2_23CompleteRecommendedQuests
	{
		get { return (string)Language.listId["id2949"]; }
	}

	public string N10_6ReportsAreDisplayedInMail
	{
		get { return (string)Language.listId["id2968"]; }
	}

	public string N1_1Greeting
	{
		get { return (string)Language.listId["id2924"]; }
	}

	public string N9_46ResourcesWillBeAddedAfterReturnOfYourArmy
	{
		get { return (string)Language.listId["id2966"]; }
	}

	public string N9_41YouCanWithdrawYourArmy
	{
		get { return (string)Language.listId["id2965"]; }
	}

	public string N4_7AdvantagesOfResearches
	{
		get { return (string)Language.listId["id2952"]; }
	}

	public string N8_1TrainWarriors
	{
		get { return (string)Language.listId["id2955"]; }
	}
}
