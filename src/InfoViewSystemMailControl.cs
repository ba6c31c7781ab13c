/*
 * Adds a Review button to the info block. CreateControls keeps the base text and sets the button
 * label. ViewtClick opens the wall of the player's own alliance, or, for another alliance, asks
 * the server for that alliance's data. When the answer arrives, EnemyAllianceInfoHandler opens the
 * enemy-alliance panel.
 */
using UnityEngine;
using Dictionary = Braredex.Vikings.Server.API.Dictionary;

public class InfoViewSystemMailControl : InfoSystemMailControl
{
	#region Constructor

	public InfoViewSystemMailControl()
		: base("InfoViewButtonBlock")
	{
	}
	#endregion // Constructor

	#region Properties

	private readonly EZData.Property<string> _privateViewButtonTextProperty = new EZData.Property<string>();
	public EZData.Property<string> ViewButtonTextProperty
	{
		get { return _privateViewButtonTextProperty; }
	}
	public string ViewButtonText
	{
		get { return ViewButtonTextProperty.GetValue(); }
		set { ViewButtonTextProperty.SetValue(value); }
	}
	#endregion // Properties
	#region Overrides

	public override Point PreferableSize
	{
		get
		{
			// The size is fixed, so the base measurement of the "background" widget is not used
			// here.
			return new Point(768, 220);
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		ViewButtonText = Language.Common.Review;
	}
	public void ViewtClick()
	{
		// With an id of 0 the wall of the player's own alliance opens; if the player has no
		// alliance, nothing happens. A player in a different alliance than the given id takes the
		// server path below.
		int allianceId =  Data.Get<int>("alliance_id");
		if (CoreBase.Game.User != null && CoreBase.Game.User.Alliance != null)
			if (allianceId == 0 || CoreBase.Game.User.Alliance.Id == allianceId)
			{
				var allianceData = new PanelData();
				allianceData.Set("alliance", CoreBase.Game.User.Alliance);
				PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AllianceWallPanel>(), allianceData);
				return;
			}
			
		if (allianceId != 0)
		{
			// Removing the handler before adding it keeps a single subscription, however often the
			// button is pressed.
			CoreBase.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;
			CoreBase.Server.Alliance.AllianceInfo += EnemyAllianceInfoHandler;
			CoreBase.Game.AllianceManager.GetAllianceInfo(allianceId);
		}
	}

	void EnemyAllianceInfoHandler(Data.AllianceData alliance)
	{
		// Unsubscribes first, so only the next AllianceInfo answer opens a panel.
		CoreBase.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;
		
		var panelData = new PanelData();
		panelData.Set("allianceId", alliance.Id);
		panelData.Set("alliance", alliance);
		// Opens the enemy-alliance panel on tab 3, passing both the id and the full alliance data.
		panelData.Set("tabIndex", 3);
		PanelManager.Instance.OpenPanel(typeof(EnemyAlliancePanel), panelData);
		SoundManager.Instance.PlaySoundByName("alliance");
	}
	#endregion // Overrides
}
