/*
 * Builds the maintenance dialog from its panel data. The caption is the gift caption for the
 * client's language when GIFT_DATA is present, and GetWarningCaption otherwise. The body is the
 * countdown when ALERT_TIME is present and the gift content otherwise, so when both keys are
 * present the gift caption sits above the countdown.
 */
using Data;

public class EngineeringWorksDialog : DynamicDialog
{
	public const string ALERT_TIME = "alert_time";
	public const string GIFT_DATA = "gift_data";

	public EngineeringWorksDialog() : base("EmptyDialogWithShading") { }

	protected override void CreateControls()
	{
		base.CreateControls();

		EngineeringWorksGiftData engineeringWorksGiftData = null;

		var caption = new DialogCaptionControl();
		if (Data.Contain(GIFT_DATA))
		{
			engineeringWorksGiftData = Data.Get<EngineeringWorksGiftData>(GIFT_DATA);
			caption.Text = GetGiftCaption(engineeringWorksGiftData.Captions);
		}
		else
			caption.Text = GetWarningCaption();

		caption.CloseButtonVisible = true;
		AddChild(caption);

		var panel = AddBackground();
		if (Data.Contain(ALERT_TIME))
		{
			var engineeringWorksAlertTime = Data.Get<System.DateTime>(ALERT_TIME);
			panel.AddChild(IoCSetup.Resolve<EngineeringWorksContent>(engineeringWorksAlertTime));
		}
		else if (Data.Contain(GIFT_DATA))
			panel.AddChild(IoCSetup.Resolve<EngineeringWorksGiftContent>(engineeringWorksGiftData));
	}

	/// <summary>
	/// Returns the container for the body; this version uses the dialog itself, and overrides can
	/// supply another control.
	/// </summary>
	protected virtual DynamicControl AddBackground()
	{
		return this;
	}

	protected virtual string GetWarningCaption()
	{
		return Language.Message.Attention;
	}

	/// <summary>
	/// Returns the caption of the first entry whose Language matches the current client language; a
	/// null array or no match gives an empty string.
	/// </summary>
	public string GetGiftCaption(Data.ArrayData<CaptionData2> captions)
	{
		if (captions == null)
			return string.Empty;
		foreach (var caption in captions.List)
			if (caption.Language == LanguageInitializer.currentLang)
				return caption.Caption;
		return string.Empty;
	}
}
