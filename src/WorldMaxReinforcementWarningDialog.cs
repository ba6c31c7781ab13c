/*
 * Warns that a town cannot host the chosen number of warriors. The dialog adds an attention
 * caption and then, through the virtual AddContent, a body control built from the integer stored
 * under "count" in the panel data. The body fills its bound text properties from language strings
 * and the formatted count. Its close handler plays a sound and goes back one panel.
 */
using Data;
using UnityEngine;

public class WorldMaxReinforcementWarningControl : BaseBlock
{
	/// <summary>
	/// Captured at construction and read only when CreateControls formats it.
	/// </summary>
	private readonly int _count;

	public WorldMaxReinforcementWarningControl(int count) 
		: base("World/MaxReinforcementDialog")
	{
		_count = count;
	}

	/// <summary>
	/// Each text pairs a backing EZData property, exposed for binding, with a plain accessor that
	/// reads and writes through it.
	/// </summary>
	private readonly EZData.Property<string> _privateDescriptionTextProperty = new EZData.Property<string>();
	public EZData.Property<string> DescriptionTextProperty { get { return _privateDescriptionTextProperty; } }
	public string DescriptionText { get { return DescriptionTextProperty.GetValue(); } set { DescriptionTextProperty.SetValue(value); } }

	private readonly EZData.Property<string> _privateCaptionTextProperty = new EZData.Property<string>();
	public EZData.Property<string> CaptionTextProperty { get { return _privateCaptionTextProperty; } }
	public string CaptionText { get { return CaptionTextProperty.GetValue(); } set { CaptionTextProperty.SetValue(value); } }

	private readonly EZData.Property<string> _privateUnitsTextProperty = new EZData.Property<string>();
	public EZData.Property<string> UnitsTextProperty { get { return _privateUnitsTextProperty; } }
	public string UnitsText { get { return UnitsTextProperty.GetValue(); } set { UnitsTextProperty.SetValue(value); } }

	private readonly EZData.Property<string> _privateGreyButtonTextProperty = new EZData.Property<string>();
	public EZData.Property<string> GreyButtonTextProperty { get { return _privateGreyButtonTextProperty; } }
	public string GreyButtonText { get { return GreyButtonTextProperty.GetValue(); } set { GreyButtonTextProperty.SetValue(value); } }

    public void CloseClick()                                                                                                                                          
    {                                                                                                                                                                 
        SoundManager.Instance.PlaySoundByName("window_close", false, string.Empty);                                                                                   
        // The sound is played before navigating back.
        PanelManager.Back();                                                                                                                                          
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        IsFlexibleWidth = IsFlexibleHeight = true;

        DescriptionText = Language.Embassy_Dialog.TownCannotHostSelectedNumberWarriors;
        CaptionText = Language.Embassy_Dialog.TownCannotHostSelectedNumberWarriors_Spaces;
        // Formats the count through Helper's separator formatting, so large counts appear grouped.
        UnitsText = Helper.FormatNumberWithSeparator(_count);
        GreyButtonText = Language.Common.Close;
	}
}

public class WorldMaxReinforcementWarningDialog : DynamicDialog
{
	/// <summary>
	/// The protected constructor lets subclasses pass another prefab and point; the public one uses
	/// "EmptyDialogWithShading" and a null point.
	/// </summary>
	protected WorldMaxReinforcementWarningDialog(string prefab, Point p) : base(prefab, p)
	{
	}

	public WorldMaxReinforcementWarningDialog() 
        : this("EmptyDialogWithShading", null) 
    {
	}

	protected override void CreateControls()
	{
		base.CreateControls();

        // The caption is added before AddContent, so it precedes the body in child order.
        var caption = new DialogCaptionControl(Language.Message.Attention, "DialogCaption", 0);

        AddChild(caption);

        AddContent();
	}

    protected virtual void AddContent()
    {
        // A missing or non-int "count" yields 0, so the body then shows zero.
        var count = Data.Get<int>("count");

		var body = new WorldMaxReinforcementWarningControl(count);
		AddChild(body);
	}
}
