/// <summary>
/// Captioned panel, flexible in width and height, that adds a background, runs the overridable
/// TopBorder and AddTopSpacing hooks (by default a 17-unit spacer inside the background) and then
/// places a DignityListContent resolved through IoCSetup in that background.
/// </summary>
public class DignitySelectPanel : CaptionPanel
{
	protected BackgroundControl BgControl;

	public DignitySelectPanel()
	{
	}

	protected override void CreateControls()
	{
		DontCleanPanel = false;
		base.CreateControls();
		Caption = Language.PlaceOfPower_Title_Dialog.Connected_Win_Name_AssignTitle;

		bool flexibleHeight = IsFlexibleHeight = true;
		IsFlexibleWidth = flexibleHeight;

		AddChild(BgControl = new BackgroundControl());
		TopBorder();
		AddTopSpacing();
		BgControl.AddChild(IoCSetup.Resolve<DignityListContent>(false));
	}

	protected virtual void TopBorder()
	{
	}

	protected virtual void AddTopSpacing()
	{
		BgControl.AddChild(new VBorderSpacingControl(17));
	}
}
