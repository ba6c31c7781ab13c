/*
 * Builds a compact go-to-coordinates dialog from a caption control with a bookmark toggle flag, a
 * spacing row, and a background panel that holds a resolved GoToPositionBlock between top and
 * bottom spacers. The caption resets its title and clears the bookmark flag each time its controls
 * update. The dialog's three virtual spacing methods let subclasses change the gaps while keeping
 * the layout order.
 */
using Data;

public class GoToPositionCaptionControl : DialogCaptionControl
{
	public GoToPositionCaptionControl()
		: base(null, "LocationCaption", 0)
	{
	}

	private readonly EZData.Property<bool> _privateBookmarkProperty = new EZData.Property<bool>();
	public EZData.Property<bool> BookmarkProperty { get { return _privateBookmarkProperty; } }
	public bool Bookmark { get { return BookmarkProperty.GetValue(); } set { BookmarkProperty.SetValue(value); } }

	/// <summary>
	/// Flips the bound flag: false becomes true, and a second call restores false.
	/// </summary>
	public void BookmarkClick()
	{
		Bookmark = !Bookmark;
	}

	protected override void UpdateControls()
	{
		// The title is set and the flag cleared before the base update runs, so each refresh
		// starts unbookmarked.
		Text = Language.Bookmarks_Dialog.GoToCoordinates;
		Bookmark = false;

		base.UpdateControls();
	}
}

public class GoToPositionDialog : CompactDialog
{
	public GoToPositionDialog()
		: base("EmptyDialogWithShading")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		AddCompactControl(AddChild(new GoToPositionCaptionControl()));
		AddAfterCaptionSpacing();
		AlertBackgroundControl bg = AddChild(new AlertBackgroundControl());
		AddBackgroundTopSpacing(bg);
		// The block comes from the IoC container, so its concrete type depends on registration. It
		// is attached inside bg rather than the dialog root, yet still registered as a compact
		// control.
		AddCompactControl(bg.AddChild(IoCSetup.Resolve<GoToPositionBlock>()));
		AddBackgroundBottomSpacing(bg);
	}

	protected virtual void AddAfterCaptionSpacing()
	{
		AddCompactControl(AddChild(new SpacingControl(0, 2)));
	}

	protected virtual void AddBackgroundTopSpacing(DynamicControl bg)
	{
		AddCompactControl(bg.AddChild(new VBorderSpacingControl(11)));
	}

	protected virtual void AddBackgroundBottomSpacing(DynamicControl bg)
	{
		AddCompactControl(bg.AddChild(new VBottomBorderSpacingControl(12)));
	}
}
