/*
 * Wall tab for another alliance: hosts the alliance wall content for the given data, with an empty
 * TopBorder hook that subclasses may fill.
 */
using Data;
using Braredex.Vikings.Server.API;

public class EnemyAllianceWallTabControl : DynamicControl
{
	private readonly AllianceData _allianceData;

	public EnemyAllianceWallTabControl(AllianceData allianceData)
		: base("EmptyControlWithBackground")
	{
		_allianceData = allianceData;

	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleHeight = IsFlexibleWidth = true;
		
		TopBorder();

		var wallTab = AddChild<AllianceWallPanelContent>(IoCSetup.Resolve<AllianceWallPanelContent>(_allianceData));
	}

	protected virtual void TopBorder()
	{
	}
}
