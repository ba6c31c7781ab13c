/*
 * Shows a colored warning message above the armor details and sizes itself to the rendered title
 * height. PreferableSize measures the Title child's widget bounds and passes that height as
 * "messageHeight" before returning the base size. CreateControls reads "isRed" from the panel
 * data: red sets marker 1 with a single not-found line, and otherwise marker 2 shows a heading
 * plus an explanatory line. Each line is wrapped in a color tag closed by "[-]", and the color
 * methods are virtual so they can be restyled.
 */
using EZData;

public class HeroSetArmorWarningBlock : DynamicControl
{
	public HeroSetArmorWarningBlock()
		: base("hero/HeroSets/HeroSetArmorWarningBlock")
	{
	}
	private readonly Property<int> _privateMarkerTypeProperty = new Property<int>();
	public Property<int> MarkerTypeProperty
	{
		get { return this._privateMarkerTypeProperty; }
	}
	public int MarkerType
	{
		get { return this.MarkerTypeProperty.GetValue(); }
		set { this.MarkerTypeProperty.SetValue(value); }
	}
	private readonly Property<string> _privateTitleProperty = new Property<string>();
	public Property<string> TitleProperty
	{
		get { return this._privateTitleProperty; }
	}
	public string Title
	{
		get { return this.TitleProperty.GetValue(); }
		set { this.TitleProperty.SetValue(value); }
	}
	/// <summary>
	/// Recomputed on every read; the measured height is truncated to an int, so 37.8 becomes 37.
	/// </summary>
	public override Point PreferableSize
	{
		get
		{
			var titleT = Instance.transform.Find("Title");
			var bounds = NGUIMath.CalculateRelativeWidgetBounds(titleT);
			int messageHeight = (int)(bounds.size.y);
			_preferableSizeController.SetParameter("messageHeight", messageHeight);
			return base.PreferableSize;
		}
	}

	/// <summary>
	/// Only isRed selects the text; isYellow is not read, so any non-red call produces the
	/// different-equipment message.
	/// </summary>
	public void UpdateData(bool isYellow, bool isRed)
	{
		if (isRed)
		{
			MarkerType = 1;
			Title = GetWarningTextColor() + Language.SetHero.SaveEquipmentInSetNotFoundInInventory + "[-]";
		}
		else
		{
			MarkerType = 2;
			Title = GetUpTextColor() + Language.SetHero.EquipmentDifferentFromSaveSetHero + "[-]" + "\n" + GetBottomTextColor() + Language.SetHero.EquipmentDifferentFromSaveSetHero_Text + "[-]";
		}
	}

    protected override void CreateControls()
    {
        base.CreateControls();
		bool isRed = Data.Get<bool>("isRed");
		UpdateData(false, isRed);
    }

	protected virtual string GetBottomTextColor()
	{
		return "[ffe49c]";
	}
	protected virtual string GetUpTextColor()
	{
		return "[ff8543]";
	}
	protected virtual string GetWarningTextColor()
	{
		return "[e60f0a]";
	}
}
