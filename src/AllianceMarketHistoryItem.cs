/*
 * Builds one row of the alliance market history list from the AllianceMarketHistoryData record
 * passed to the constructor. The row's text and icon values live in EZData properties, and
 * CreateControls fills all of them once, after the base control is built. It formats the date, the
 * user name, the item with its count, the price and two icon names. The icon names, the date
 * layout and the item-name markup sit in virtual members, so subclasses can change them without
 * touching CreateControls.
 */
using System;

public class AllianceMarketHistoryItem : DynamicControl
{
	public AllianceMarketHistoryItem(Data.AllianceMarketHistoryData data)
		: base("AlliancePanel/AllianceMarket/AllianceMarketHistoryItem")
	{
		HistoryData = data;
	}

	/// <summary>
	/// Set once by the constructor and read by CreateControls and the virtual helpers, so it must
	/// be non-null before the control is built.
	/// </summary>
	public Data.AllianceMarketHistoryData HistoryData { get; protected set; }


	/// <summary>
	/// Each label pairs a private EZData.Property, exposed for binding, with a plain accessor that
	/// reads and writes through it, so a view bound to DateLabelProperty sees the same value as
	/// DateLabel.
	/// </summary>
	private readonly EZData.Property<string> _privateDateLabelProperty = new EZData.Property<string>();
	public EZData.Property<string> DateLabelProperty { get { return _privateDateLabelProperty; } }
	public string DateLabel { get { return DateLabelProperty.GetValue(); } set { DateLabelProperty.SetValue(value); } }

	private readonly EZData.Property<string> _privateUserNameLabelProperty = new EZData.Property<string>();
	public EZData.Property<string> UserNameLabelProperty { get { return _privateUserNameLabelProperty; } }
	public string UserNameLabel { get { return UserNameLabelProperty.GetValue(); } set { UserNameLabelProperty.SetValue(value); } }

	private readonly EZData.Property<string> _privateItemNameLabelProperty = new EZData.Property<string>();
	public EZData.Property<string> ItemNameLabelProperty { get { return _privateItemNameLabelProperty; } }
	public string ItemNameLabel { get { return ItemNameLabelProperty.GetValue(); } set { ItemNameLabelProperty.SetValue(value); } }

	private readonly EZData.Property<string> _privatePriceLabelProperty = new EZData.Property<string>();
	public EZData.Property<string> PriceLabelProperty { get { return _privatePriceLabelProperty; } }
	public string PriceLabel { get { return PriceLabelProperty.GetValue(); } set { PriceLabelProperty.SetValue(value); } }

	private readonly EZData.Property<string> _privateArrowImageProperty = new EZData.Property<string>();
	public EZData.Property<string> ArrowImageProperty { get { return _privateArrowImageProperty; } }
	public string ArrowImage { get { return ArrowImageProperty.GetValue(); } set { ArrowImageProperty.SetValue(value); } }

	private readonly EZData.Property<string> _privatePointsIconProperty = new EZData.Property<string>();
	public EZData.Property<string> PointsIconProperty { get { return _privatePointsIconProperty; } }
	public string PointsIcon { get { return PointsIconProperty.GetValue(); } set { PointsIconProperty.SetValue(value); } }


	protected virtual string GreenIconName
	{
		get { return "arrow_green"; }
	}

	protected virtual string RedIconName
	{
		get { return "arrow_yellow_right"; }
	}

	/// <summary>
	/// Day, month and year go on the first line and hour, minute and second on the second;
	/// CreateControls fills the six slots in that order.
	/// </summary>
	protected virtual string DateFormat { get { return "{0}/{1}/{2}\n{3}:{4}:{5}"; } }

	protected override void CreateControls()
	{
		base.CreateControls();

		// DateTime.Parse reads the string using the current culture and throws FormatException if
		// it cannot be parsed, which stops the rest of CreateControls.
		DateTime localTime = DateTime.Parse(HistoryData.Date);

		// Parts below 10 get a leading zero, so 5 March 2021 at 9:07:03 becomes 05/03/2021 above
		// 09:07:03.
		DateLabel = string.Format(DateFormat,
			localTime.Day < 10 ? "0" + localTime.Day : localTime.Day.ToString(),
			localTime.Month < 10 ? "0" + localTime.Month : localTime.Month.ToString(),
			localTime.Year < 10 ? "0" + localTime.Year : localTime.Year.ToString(),
			localTime.Hour < 10 ? "0" + localTime.Hour : localTime.Hour.ToString(),
			localTime.Minute < 10 ? "0" + localTime.Minute : localTime.Minute.ToString(),
			localTime.Second < 10 ? "0" + localTime.Second : localTime.Second.ToString());

		UserNameLabel = HistoryData.User.Name;

		SetItemName();

		PriceLabel = Helper.ConvertIntNumberToString(HistoryData.Price);

		// Action 1 gets GreenIconName, and every other value, including unknown ones, falls to
		// RedIconName.
		if (HistoryData.Action == 1)
		{
			ArrowImage = GreenIconName;
		}
		else
		{
			ArrowImage = RedIconName;
		}

		PointsIcon = GetIconName();
	}

	/// <summary>
	/// Uses the same Action test as the arrow, so in this class the points icon and the arrow
	/// switch together.
	/// </summary>
	protected virtual string GetIconName()
	{
		if (HistoryData.Action == 1)
		{
			return "doblest";
		}
		return "loyalnost";
	}

	protected virtual void SetItemName()
	{
		// Language.Items.Name is indexed by ItemId and cast to string, and the count is formatted
		// with a comma separator. The name and the count each open a colour tag, and the two [-]
		// at the end close both.
		ItemNameLabel = "[DCA563]" + (string)Language.Items.Name[HistoryData.ItemId] + " [FFE49C](x" +
						Helper.FormatNumberWithSeparator(HistoryData.Count, ",") + ")[-][-]";
	}

}
