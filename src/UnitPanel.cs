/*
 * Captioned panel for one unit: it reads unitId and fraction from the panel data, titles itself
 * with the unit name and adds CommonUnitContent; UnitId.None leaves it empty.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class UnitPanel : CaptionPanel
{
	public UnitId unitId;

	public UnitPanel()
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		unitId = Data.Get<UnitId>("unitId");

		if (unitId == UnitId.None)
		{
			return;
		}

		int fraction = Data.Get<int>("fraction");
		
		Caption = DataHelper.GetUnitName(unitId, fraction);
		AddChild(IoCSetup.Resolve<CommonUnitContent>());
	}
}
