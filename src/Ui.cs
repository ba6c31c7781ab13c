/*
 * Data context that builds and holds the game's fixed set of UI panels, widgets and buttons and
 * exposes each one as a property. The constructor creates every control, shows the load screen and
 * registers a subset in ControlList. Init then initializes four controls individually and the
 * ControlList entries in order, yielding frames to spread the work, and finally hides
 * NewHeroLevel. CloseAllWindow hides the ControlList entries, and CloseAllOpenedPanels hides
 * whatever OpenPanelsList holds.
 */
using System.Collections;
using System.Collections.Generic;

public class Ui : EZData.Context
{
	/// <summary>
	/// Controls initialized by the Init loop and hidden by CloseAllWindow; ResourcesPanel,
	/// LeftPanel, BoostButton, EngineeringWorksButton, BookmarksPanel, Resources and MapButton are
	/// not in it.
	/// </summary>
	public readonly List<Control> ControlList = new List<Control>();
	/// <summary>
	/// This class never adds to it; CloseAllOpenedPanels hides whatever it holds.
	/// </summary>
	public readonly List<Control> OpenPanelsList = new List<Control>();

	public Ui()
	{
		Common = new CommonPanel();
		BottomPanel = new BottomPanel();
		// UpPanel here, and NewHeroLevel below, come from IoCSetup rather than being constructed
		// directly.
		UpPanel = IoCSetup.Resolve<UpPanel>();
		ResourcesPanel = new ResourcesPanel();
		NotificationsWidget = new NotificationsWidget();
		BankPanelHelper = new BankPanelHelper();
		BookmarksPanel = new BookmarksPanel();
		ItemsPanel = new ItemsPanel();
		TrainPanel = new TrainPanel();
		LoadScreenPanel = new LoadScreenPanel();
		// The load screen is visible from construction; since it is in ControlList, CloseAllWindow
		// will hide it.
		LoadScreenPanel.Visible = true;
		// A second ResourcesPanel instance, separate from the ResourcesPanel property above.
		Resources = new ResourcesPanel();
		ProgressWidget = new ProgressWidget();
		Waiting = new WaitingPanel();
		NewHeroLevel = IoCSetup.Resolve<NewHeroLevelPanel>();
		Master = new MasterWidget();
		LeftPanel = new LeftPanel();
		BoostButton = new BoostButton();
		EngineeringWorksButton = new EngineeringWorksButton();
		ForeignMarchButton = new ForeignMarchButton();
		AllianceHelpButton = new AllianceHelpButton();
		UserMarchButton = new UserMarchButton();
		UserCampButton = new UserCampButton();
		MapButton = new MapButton();
		InputBlockerPanel = new InputBlockerPanel();
		KingdomMapLoadingBar = new KingdomMapLoadingBar();

		// The order of these calls is the order in which Init initializes the controls, so
		// InputBlockerPanel is initialized first.
		ControlList.Add(InputBlockerPanel);
		ControlList.Add(UpPanel);
		ControlList.Add(BottomPanel);
		ControlList.Add(Common);
		ControlList.Add(NotificationsWidget);
		ControlList.Add(BankPanelHelper);
		ControlList.Add(ItemsPanel);
		ControlList.Add(TrainPanel);
		ControlList.Add(LoadScreenPanel);
		ControlList.Add(ProgressWidget);
		ControlList.Add(Waiting);
		ControlList.Add(Master);
		ControlList.Add(NewHeroLevel);
		ControlList.Add(ForeignMarchButton);
		ControlList.Add(AllianceHelpButton);
		ControlList.Add(UserMarchButton);
		ControlList.Add(UserCampButton);
		ControlList.Add(KingdomMapLoadingBar);
	}

	public CommonPanel Common { get; private set; }
	public ResourcesPanel ResourcesPanel { get; private set; }
	public UpPanel UpPanel { get; private set; }
	public BottomPanel BottomPanel { get; private set; }
	public NotificationsWidget NotificationsWidget { get; private set; }
	public BookmarksPanel BookmarksPanel { get; private set; }
	public ItemsPanel ItemsPanel { get; private set; }
	public TrainPanel TrainPanel { get; private set; }
	public LoadScreenPanel LoadScreenPanel { get; private set; }
	public ResourcesPanel Resources { get; private set; }
	public ProgressWidget ProgressWidget { get; private set; }
	public WaitingPanel Waiting { get; private set; }
	public MasterWidget Master { get; private set; }
	public LeftPanel LeftPanel { get; private set; }
	public BoostButton BoostButton { get; private set; }
	public EngineeringWorksButton EngineeringWorksButton { get; private set; }
	public ForeignMarchButton ForeignMarchButton { get; private set; }
	public AllianceHelpButton AllianceHelpButton { get; private set; }
	public UserMarchButton UserMarchButton { get; private set; }
	public UserCampButton UserCampButton { get; private set; }
	public MapButton MapButton { get; private set; }
	public NewHeroLevelPanel NewHeroLevel { get; private set; }
	public InputBlockerPanel InputBlockerPanel { get; private set; }
	public BankPanelHelper BankPanelHelper { get; private set; }
	public KingdomMapLoadingBar KingdomMapLoadingBar { get; private set; }

	public void CloseAllWindow()
	{
		for (int i = 0; i < ControlList.Count; i++)
		{
			ControlList[i].Visible = false;
		}
	}

	public void CloseAllOpenedPanels()
	{
		for (int i = 0; i < OpenPanelsList.Count; i++)
		{
			OpenPanelsList[i].Visible = false;
		}
	}

	/// <summary>
	/// Coroutine that must be run to completion, advancing one frame per yield; BookmarksPanel,
	/// Resources and MapButton receive no Init call here.
	/// </summary>
	public IEnumerator Init()
	{
		ResourcesPanel.Init();
		yield return null;

		LeftPanel.Init();
		yield return null;

		BoostButton.Init();
		yield return null;

		EngineeringWorksButton.Init();
		yield return null;

		for (int i = 0; i < ControlList.Count; i++)
		{
			Control control = ControlList[i];
			control.Init();
			// Yields after indices 0, 3, 6, 9, 12 and 15; with the 18 entries added in the
			// constructor, that is six frames.
			if (i % 3 == 0)
				yield return null;
		}

		// NewHeroLevel is hidden only after its own Init in the loop has run.
		NewHeroLevel.Visible = false;

	}
}
