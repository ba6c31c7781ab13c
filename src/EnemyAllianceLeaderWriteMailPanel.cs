/*
 * A panel that uses the name of the user stored under "leader" as its caption and hosts the mail
 * form for that user on a background.
 */
using Data;

public class EnemyAllianceLeaderWriteMailPanel : CaptionPanel
{
	#region Private Fields

	private BackgroundControl _background;

	#endregion
	#region Constructors
	
	public EnemyAllianceLeaderWriteMailPanel()
	{
	}
	#endregion

	#region Methods

	protected override void CreateControls()
	{
		base.CreateControls();

		DontCleanPanel = true;

		_background = AddChild<BackgroundControl>();

		UserData data = Data.Get<UserData>("leader");
		Caption = DataHelper.GetUserName(data);

		_background.AddChild<EnemyAllianceLeaderWriteMailControl>(IoCSetup.Resolve<EnemyAllianceLeaderWriteMailControl>());
	}
	#endregion

}
