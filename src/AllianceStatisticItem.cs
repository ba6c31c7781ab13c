using System;
using EZData;
using Braredex.Vikings.Server.API;

/// <summary>
/// Statistic item control.
/// Data binding properties: LabelText, CountText, IsLightLine.
/// </summary>
public class AllianceStatisticItem : DynamicControl
{
    #region Properties
    private readonly Property<string> _privateLabelTextProperty = new Property<string>();
    #endregion

    #region Properties
    private readonly Property<string> _privateCountTextProperty = new Property<string>();
    #endregion

    #region Properties
    private readonly Property<bool> _privateIsLightLineProperty = new Property<bool>();
    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="AllianceStatisticItem" /> class.
    /// </summary>
    public AllianceStatisticItem(AllianceStatisticsType type, double value, bool isRate, bool withBack = false) : base("EnemyPlayerPanel/StatsLine")
    {
        // The statistics type's integer value indexes the localized label array, so the enum order
        // must match the label order.
        LabelText = Language.Alliance_PlayerIn_Statistics_Screen.AllianceStatistics[(int)type];
        // Only rate values keep their fraction; every other statistic is floored before
        // formatting, so 12.7 kills shows as 12.
        CountText = Helper.FormatNumberWithSeparator(isRate ? value : Math.Floor(value), ",", false);
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the label text property.
    /// </summary>
    /// <value>
    /// The label text property.
    /// </value>
    public Property<string> LabelTextProperty { get { return this._privateLabelTextProperty; } }

    /// <summary>
    /// Sets and gets the label text. 
    /// Uses LabelTextProperty for storage.
    /// </summary>
    /// <value>
    /// The label text.
    /// </value>
    public string LabelText { get { return this.LabelTextProperty.GetValue(); } set { this.LabelTextProperty.SetValue(value); } }

    /// <summary>
    /// Gets the count text property.
    /// </summary>
    /// <value>
    /// The count text property.
    /// </value>
    public Property<string> CountTextProperty { get { return this._privateCountTextProperty; } }

    /// <summary>
    /// Sets and gets the count text. 
    /// Uses CountTextProperty for storage.
    /// </summary>
    /// <value>
    /// The count text.
    /// </value>
    public string CountText { get { return this.CountTextProperty.GetValue(); } set { this.CountTextProperty.SetValue(value); } }

    /// <summary>
    /// Gets the is light line property.
    /// </summary>
    /// <value>
    /// The is light line property.
    /// </value>
    public Property<bool> IsLightLineProperty { get { return this._privateIsLightLineProperty; } }

    /// <summary>
    /// Sets and gets the is light line. 
    /// Uses IsLightLineProperty for storage.
    /// </summary>
    /// <value>
    /// The is light line.
    /// </value>
    public bool IsLightLine { get { return this.IsLightLineProperty.GetValue(); } set { this.IsLightLineProperty.SetValue(value); } }
    #endregion

    #region Methods

    /// <summary>
    /// Does nothing here; a derived item can override it to stretch the first line's background
    /// over the given number of lines after it.
    /// </summary>
    public virtual void BackgroundHeightIncrease(int count)
    {
    }
    #endregion
}
