/*
 * Captioned panel showing the localized bookmarks title over a BookmarksContent resolved from
 * IoCSetup.
 */
using EZData;
using UnityEngine;

public class BookmarksPanel : CaptionPanel
{
	
	protected override void CreateControls()
	{
		base.CreateControls();
		DontCleanPanel = true;
		Caption = Language.Bookmarks_Dialog.Bookmarks;
		AddChild<BookmarksContent>(IoCSetup.Resolve<BookmarksContent>());
	}
}
