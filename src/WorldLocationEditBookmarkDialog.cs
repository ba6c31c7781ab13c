/*
 * Builds a bookmark dialog for the panel's world location point. The caption reads "edit" when a
 * bookmark already exists at that point and "add" otherwise. Below it sits a background panel with
 * a resolved edit block between two spacers that subclasses can override.
 */
using Data;
using Braredex.Vikings.Server.API.Dictionary;

public class WorldLocationEditBookmarkDialog : CompactDialog
{
	public WorldLocationEditBookmarkDialog() : base(null)
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		BookmarkData bookmark = DataHelper.GetBookmark(Data.WorldLocationPoint);
		AddCompactControl(AddChild(new LocationCaptionControl(
			bookmark != null ?
				Language.Bookmarks_Dialog.EditBookmark :
				Language.Bookmarks_Dialog.ToAddBookmark
		)));
		AlertBackgroundControl bg = AddChild(new AlertBackgroundControl());
		AddTopSpacing(bg);
		AddCompactControl(bg.AddChild(IoCSetup.Resolve<LocationEditBookmarkBlock>()));
		AddBottonSpacing(bg);
	}

	protected virtual void AddTopSpacing(DynamicControl bg) {
		AddCompactControl(bg.AddChild(new VBorderSpacingControl(11)));
	}

	protected virtual void AddBottonSpacing(DynamicControl bg) {
		AddCompactControl(bg.AddChild(new VBottomBorderSpacingControl(12)));
	}
}
