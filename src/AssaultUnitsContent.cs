/// <summary>
/// Keeps a running unit total for a units panel whose prefab defaults to an embassy layout when
/// none is given. ResetCount and UpdateBlock both go through SetUnitsCount, so the integer field
/// and the bound formatted text always change together. The caption is stored in the property
/// exposed as CapacityTextProperty.
/// </summary>
public class AssaultUnitsContent : DynamicControl
{
	private readonly EZData.Property<string> _privateUnitsCountTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateCapacityTextProperty = new EZData.Property<string>();

	private int _unitsCount;

	public EZData.Property<string> UnitsCountTextProperty => _privateUnitsCountTextProperty;

	public string UnitsCountText
	{
		get
		{
			return UnitsCountTextProperty.GetValue();
		}
		set
		{
			UnitsCountTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> CapacityTextProperty => _privateCapacityTextProperty;

	public string CaptionText
	{
		get
		{
			return CapacityTextProperty.GetValue();
		}
		set
		{
			CapacityTextProperty.SetValue(value);
		}
	}

	public AssaultUnitsContent(string prefab = null, string caption = "")
		: base(string.IsNullOrEmpty(prefab) ? "BuildingsPanel/Embassy/UnitsContent" : prefab)
	{
		CaptionText = caption;
	}

	public void ResetCount()
	{
		SetUnitsCount(0);
	}

	public void UpdateBlock(int unitsCount)
	{
		// Adds a delta to the stored total rather than replacing it; for example, a total of 5
		// followed by UpdateBlock(-2) shows 3.
		SetUnitsCount(_unitsCount + unitsCount);
	}

	private void SetUnitsCount(int unitsCount)
	{
		_unitsCount = unitsCount;
		UnitsCountText = Helper.FormatNumberWithSeparator(unitsCount);
	}
}
