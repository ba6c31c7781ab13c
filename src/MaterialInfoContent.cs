/*
 * Shows the forge's notice that the player lacks materials and how to get more. CreateControls
 * fills the bound title and text from the language table, and CloseClick plays the close sound and
 * steps back from the active panel.
 */
using EZData;

/// <summary>The text of MaterialInfoPanel: the player lacks materials and how to get more.</summary>
public class MaterialInfoContent : DynamicControl
{
	private readonly Property<string> _privateTitleProperty = new Property<string>();
	private readonly Property<string> _privateTextProperty = new Property<string>();

	public MaterialInfoContent()
		: base("BuildingsPanel/Blacksmith/MaterialInfoContent")
	{
	}

	public Property<string> TitleProperty { get { return _privateTitleProperty; } }
	public string Title { get { return TitleProperty.GetValue(); } set { TitleProperty.SetValue(value); } }

	public Property<string> TextProperty { get { return _privateTextProperty; } }
	public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleWidth = true;
		Title = Language.Forge_Dialog.NotEnoughMaterials;
		Text = Language.Forge_Dialog.YouCanGetMoreMaterialsFollowingWays;
	}

	public void CloseClick()
	{
		SoundManager.Instance.PlaySoundByName("window_close");
		// Back closes the active panel unless that panel's own Back returns true and handles the
		// step itself.
		PanelManager.Back();
	}
}
