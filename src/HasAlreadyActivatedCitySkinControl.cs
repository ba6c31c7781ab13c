using System;
using EZData;

/// <summary>
/// Asks whether to replace the town look that is already on. Yes runs the YesClicked listeners
/// after the dialog closes; No only closes it. Subclasses word the title.
/// </summary>
public class HasAlreadyActivatedCitySkinControl : DynamicControl
{
	private readonly Property<string> _privateTitleProperty = new Property<string>();

	public HasAlreadyActivatedCitySkinControl()
		: base("Boosts/HasAlreadyActivatedCitySkinControl")
	{
	}

	public event Action YesClicked;

	protected Game Game
	{
		get { return CoreBase.Game; }
	}

	public Property<string> TitleProperty { get { return _privateTitleProperty; } }
	public string Title { get { return TitleProperty.GetValue(); } set { TitleProperty.SetValue(value); } }

	public string YesText { get { return Language.Common.Yes; } }
	public string NoText { get { return Language.Common.Noo; } }

	protected override void CreateControls()
	{
		base.CreateControls();
		Title = FormatTitle();
	}

	public override void Clean()
	{
		YesClicked = null;
		base.Clean();
	}

	protected virtual string FormatTitle()
	{
		return Language.Boosts.YouHaveActiveBoostOfThisCategory;
	}

	public void YesClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		var yes = YesClicked;
		PanelManager.Back();
		if (yes != null)
		{
			yes();
		}
	}

	public void NoClick()
	{
		SoundManager.Instance.PlaySoundByName("window_close");
		PanelManager.Back();
	}
}
