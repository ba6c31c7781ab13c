using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// The picture and description of the unit the panel shows (Data "unitId"). Subclasses choose
/// the picture.
/// </summary>
public class UnitDescriptionBlock : DescriptionBlock
{
	public UnitDescriptionBlock()
		: base(null, false)
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsBuilding = false;
		IsUnit = true;
		var unitId = Data.Get<UnitId>("unitId");
		DictionaryInfo.Unit unit;
		if (unitId == UnitId.NONE || !CoreBase.Game.Dictionary.Units.TryGetValue(unitId, out unit))
		{
			return;
		}
		Description = (string)Language.Units.Description_full[(int)unitId];
		SetDescriptionImage(unit);
	}

	protected virtual void SetDescriptionImage(DictionaryInfo.Unit unit)
	{
		SetImage(BuildingImageProperty, unit.GetUnitIcon(CoreBase.Game.User.Fraction));
	}
}
