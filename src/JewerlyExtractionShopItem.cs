/*
 * Shop row for a jewel, created with the material class of the target armor. The use button shows
 * only while the count is positive. The row enters warning state 5 when that class exceeds the
 * jewel's maximum material class.
 */
using Braredex.Vikings.Server.API.Dictionary;
public class JewerlyExtractionShopItem : ShopItem
{
	public EZData.Property<bool> UseWarningVisibleProperty
	{
		get
		{
			return this._privateUseWarningVisibleProperty;
		}
	}
	public bool UseWarningVisible
	{
		get
		{
			return this.UseWarningVisibleProperty.GetValue();
		}
		set
		{
			this.UseWarningVisibleProperty.SetValue(value);
		}
	}
	public JewerlyExtractionShopItem(MaterialClassType classType) : base("JewelGameItem")
	{
		this._classType = classType;
	}
	protected override void UpdateData()
	{
		base.UpdateData();
		base.UseButtonVisible = (Item != null && Count > 0);
	}
	protected override void CreateControls()
	{
		base.CreateControls();
		// Compares the enum values as integers: a class one step above the jewel's maximum gives
		// State 5, an equal or lower class gives 1. Item must already be set.
		if ((int)this._classType > (int)base.Item.MaxMaterialClassType)
		{
			base.State = 5;
		}
		else
		{
			base.State = 1;
		}
	}
	protected override void UpdateUserData()
	{
		base.UpdateUserData();
		// Unlike UpdateData, this update checks only Count, not Item.
		base.UseButtonVisible = (Count > 0);
	}
	private MaterialClassType _classType;
	public const int JEWEL_WARNING = 5;
	private readonly EZData.Property<bool> _privateUseWarningVisibleProperty = new EZData.Property<bool>();
}
